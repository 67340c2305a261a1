/*
 * Sizes and draws an image block for the flow document. LayoutNext computes the three rectangles,
 * and GetContentHeight and Split reuse it with an unbounded or a given box rather than keeping
 * state, so BeginLayout has nothing to reset.
 */
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.FlowDocument
{
	/// <summary>
	/// An image in a flow document, drawn at the given size or scaled down to the width
	/// available; it is not split across pages.
	/// </summary>
	public class PdfFlowImageContent : PdfFlowContent
	{
		private PdfImage image;

		public PdfFlowImageContent(PdfImage image, double width, double height)
		{
			this.image = image;
			ImageWidth = width;
			ImageHeight = height;
		}

		public PdfImage Image
		{
			get { return image; }
		}

		public double ImageWidth { get; set; }

		public double ImageHeight { get; set; }

		public override double GetContentHeight(double width)
		{
			PdfVisualRectangle[] sizes = { new PdfVisualRectangle(), new PdfVisualRectangle(), new PdfVisualRectangle() };
			double usedHeight = 0;
			// A height of double.MaxValue keeps the result from being -1, so usedHeight is always
			// the full laid-out height.
			LayoutNext(0, 0, width, double.MaxValue, sizes, ref usedHeight);
			return usedHeight;
		}

		internal override PdfFlowContent[] Split(double width, double height)
		{
			PdfVisualRectangle[] sizes = { new PdfVisualRectangle(), new PdfVisualRectangle(), new PdfVisualRectangle() };
			double usedHeight = 0;
			bool fits = LayoutNext(0, 0, width, height, sizes, ref usedHeight) == 1;
			// A fitting image goes wholly into the first slot, otherwise wholly into the rest
			// slot.
			return fits ? new PdfFlowContent[] { this, null } : new PdfFlowContent[] { null, this };
		}

		internal override void BeginLayout()
		{
		}

		internal override int LayoutNext(double left, double top, double width, double height, PdfVisualRectangle[] sizes, ref double usedHeight)
		{
			double available = width - OuterMargins.Left - OuterMargins.Right - InnerMargins.Left - InnerMargins.Right;
			double imageWidth = ImageWidth;
			double imageHeight = ImageHeight;
			// Scales only when the image is wider than the space and some space is left, and the
			// height keeps the aspect ratio: 400 by 200 in 300 points gives 300 by 150. With 0 or
			// less available, the image keeps its size.
			if (imageWidth > available && available > 0)
			{
				imageHeight = imageHeight * available / imageWidth;
				imageWidth = available;
			}

			sizes[1].Left = left + OuterMargins.Left;
			sizes[1].Top = top + OuterMargins.Top;
			// The background spans the whole width inside the outer margins, not just the image
			// width.
			sizes[1].Width = width - OuterMargins.Left - OuterMargins.Right;
			sizes[1].Height = InnerMargins.Top + imageHeight + InnerMargins.Bottom;
			sizes[0].Left = sizes[1].Left + InnerMargins.Left;
			sizes[0].Top = sizes[1].Top + InnerMargins.Top;
			sizes[0].Width = imageWidth;
			sizes[0].Height = imageHeight;
			sizes[2].Left = left;
			sizes[2].Top = top;
			sizes[2].Width = width;
			sizes[2].Height = OuterMargins.Top + sizes[1].Height + OuterMargins.Bottom;

			usedHeight = sizes[2].Height;
			// Returns only 1 or -1, never 0, so an image is never split. AddContent then retries
			// on a new page and drops the image if even a fresh page is too short.
			return usedHeight <= height ? 1 : -1;
		}

		internal override void DrawLaidOutPart(PdfGraphics graphics, double left, double top, double width, double height, PdfVisualRectangle[] sizes)
		{
			if (Background != null)
			{
				graphics.DrawRectangle(Background, sizes[1].Left, sizes[1].Top, sizes[1].Width, sizes[1].Height);
			}
			graphics.DrawImage(image, sizes[0].Left, sizes[0].Top, sizes[0].Width, sizes[0].Height);
		}
	}
}
