/*
 * One output line of wrapped content: its blocks, source paragraph, first, last and hard-break
 * flags, and the start x and usable width that layout assigns. Height, Ascent and Width are
 * recomputed from the blocks on each read, so they reflect later merges and trims. WrapLines calls
 * MergeBlocks and ComputeOffsetX once per line.
 */
using System;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.FormattedContent;

namespace Mivoza.Pdf.NetStandard
{
	internal class WrappedLine
	{
		private PdfFormattedBlockCollection blocks;

		private bool endsWithLineBreak;

		private bool isFirstLine;

		private bool isLastLine;

		private PdfFormattedParagraph paragraph;

		private double offsetX;

		private double availableWidth;

		internal PdfFormattedBlockCollection Blocks => blocks;

		/// <summary>
		/// Uses the tallest block rather than a sum; an empty line has height 0.
		/// </summary>
		internal double Height
		{
			get
			{
				double num = 0.0;
				for (int i = 0; i < blocks.Count; i++)
				{
					num = Math.Max(num, blocks[i].Height);
				}
				return num;
			}
		}

		internal double Ascent
		{
			get
			{
				double num = 0.0;
				for (int i = 0; i < blocks.Count; i++)
				{
					num = Math.Max(num, blocks[i].Ascent);
				}
				return num;
			}
		}

		/// <summary>
		/// Sums natural widths, not layout widths.
		/// </summary>
		internal double Width
		{
			get
			{
				double num = 0.0;
				for (int i = 0; i < blocks.Count; i++)
				{
					num += blocks[i].Width;
				}
				return num;
			}
		}

		internal bool EndsWithLineBreak
		{
			get
			{
				return endsWithLineBreak;
			}
			set
			{
				endsWithLineBreak = value;
			}
		}

		internal bool IsFirstLine
		{
			get
			{
				return isFirstLine;
			}
			set
			{
				isFirstLine = value;
			}
		}

		internal bool IsLastLine
		{
			get
			{
				return isLastLine;
			}
			set
			{
				isLastLine = value;
			}
		}

		internal PdfFormattedParagraph Paragraph
		{
			get
			{
				return paragraph;
			}
			set
			{
				paragraph = value;
			}
		}

		internal double OffsetX
		{
			get
			{
				return offsetX;
			}
			set
			{
				offsetX = value;
			}
		}

		internal double AvailableWidth
		{
			get
			{
				return availableWidth;
			}
			set
			{
				availableWidth = value;
			}
		}

		internal WrappedLine()
		{
			blocks = new PdfFormattedBlockCollection();
		}

		/// <summary>
		/// On continuation lines the bullet width is added to the start, so text lines up after the
		/// bullet. Example: width 300, indents 10 and 10, no bullet, line width 100: centered gives
		/// 10 + (280 - 100) / 2 = 100, and right-aligned gives 10 + 280 - 100 = 190.
		/// </summary>
		internal static double ComputeOffsetX(WrappedLine line, double width)
		{
			double num = ((line.Paragraph.Bullet == null || line.IsFirstLine) ? 0.0 : line.Paragraph.Bullet.Width);
			double num2 = width - line.Paragraph.LeftIndentation - line.Paragraph.RightIndentation - num;
			double num3 = line.Paragraph.LeftIndentation + num;
			if (line.IsFirstLine && line.Paragraph.FirstLineIndent >= 0.0)
			{
				num3 += line.Paragraph.FirstLineIndent;
			}
			if (!line.IsFirstLine && line.Paragraph.FirstLineIndent < 0.0)
			{
				// A negative first-line indent shifts the later lines right by its size.
				num3 -= line.Paragraph.FirstLineIndent;
			}
			if (line.Paragraph.HorizontalAlign == PdfStringHorizontalAlign.Center)
			{
				num3 += (num2 - line.Width) / 2.0;
			}
			else if (line.Paragraph.HorizontalAlign == PdfStringHorizontalAlign.Right)
			{
				num3 = num3 + num2 - line.Width;
			}
			return num3;
		}

		/// <summary>
		/// Merges each block into its predecessor while CanMerge agrees, keeping the same
		/// index to try further merges.
		/// </summary>
		internal void MergeBlocks()
		{
			int num = 0;
			int num2 = 1;
			while (num2 < blocks.Count)
			{
				if (blocks[num].CanMerge(blocks[num2]))
				{
					blocks[num].Merge(blocks[num2]);
					blocks.RemoveAt(num2);
					continue;
				}
				num++;
				num2 = num + 1;
			}
		}
	}
}
