/*
 * Lays out paragraphs of formatted text as wrapped lines for a given width, measures their height,
 * and splits off the lines that fit in a box. WrapLines builds the shared lines collection and
 * records wrapWidth. Height, ParagraphHeights and CountFittingLines read that collection and apply
 * each paragraph's spacing rules, so Wrap or SplitByBox must run first. A wrapWidth of -1 marks
 * the content as unwrapped, and repeating the last width reuses the cached lines.
 */
using System;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics.FormattedContent
{
	public class PdfFormattedContent
	{
		private PdfFormattedParagraphCollection paragraphs;

		/// <summary>
		/// Lines from the last wrap; null until the first wrap, and after SplitByBox it holds only
		/// the lines that did not fit.
		/// </summary>
		private WrappedLineCollection lines;

		/// <summary>
		/// Width of the current lines; -1 means unwrapped, which Height and ParagraphHeights reject
		/// and which makes the next wrap rebuild.
		/// </summary>
		private double wrapWidth;

		/// <summary>
		/// True only on content returned by SplitByBox, which carries lines but no paragraphs.
		/// </summary>
		private bool isSplit;

		public PdfFormattedParagraphCollection Paragraphs => paragraphs;

		/// <summary>
		/// Each paragraph adds SpacingBefore, its first line at natural height, later lines by its
		/// spacing mode, then SpacingAfter. Example: three 12-point lines, Multiple 1.5, spacing 4
		/// before and 6 after give 4 + 12 + 18 + 18 + 6 = 58.
		/// </summary>
		public double Height
		{
			get
			{
				if (wrapWidth < 0.0)
				{
					throw new InvalidOperationException("The Height property can be read after the Wrap method has been called with a specific width.");
				}
				double num = 0.0;
				for (int i = 0; i < lines.Count; i++)
				{
					if (lines[i].IsFirstLine)
					{
						num += lines[i].Paragraph.SpacingBefore;
					}
					// The top line uses its natural height even when it continues a paragraph cut
					// by a split.
					if (i == 0 || lines[i].IsFirstLine)
					{
						num += lines[i].Height;
					}
					else
					{
						// Exact replaces the line height with LineSpacing and Multiple scales it;
						// any other mode adds nothing.
						switch (lines[i].Paragraph.LineSpacingMode)
						{
						case PdfFormattedParagraphLineSpacing.Single:
							num += lines[i].Height;
							break;
						case PdfFormattedParagraphLineSpacing.Exact:
							num += lines[i].Paragraph.LineSpacing;
							break;
						case PdfFormattedParagraphLineSpacing.Multiple:
							num += lines[i].Height * lines[i].Paragraph.LineSpacing;
							break;
						}
					}
					if (lines[i].IsLastLine)
					{
						num += lines[i].Paragraph.SpacingAfter;
					}
				}
				return num;
			}
		}

		/// <summary>
		/// Applies Height's per-line rules but totals them per paragraph, so the entries sum to
		/// Height.
		/// </summary>
		public double[] ParagraphHeights
		{
			get
			{
				if (wrapWidth < 0.0)
				{
					throw new InvalidOperationException("The ParagraphHeights property can be read after the Wrap method has been called with a specific width.");
				}
				// One slot per paragraph start, plus one for a top line that continues a split
				// paragraph; this count sizes the array for split content, whose paragraphs
				// collection is empty.
				int slotCount = 0;
				for (int k = 0; k < lines.Count; k++)
				{
					if (lines[k].IsFirstLine || k == 0)
					{
						slotCount++;
					}
				}
				double[] array = new double[Math.Max(paragraphs.Count, slotCount)];
				// Starts at -1 because the first line always opens a slot, which moves the index
				// to 0.
				int num = -1;
				for (int i = 0; i < lines.Count; i++)
				{
					if (lines[i].IsFirstLine || i == 0)
					{
						num++;
						array[num] += lines[i].Paragraph.SpacingBefore;
					}
					if (lines[i].IsFirstLine || i == 0)
					{
						array[num] += lines[i].Height;
					}
					else
					{
						switch (lines[i].Paragraph.LineSpacingMode)
						{
						case PdfFormattedParagraphLineSpacing.Single:
							array[num] += lines[i].Height;
							break;
						case PdfFormattedParagraphLineSpacing.Exact:
							array[num] += lines[i].Paragraph.LineSpacing;
							break;
						case PdfFormattedParagraphLineSpacing.Multiple:
							array[num] += lines[i].Height * lines[i].Paragraph.LineSpacing;
							break;
						}
					}
					if (lines[i].IsLastLine)
					{
						array[num] += lines[i].Paragraph.SpacingAfter;
					}
				}
				return array;
			}
		}

		internal WrappedLineCollection Lines => lines;

		internal double WrapWidth => wrapWidth;

		internal bool IsSplit => isSplit;

		public PdfFormattedContent()
		{
			paragraphs = new PdfFormattedParagraphCollection();
			wrapWidth = -1.0;
		}

		public PdfFormattedContent(string text)
			: this()
		{
			if (text == null)
			{
				throw new ArgumentNullException("text");
			}
			paragraphs.Add(new PdfFormattedParagraph(text));
		}

		/// <summary>
		/// Copies each paragraph through PdfFormattedParagraph's copy constructor but none of the
		/// wrap state, so the copy must be wrapped again.
		/// </summary>
		public PdfFormattedContent(PdfFormattedContent source)
		{
			paragraphs = new PdfFormattedParagraphCollection();
			for (int i = 0; i < source.paragraphs.Count; i++)
			{
				paragraphs.Add(new PdfFormattedParagraph(source.paragraphs[i]));
			}
			wrapWidth = -1.0;
		}

		public PdfFormattedContent SplitByBox(double width, double height)
		{
			return SplitByBox(width, height, updateParagraphs: false);
		}

		/// <summary>
		/// Wraps to width, moves the leading lines that fit within height into new content and
		/// leaves the rest here. Returns null when no lines remain. If nothing fits, the returned
		/// content has no lines. The remainder keeps wrapWidth, so Height and Wrap(width) then see
		/// only the unplaced lines.
		/// </summary>
		public PdfFormattedContent SplitByBox(double width, double height, bool updateParagraphs)
		{
			lines = WrapLines(width);
			if (lines.Count == 0)
			{
				return null;
			}
			WrappedLineCollection fittingLines = new WrappedLineCollection();
			int num = CountFittingLines(height);
			for (int i = 0; i < num; i++)
			{
				// Always takes index 0, so the lines move over in order from the top.
				fittingLines.Add(lines[0]);
				lines.RemoveAt(0);
			}
			if (updateParagraphs)
			{
				// Rewrites paragraphs to match the remaining lines; without it, paragraphs still
				// include the text that was split off.
				UpdateParagraphs();
			}
			// The returned content has no paragraphs; its geometry comes only from the installed
			// lines.
			PdfFormattedContent pdfFormattedContent = new PdfFormattedContent();
			pdfFormattedContent.SetLines(fittingLines, width);
			pdfFormattedContent.isSplit = true;
			return pdfFormattedContent;
		}

		/// <summary>
		/// Rewraps only when the width changes; ClearWordWrapState forces a rebuild at the same
		/// width.
		/// </summary>
		public void Wrap(double width)
		{
			if (wrapWidth != width)
			{
				lines = WrapLines(width);
			}
		}

		/// <summary>
		/// Makes Height and ParagraphHeights throw until the next wrap, and empties the line
		/// collection in place.
		/// </summary>
		public void ClearWordWrapState()
		{
			wrapWidth = -1.0;
			if (lines != null)
			{
				lines.Clear();
			}
		}

		/// <summary>
		/// Recording the width lets Height be read and lets WrapLines at that width return these
		/// lines unchanged.
		/// </summary>
		internal void SetLines(WrappedLineCollection wrappedLines, double width)
		{
			lines = wrappedLines;
			wrapWidth = width;
		}

		/// <summary>
		/// Drops leading paragraphs that own none of the remaining lines. If the remainder starts
		/// mid-paragraph, that paragraph is replaced by one built from its remaining blocks. Lines
		/// are not rewrapped, so the new paragraph takes effect only after ClearWordWrapState or a
		/// wrap at another width.
		/// </summary>
		private void UpdateParagraphs()
		{
			if (lines.Count == 0)
			{
				paragraphs.Clear();
				return;
			}
			while (paragraphs.Count > 0 && paragraphs[0] != lines[0].Paragraph)
			{
				paragraphs.RemoveAt(0);
			}
			// A remainder starting on a first line leaves that paragraph whole.
			if (lines[0].IsFirstLine)
			{
				return;
			}
			PdfFormattedParagraph pdfFormattedParagraph = new PdfFormattedParagraph();
			PdfFormattedParagraph sourceParagraph = lines[0].Paragraph;
			// Stops at another paragraph's line, relying on each paragraph's lines being
			// contiguous.
			for (int i = 0; i < lines.Count; i++)
			{
				if (lines[i].Paragraph != sourceParagraph)
				{
					break;
				}
				lines[i].Paragraph = pdfFormattedParagraph;
				for (int j = 0; j < lines[i].Blocks.Count; j++)
				{
					pdfFormattedParagraph.Blocks.Add(lines[i].Blocks[j]);
					// Wrapping trimmed line-end spaces; adding one back keeps words apart once the
					// blocks form one paragraph.
					if (lines[i].Blocks[j] is PdfFormattedTextBlock pdfFormattedTextBlock && !pdfFormattedTextBlock.Text.EndsWith(" "))
					{
						pdfFormattedTextBlock.Text += " ";
					}
				}
			}
			// The continuation is not a paragraph start, so it gets no first-line indent, bullet
			// or space before; it keeps the source's spacing, indents and alignment.
			pdfFormattedParagraph.FirstLineIndent = 0.0;
			pdfFormattedParagraph.Bullet = null;
			pdfFormattedParagraph.SpacingBefore = 0.0;
			pdfFormattedParagraph.LineSpacing = sourceParagraph.LineSpacing;
			pdfFormattedParagraph.LineSpacingMode = sourceParagraph.LineSpacingMode;
			pdfFormattedParagraph.SpacingAfter = sourceParagraph.SpacingAfter;
			pdfFormattedParagraph.LeftIndentation = sourceParagraph.LeftIndentation;
			pdfFormattedParagraph.RightIndentation = sourceParagraph.RightIndentation;
			pdfFormattedParagraph.HorizontalAlign = sourceParagraph.HorizontalAlign;
			if (sourceParagraph.Bullet != null)
			{
				// Widening the indent by the bullet keeps the continuation under the text that
				// followed the bullet.
				pdfFormattedParagraph.LeftIndentation += sourceParagraph.Bullet.LayoutWidth;
			}
			// After the pruning loop paragraphs[0] is the source paragraph, which the new one
			// replaces.
			paragraphs.RemoveAt(0);
			paragraphs.Insert(0, pdfFormattedParagraph);
		}

		/// <summary>
		/// Greedily breaks each paragraph's words into lines, then merges blocks, sets each line's
		/// x offset and shares leftover width among stretchable blocks. It trims whitespace in the
		/// words' text blocks, so the paragraphs' text is altered.
		/// </summary>
		internal WrappedLineCollection WrapLines(double width)
		{
			if (width == 0.0)
			{
				// Zero reuses the last positive width, or 999999 when there is none.
				width = ((!(wrapWidth > 0.0)) ? 999999.0 : wrapWidth);
			}
			// An unchanged width returns the cached lines, including a remainder left by
			// SplitByBox.
			if (wrapWidth == width)
			{
				return lines;
			}
			wrapWidth = width;
			int num = 0;
			double num2 = width;
			double num3 = num2;
			lines = new WrappedLineCollection();
			bool flag = true;
			System.Collections.Generic.List<PdfFormattedWord> list = null;
			PdfFormattedWord word = null;
			PdfStringLayoutOptions pdfStringLayoutOptions = new PdfStringLayoutOptions();
			for (int i = 0; i < paragraphs.Count; i++)
			{
				lines.Add(new WrappedLine());
				lines[lines.Count - 1].Paragraph = paragraphs[i];
				lines[lines.Count - 1].IsFirstLine = true;
				// num2 is the continuation-line width after indents and any bullet; num3 is what
				// remains on the current line.
				num2 = width - paragraphs[i].LeftIndentation - paragraphs[i].RightIndentation;
				if (paragraphs[i].Bullet != null)
				{
					num2 -= paragraphs[i].Bullet.Width;
					lines[lines.Count - 1].Blocks.Add(paragraphs[i].Bullet);
				}
				num3 = num2;
				// A positive first-line indent narrows the first line; a negative one narrows each
				// later line instead.
				if (paragraphs[i].FirstLineIndent >= 0.0)
				{
					num3 -= paragraphs[i].FirstLineIndent;
				}
				lines[lines.Count - 1].AvailableWidth = num3;
				flag = true;
				pdfStringLayoutOptions.HorizontalAlign = paragraphs[i].HorizontalAlign;
				list = paragraphs[i].Words;
				// An empty paragraph still yields one line holding a single space, so it keeps a
				// height.
				if (list.Count == 0)
				{
					lines[lines.Count - 1].Blocks.Add(new PdfFormattedTextBlock(" "));
					continue;
				}
				bool flag2 = false;
				for (num = 0; num < list.Count; num++)
				{
					word = list[num];
					// Breaks before a word that doesn't fit, except the paragraph's first word,
					// which stays and overflows, or after a word ending in a newline.
					if ((word.Width > num3 && num > 0) || flag2)
					{
						lines.Add(new WrappedLine());
						lines[lines.Count - 1].Paragraph = paragraphs[i];
						num3 = num2;
						if (paragraphs[i].FirstLineIndent < 0.0)
						{
							num3 += paragraphs[i].FirstLineIndent;
						}
						lines[lines.Count - 1].AvailableWidth = num3;
					}
					PdfFormattedTextBlock pdfFormattedTextBlock = word.TextBlocks[0];
					PdfFormattedTextBlock pdfFormattedTextBlock2 = word.TextBlocks[word.TextBlocks.Count - 1];
					// Read before trimming, so a trailing newline still forces a break before the
					// next word.
					flag2 = pdfFormattedTextBlock2.Text.EndsWith("\n");
					if (num == list.Count - 1)
					{
						pdfFormattedTextBlock2.Text = pdfFormattedTextBlock2.Text.TrimEnd('\r', '\n', ' ', '\t');
					}
					// flag is true only for the paragraph's first word, so only that word loses
					// leading whitespace.
					if (flag)
					{
						pdfFormattedTextBlock.Text = pdfFormattedTextBlock.Text.TrimStart('\r', '\n', ' ', '\t');
					}
					num3 -= word.Width;
					flag = false;
					WrappedLine methodType = lines[lines.Count - 1];
					methodType.Paragraph = paragraphs[i];
					for (int j = 0; j < word.TextBlocks.Count; j++)
					{
						methodType.Blocks.Add(word.TextBlocks[j]);
					}
					methodType.EndsWithLineBreak = flag2;
				}
				lines[lines.Count - 1].IsLastLine = true;
			}
			PdfFormattedBlockCollection pdfFormattedBlockCollection = null;
			for (int k = 0; k < lines.Count; k++)
			{
				// Merging first means the layout widths below apply to the merged blocks.
				lines[k].MergeBlocks();
				lines[k].OffsetX = WrappedLine.ComputeOffsetX(lines[k], width);
				num3 = lines[k].AvailableWidth;
				pdfFormattedBlockCollection = lines[k].Blocks;
				((PdfFormattedTextBlock)pdfFormattedBlockCollection[pdfFormattedBlockCollection.Count - 1]).Text = ((PdfFormattedTextBlock)pdfFormattedBlockCollection[pdfFormattedBlockCollection.Count - 1]).Text.TrimEnd(Array.Empty<char>());
				bool[] array = new bool[pdfFormattedBlockCollection.Count];
				double num4 = 0.0;
				int num5 = 0;
				// The bullet keeps its natural width and takes no share, since AvailableWidth
				// already excludes it.
				if (lines[k].IsFirstLine && lines[k].Paragraph.Bullet != null)
				{
					num5 = 1;
					lines[k].Blocks[0].LayoutWidth = lines[k].Blocks[0].Width;
				}
				for (int l = num5; l < pdfFormattedBlockCollection.Count; l++)
				{
					array[l] = pdfFormattedBlockCollection[l].IsStretchable;
					if (!array[l])
					{
						num3 -= pdfFormattedBlockCollection[l].Width;
					}
					else
					{
						num4 += pdfFormattedBlockCollection[l].Width;
					}
				}
				for (int m = num5; m < pdfFormattedBlockCollection.Count; m++)
				{
					if (array[m])
					{
						// Stretchable blocks split the width left after fixed blocks in proportion
						// to natural width. Example: AvailableWidth 200 with fixed blocks of 120
						// and stretchable widths 10 and 30 gives 20 and 60.
						pdfFormattedBlockCollection[m].LayoutWidth = num3 * (pdfFormattedBlockCollection[m].Width / num4);
					}
					else
					{
						pdfFormattedBlockCollection[m].LayoutWidth = pdfFormattedBlockCollection[m].Width;
					}
				}
			}
			return lines;
		}

		internal int CountFittingLines(double height)
		{
			double usedHeight = 0.0;
			return CountFittingLines(height, out usedHeight);
		}

		/// <summary>
		/// Counts lines from the top while the running height stays within height, stopping at the
		/// first that fails. SpacingAfter is added after the test, so it needn't fit and is left
		/// out of usedHeight. Example: limit 30 with 12-point single lines gives 12, 24, then 36
		/// fails, so 2 lines and usedHeight 24.
		/// </summary>
		internal int CountFittingLines(double height, out double usedHeight)
		{
			int num = 0;
			usedHeight = 0.0;
			double num2 = 0.0;
			double num3 = 0.0;
			int num4 = 0;
			while (num4 < lines.Count)
			{
				num2 = 0.0;
				if (lines[num4].IsFirstLine)
				{
					num2 += lines[num4].Paragraph.SpacingBefore;
				}
				if (num4 == 0 || lines[num4].IsFirstLine)
				{
					num2 += lines[num4].Height;
				}
				else
				{
					switch (lines[num4].Paragraph.LineSpacingMode)
					{
					case PdfFormattedParagraphLineSpacing.Single:
						num2 += lines[num4].Height;
						break;
					case PdfFormattedParagraphLineSpacing.Exact:
						num2 += lines[num4].Paragraph.LineSpacing;
						break;
					case PdfFormattedParagraphLineSpacing.Multiple:
						num2 += lines[num4].Height * lines[num4].Paragraph.LineSpacing;
						break;
					}
				}
				if (!(num3 + num2 <= height))
				{
					break;
				}
				usedHeight = num3 + num2;
				num++;
				if (lines[num4].IsLastLine)
				{
					num2 += lines[num4].Paragraph.SpacingAfter;
				}
				num3 += num2;
				num4++;
			}
			return num;
		}

		/// <summary>
		/// Puts CRLF between paragraphs but not after the last; no paragraphs gives an empty
		/// string.
		/// </summary>
		public override string ToString()
		{
			string text = "";
			int num = 0;
			while (num < paragraphs.Count)
			{
				if (num > 0)
				{
					text += "\r\n";
				}
				text += paragraphs[num].ToString();
				num++;
			}
			return text;
		}
	}
}
