using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.FlowDocument
{
	/// <summary>
	/// Borders of a table cell: a pen per side, and per side whether it is drawn (a side that a
	/// page break cuts is not).
	/// </summary>
	public class PdfFlowContentBorders
	{
		private PdfPen top;
		private PdfPen bottom;
		private PdfPen left;
		private PdfPen right;

		public PdfFlowContentBorders()
		{
		}

		public PdfFlowContentBorders(PdfFlowContentBorders source)
		{
			Top = source.Top;
			Bottom = source.Bottom;
			Left = source.Left;
			Right = source.Right;
			DrawTop = source.DrawTop;
			DrawBottom = source.DrawBottom;
			DrawLeft = source.DrawLeft;
			DrawRight = source.DrawRight;
		}

		public PdfPen Top
		{
			get { return top; }
			set { top = value; DrawTop = value != null; }
		}

		public PdfPen Bottom
		{
			get { return bottom; }
			set { bottom = value; DrawBottom = value != null; }
		}

		public PdfPen Left
		{
			get { return left; }
			set { left = value; DrawLeft = value != null; }
		}

		public PdfPen Right
		{
			get { return right; }
			set { right = value; DrawRight = value != null; }
		}

		/// <summary>Whether the top border is drawn.</summary>
		internal bool DrawTop { get; set; }

		/// <summary>Whether the bottom border is drawn.</summary>
		internal bool DrawBottom { get; set; }

		/// <summary>Whether the left border is drawn.</summary>
		internal bool DrawLeft { get; set; }

		/// <summary>Whether the right border is drawn.</summary>
		internal bool DrawRight { get; set; }
	}
}
