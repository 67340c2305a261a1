using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.FlowDocument
{
	/// <summary>
	/// Base of the contents of a flow document: laid out into the space left on a page, split
	/// across pages when it does not fit, and drawn.
	/// </summary>
	public abstract class PdfFlowContent
	{
		/// <summary>
		/// The height for widthForContentHeight, cached by GetContentHeight.
		/// </summary>
		protected double contentHeight;
		protected double widthForContentHeight = -1;

		protected PdfFlowContent()
		{
			OuterMargins = new PdfFlowContentMargins();
			InnerMargins = new PdfFlowContentMargins();
		}

		/// <summary>
		/// Gets or sets the space around the content, outside its background.
		/// </summary>
		public PdfFlowContentMargins OuterMargins { get; set; }

		/// <summary>
		/// Gets or sets the space between the background edge and the content.
		/// </summary>
		public PdfFlowContentMargins InnerMargins { get; set; }

		/// <summary>
		/// Gets or sets the brush that fills the content background, or null.
		/// </summary>
		public PdfBrush Background { get; set; }

		/// <summary>
		/// The content's own horizontal alignment in a table cell.
		/// </summary>
		internal virtual PdfGraphicAlign GetHorizontalAlign()
		{
			return PdfGraphicAlign.Near;
		}

		/// <summary>
		/// Gets the height the content takes at the given width, margins included.
		/// </summary>
		public abstract double GetContentHeight(double width);

		/// <summary>
		/// Splits the content into the part that fits the box and the rest.
		/// </summary>
		internal abstract PdfFlowContent[] Split(double width, double height);

		/// <summary>
		/// Starts a new layout.
		/// </summary>
		internal abstract void BeginLayout();

		/// <summary>
		/// Lays out the next part into the box: sizes receives the content, background and outer
		/// rectangles, usedHeight the height taken. Returns 1 when the rest fits, 0 when a part
		/// fits and more follows, -1 when nothing fits.
		/// </summary>
		internal abstract int LayoutNext(double left, double top, double width, double height, PdfVisualRectangle[] sizes, ref double usedHeight);

		/// <summary>
		/// Draws the part laid out last.
		/// </summary>
		internal abstract void DrawLaidOutPart(PdfGraphics graphics, double left, double top, double width, double height, PdfVisualRectangle[] sizes);
	}
}
