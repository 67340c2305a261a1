/*
 * Wraps a formatted text block as flow-document content and lays it out in pieces across areas of
 * fixed height. LayoutNext fills the caller's three-element sizes array with nested boxes: the
 * outer box, the box inside the outer margins, and the text box inside the inner margins. It
 * stores in layoutResult whether the text fits (1), fits in part (0) or not at all (-1), and
 * DrawLaidOutPart draws according to that stored result. The pass counter makes only the first
 * pass reserve top margins. GetContentHeight and Split each run one pass of their own and reset
 * the counter afterwards.
 */
using System;

namespace Mivoza.Pdf.FlowDocument
{
	/// <summary>
	/// Represents Flow Document content.
	/// </summary>
	public class PdfFlowTextContent : PdfFlowContent
	{
		#region .ctor

		/// <summary>
		/// Creates new instance of PdfFlowTextContent.
		/// </summary>
		public PdfFlowTextContent(Pdf.Graphics.FormattedContent.PdfFormattedContent formattedContent)
		{
			if (formattedContent == null) throw new ArgumentNullException("formattedContent");

			this.formattedContent = formattedContent;
			// Word-wrap state is cleared unless IsSplit is set, so that a later Wrap call
			// lays the text out again for the new width.
			if (!formattedContent.IsSplit) formattedContent.ClearWordWrapState();

			this.layoutPassCount = 0;
		}

		#endregion

		#region Public properties

		internal Pdf.Graphics.FormattedContent.PdfFormattedContent FormattedContent
		{
			get { return this.formattedContent; }
		}
		#endregion

		#region Public methods

		/// <summary>
		/// Gets height of Flow Document content.
		/// </summary>
		/// <param name="width">Width of flow document content.</param>
		public override double GetContentHeight(double width)
		{
			// Height is recomputed only when the width changes; for the same width the cached
			// contentHeight is returned.
			if (this.widthForContentHeight != width)
			{
				this.widthForContentHeight = width;

				double splitHeight = 0;
				Pdf.Graphics.PdfVisualRectangle[] sizes = { new Pdf.Graphics.PdfVisualRectangle(), new Pdf.Graphics.PdfVisualRectangle(), new Pdf.Graphics.PdfVisualRectangle() };
				BeginLayout();
				// A height of 999999999 lets all the text fit in one pass, so sizes[2].Height is
				// the full height including margins.
				int splitResult = this.LayoutNext(0, 0, width, 999999999, sizes, ref splitHeight);
				// Resets the counter so the next layout of this content starts as a first pass
				// again.
				this.layoutPassCount = 0;
				this.contentHeight = sizes[2].Height;
			}

			return this.contentHeight;
		}

		internal override PdfFlowContent[] Split(double width, double height)
		{
			PdfFlowContent[] splitResult = new PdfFlowContent[2];

			double splitHeight = 0;
			Pdf.Graphics.PdfVisualRectangle[] sizes = { new Pdf.Graphics.PdfVisualRectangle(), new Pdf.Graphics.PdfVisualRectangle(), new Pdf.Graphics.PdfVisualRectangle() };
			BeginLayout();

			int result = this.LayoutNext(0, 0, width, height, sizes, ref splitHeight);
			this.layoutPassCount = 0;

			// Result 1 means everything fits, so this object is the first piece and there is no
			// remainder; result -1 puts all of it into the remainder.
			if (result == 1)
			{
				splitResult[0] = this;
				splitResult[1] = null;
			}
			else if (result == 0)
			{
				var formattedContent = new Pdf.Graphics.FormattedContent.PdfFormattedContent(this.formattedContent);
				// SplitByBox runs on a new content object made from this one and returns the lines
				// that fit the inner box, leaving the rest in that object, which becomes the
				// second piece.
				var second = formattedContent.SplitByBox(sizes[0].Width, sizes[0].Height, true);

				if (second != null)
				{
					// When the fitting piece ends a paragraph, that paragraph's SpacingAfter is
					// zeroed so the piece ends without that gap.
					if (second.Lines[second.Lines.Count - 1].IsLastLine)
					{
						second.Lines[second.Lines.Count - 1].Paragraph.SpacingAfter = 0;
					}

					splitResult[0] = new PdfFlowTextContent(second);
					splitResult[1] = new PdfFlowTextContent(formattedContent);
				}
				else { splitResult[0] = null; splitResult[1] = this; }
			}
			else { splitResult[0] = null; splitResult[1] = this; }

			return splitResult;

		}

		internal override void BeginLayout()
		{
			this.layoutPassCount = 0;
		}

