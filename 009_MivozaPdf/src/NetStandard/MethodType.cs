using System;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.FormattedContent;

namespace Mivoza.Pdf.NetStandard
{
	/// <summary>
	/// One wrapped line: its blocks, paragraph, first and last line flags, x offset and remaining
	/// width.
	/// </summary>
	internal class MethodType
	{
		private PdfFormattedBlockCollection blocks;

		private bool endsWithLineBreak;

		private bool isFirstLine;

		private bool isLastLine;

		private PdfFormattedParagraph paragraph;

		private double offsetX;

		private double availableWidth;

		internal PdfFormattedBlockCollection BatchBuildPlugin => blocks;

		/// <summary>
		/// Line height is the tallest block.
		/// </summary>
		internal double ConnectDatabase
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

		internal double ConnectCondition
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

		internal double ReplaceServer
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

		internal bool TestBitmap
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

		internal bool RemoveSolution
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

		internal bool ReplaceEditor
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

		internal PdfFormattedParagraph CloneDevice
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

		internal double UpdateBuilder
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

		internal double ResolveDisk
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

		internal MethodType()
		{
			blocks = new PdfFormattedBlockCollection();
		}

		/// <summary>
		/// Computes the x offset of the line from indents, bullet width on non first lines, and
		/// alignment; e.g. width 100, indents 10 and 0, line 40 centered gives 10 + 25 = 35.
		/// </summary>
		internal static double RegisterOptions(MethodType line, double width)
		{
			double num = ((line.CloneDevice.Bullet == null || line.RemoveSolution) ? 0.0 : line.CloneDevice.Bullet.Width);
			double num2 = width - line.CloneDevice.LeftIndentation - line.CloneDevice.RightIndentation - num;
			double num3 = line.CloneDevice.LeftIndentation + num;
			if (line.RemoveSolution && line.CloneDevice.FirstLineIndent >= 0.0)
			{
				num3 += line.CloneDevice.FirstLineIndent;
			}
			if (!line.RemoveSolution && line.CloneDevice.FirstLineIndent < 0.0)
			{
				num3 -= line.CloneDevice.FirstLineIndent;
			}
			if (line.CloneDevice.HorizontalAlign == PdfStringHorizontalAlign.Center)
			{
				num3 += (num2 - line.ReplaceServer) / 2.0;
			}
			else if (line.CloneDevice.HorizontalAlign == PdfStringHorizontalAlign.Right)
			{
				num3 = num3 + num2 - line.ReplaceServer;
			}
			return num3;
		}

		/// <summary>
		/// Merges each block into its predecessor while UpdateBuilder agrees, keeping the same
		/// index to try further merges.
		/// </summary>
		internal void ShowActivator()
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
