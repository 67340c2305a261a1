namespace Mivoza.Pdf.Graphics.Text
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Text;
	using Mivoza.Pdf.NetStandard;

	/// <summary>
	/// This class is being used for word wrapping and determines how string is being rendered on a PDF page. 
	/// </summary>
	public class PdfTextEngine
	{
		/// <summary>
		/// Instances are not needed because every member is static, so the constructor stays
		/// internal.
		/// </summary>
		internal PdfTextEngine()
		{

		}

		/// <summary>
		/// Measures string as it would be rendered on a PDF page with the specified font. No wrapping is applied.
		/// </summary>
		/// <param name="s">Strings to wrap.</param>
		/// <param name="font">Font of the string.</param>
		/// <returns>Measured size without any wrapping.</returns>
		public static PdfSize MeasureString(string s, PdfFont font)
		{
			if (s == null)
			{
				throw new ArgumentNullException("s cannot be null.");
			}

			if (font == null)
			{
				throw new ArgumentNullException("font cannot be null.");
			}

			// Width comes from the font's own metrics, while the height is always the font size
			// regardless of which glyphs appear.
			double width = font.GetStringWidth(s);

			return new PdfSize()
			{
				Width = width,
				Height = font.Size
			};
		}

		/// <summary>
		/// Wraps flowed string that will be rendered at specified font and layout width.
		/// </summary>
		/// <param name="s">Strings to wrap.</param>
		/// <param name="font">Font of the string.</param>
		/// <param name="width">Text layout width in PDF units (1/72 of inch).</param>
		/// <returns>Lines of text that represent flowed wrapped string. The lines include trailing and heading white-spaces.</returns>
		public static PdfTextLineCollection WrapString(string s, PdfFont font, double width)
		{
			return WrapString(s, font, width, false);
		}

		/// <summary>
		/// Wraps flowed string that will be rendered at specified font and layout width.
		/// </summary>
		/// <param name="s">Strings to wrap.</param>
		/// <param name="font">Font of the string.</param>
		/// <param name="width">Text layout width in PDF units (1/72 of inch).</param>
		/// <param name="forceLongWordsWrap">A value that indicates whether to force wrapping of words that do not fit into the specified width.</param>
		/// <returns>Lines of text that represent flowed wrapped string. The lines include trailing and heading white-spaces.</returns>
		public static PdfTextLineCollection WrapString(string s, PdfFont font, double width, bool forceLongWordsWrap)
		{
			if (s == null)
			{
				throw new ArgumentNullException("s cannot be null.");
			}

			if (font == null)
			{
				throw new ArgumentNullException("font cannot be null.");
			}

			if (width <= 0)
			{
				throw new ArgumentOutOfRangeException("width cannot be less than or equal to 0.");
			}

			var result = new List<PdfTextLine>();

			// Both wrapping entry points build the same options, so WrapString and GetStringInBox
			// split a given input into the same lines.
			var layoutOptions = new PdfStringLayoutOptions();
			layoutOptions.Width = width;
			layoutOptions.ForceLongWordsWrap = forceLongWordsWrap;

			List<string> lines = TextLayoutHelper.SplitIntoLines(s, font, layoutOptions);

			for (int i = 0; i < lines.Count; i++)
			{
				// Only trailing spaces, tabs and line breaks are removed, so the measured width
				// covers visible text plus any leading indentation. For example, "ab  \r\n" is
				// measured as "ab".
				string trimmedText = lines[i].TrimEnd(new char[] { ' ', '\r', '\n', '\t' });

				// Each rectangle starts at the origin, and its height is the font size. The caller
				// places the lines; no line spacing is added.
				var line = new PdfTextLine(trimmedText,
					new PdfVisualRectangle(0, 0, font.GetStringWidth(trimmedText), font.Size)
					);

				result.Add(line);
			}

			// An empty list gives an empty collection rather than null.
			return new PdfTextLineCollection(result);
		}

		/// <summary>
		/// Measures height of the string that is being rendered at specified font and layout width.
		/// </summary>
		/// <param name="s">Strings to wrap.</param>
		/// <param name="font">Font of the string.</param>
		/// <param name="width">Text layout width in PDF units (1/72 of inch). </param>
		/// <returns>Height of the wrapped string at specified font and layout width.</returns>
		public static double GetStringHeight(string s, PdfFont font, double width)
		{
			return GetStringHeight(s, font, width, false);
		}

		/// <summary>
		/// Measures height of the string that is being rendered at specified font and layout width.
		/// </summary>
		/// <param name="s">Strings to wrap.</param>
		/// <param name="font">Font of the string.</param>
		/// <param name="width">Text layout width in PDF units (1/72 of inch).</param>
		/// <param name="forceLongWordsWrap">A value that indicates whether to force wrapping of words that do not fit into the specified width.</param>
		/// <returns>Height of the wrapped string at specified font and layout width.</returns>
		public static double GetStringHeight(string s, PdfFont font, double width, bool forceLongWordsWrap)
		{
			// The height is the line count times the font size, with no extra leading. For
			// example, 3 lines at 12 pt give 36. The checks on s, font and width happen inside
			// WrapString, so font.Size is read only after font passes the null check.
			return WrapString(s, font, width, forceLongWordsWrap).Count * font.Size;
		}

		/// <summary>
		/// Returns substring that fits into specified layout box.
		/// </summary>
		/// <param name="s">Strings to wrap.</param>
		/// <param name="font">Font of the string.</param>
		/// <param name="width">Text layout width in PDF units (1/72 of inch).</param>
		/// <param name="height">Text layout height in PDF units (1/72 of inch).</param>
		/// <returns>Substring that fits into specified layout box. </returns>
		public static string GetStringInBox(string s, PdfFont font, double width, double height)
		{
			return GetStringInBox(s, font, width, height, false);
		}

		/// <summary>
		/// Returns substring that fits into specified layout box.
		/// </summary>
		/// <param name="s">Strings to wrap.</param>
		/// <param name="font">Font of the string.</param>
		/// <param name="width">Text layout width in PDF units (1/72 of inch).</param>
		/// <param name="height">Text layout height in PDF units (1/72 of inch).</param>
		/// <param name="forceLongWordsWrap">A value that indicates whether to force wrapping of words that do not fit into the specified width.</param>
		/// <returns>Substring that fits into specified layout box.</returns>
		public static string GetStringInBox(string s, PdfFont font, double width, double height, bool forceLongWordsWrap)
		{
			if (s == null)
			{
				throw new ArgumentNullException("s cannot be null.");
			}

			if (font == null)
			{
				throw new ArgumentNullException("font cannot be null.");
			}

			if (width <= 0)
			{
				throw new ArgumentOutOfRangeException("width cannot be less than or equal to 0.");
			}

			var layoutOptions = new PdfStringLayoutOptions();
			layoutOptions.Width = width;
			layoutOptions.ForceLongWordsWrap = forceLongWordsWrap;

			List<string> lines = TextLayoutHelper.SplitIntoLines(s, font, layoutOptions);

			// The division is truncated toward zero, so only whole lines count. A height of 30 at
			// 12 pt gives 2 lines. A height smaller than the font size gives 0 lines and an empty
			// result. The count never exceeds the number of wrapped lines.
			int resultLineCount = Math.Min((int)(height / font.Size), lines.Count);

			var sb = new StringBuilder();

			for (int i = 0; i < resultLineCount; i++)
			{
				// Unlike WrapString, the lines are appended untrimmed, so the returned text keeps
				// its original whitespace and line breaks.
				sb.Append(lines[i]);
			}

			return sb.ToString();
		}
	}
}