		internal override int LayoutNext(double left, double top, double width, double height, Pdf.Graphics.PdfVisualRectangle[] sizes, ref double usedHeight)
		{
			// The count tells the first pass, which reserves top margins, apart from continuation
			// passes.
			this.layoutPassCount++;
			usedHeight = 0;

			sizes[2].Left = left;
			sizes[2].Top = top;
			sizes[2].Width = width;
			sizes[2].Height = height;

			sizes[1].Left = left + this.OuterMargins.Left;
			sizes[1].Top = top + this.OuterMargins.Top;
			sizes[1].Width = width;
			sizes[1].Height = height;

			sizes[0].Left = left + this.OuterMargins.Left + this.InnerMargins.Left;
			sizes[0].Top = top + this.OuterMargins.Top + this.InnerMargins.Top;
			sizes[0].Width = width;
			sizes[0].Height = height;

			// Example: width 200, outer margins 10 and 10, inner margins 5 and 5 give 180 for
			// sizes[1] and 170 for wrapping and for sizes[0].
			double tempWidth = width - this.OuterMargins.Left - this.OuterMargins.Right;

			sizes[1].Width = tempWidth;

			double tempHeight = height;

			this.formattedContent.Wrap(tempWidth - this.InnerMargins.Left - this.InnerMargins.Right);

			sizes[0].Width = tempWidth - this.InnerMargins.Left - this.InnerMargins.Right;

			double otherHeight = tempHeight;

			double firstTopMargin = 0;
			double firstBottomMargin = 0;

			// Only the first pass subtracts top margins; e.g. height 100, outer top 10, inner top
			// 5 give tempHeight 90, a text area of 85, and usedHeight starting at 10.
			if (this.layoutPassCount == 1)
			{
				tempHeight = height - this.OuterMargins.Top;
				firstBottomMargin = this.OuterMargins.Top;
				sizes[1].Height = tempHeight;

				otherHeight = tempHeight - this.InnerMargins.Top;

				sizes[0].Height = otherHeight;
				firstTopMargin = this.InnerMargins.Top;

				usedHeight = this.OuterMargins.Top;
			}

			double contentHeight = this.formattedContent.Height;

			// The 0.001 tolerance counts text that overshoots only by rounding as fitting.
			if (contentHeight <= otherHeight || Math.Abs(contentHeight - otherHeight) < 0.001)
			{
				this.layoutResult = 1;

				sizes[0].Height = contentHeight;

				sizes[1].Height = contentHeight + firstTopMargin + this.InnerMargins.Bottom;

				if (sizes[1].Height > tempHeight)
				{
					sizes[1].Height = tempHeight;
				}

				// Continuing the example with 40 of text, inner bottom 5 and outer bottom 10:
				// sizes[0] is 40, sizes[1] is 40+5+5=50, sizes[2] is 50+10+10=70, and usedHeight
				// is 10+10+50=70.
				sizes[2].Height = sizes[1].Height + firstBottomMargin + this.OuterMargins.Bottom;

				if (sizes[2].Height > height)
				{
					sizes[2].Height = height;
				}

				usedHeight += this.OuterMargins.Bottom;
			}
			else
			{
				double splitContentHeight = 0;
				// CountFittingLines gives the number of lines that fit the text area and their
				// height; if no line fits, the result is -1 and the counter resets, so the next
				// area is treated as a first pass.
				if (this.formattedContent.CountFittingLines(otherHeight, out splitContentHeight) > 0)
				{
					sizes[0].Height = splitContentHeight;
					sizes[1].Height = otherHeight + firstTopMargin;
					this.layoutResult = 0;
				}
				else { this.layoutResult = -1; this.layoutPassCount = 0; }
			}

			// Continuation pieces start at the given top with no top margins added.
			if (this.layoutPassCount > 1)
			{
				sizes[0].Top = top;
				sizes[1].Top = top;
				sizes[2].Top = top;
			}

			usedHeight += sizes[1].Height;

			return this.layoutResult;
		}

		internal override void DrawLaidOutPart(Pdf.Graphics.PdfGraphics graphics, double left, double top, double width, double height, Pdf.Graphics.PdfVisualRectangle[] sizes)
		{
			Pdf.Graphics.FormattedContent.PdfFormattedContent second = null;

			// Relies on the layoutResult and sizes from the latest LayoutNext call: result 1 draws
			// all the text, result 0 splits off and draws the fitting lines so the rest stays for
			// the next area, and -1 draws nothing.
			if (this.layoutResult == 1)
			{
				second = this.formattedContent;
			}
			else if (this.layoutResult == 0)
			{
				second = this.formattedContent.SplitByBox(sizes[0].Width, sizes[0].Height, true);
			}

			if (second != null)
			{
                if (this.Background != null)
                {
                    graphics.DrawRectangle(this.Background, sizes[1].Left, sizes[1].Top, sizes[1].Width, sizes[1].Height);
                }

                graphics.DrawFormattedContent(second, sizes[0].Left, sizes[0].Top);
			}
		}

		#endregion

		#region Public overriden methods

		/// <summary>
		/// Prints the elements in the collection.
		/// </summary>
		public override string ToString()
		{
			return this.formattedContent.ToString();
		}

		#endregion


		private Pdf.Graphics.FormattedContent.PdfFormattedContent formattedContent;

		private int layoutResult;
		private int layoutPassCount;
	}
}
