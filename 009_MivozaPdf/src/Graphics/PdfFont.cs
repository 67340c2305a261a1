using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core.Encodings;
using Mivoza.Pdf.Graphics.Text;
using Mivoza.Pdf.NetStandard;
using System;
using System.Text;
using System.Globalization;

namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// Represents public base class of any PDF document font.
	/// </summary>
	public abstract class PdfFont
	{
		protected string label;
		protected PdfEncoding encoding;
		protected PdfFontMetrics fontMetrics;
		private PdfCosDictionary fontDictionary;
		private double size;
		private bool bold;
		private bool italic;
		private bool underline;
		private bool strikethrough;
		private double strikethroughOffset;

		/// <summary>
		/// Gets or sets text mode of fonts.
		/// </summary>
		public PdfTextRenderingMode TextRenderingMode
		{
			get { return textRenderingMode; }
			set { textRenderingMode = value; }
		}

		private PdfTextRenderingMode textRenderingMode = PdfTextRenderingMode.Default;

		/// <summary>
		/// Initializes a new instance of PdfFont class.
		/// </summary>
		internal PdfFont()
		{
			byte[] guidBytes = Guid.NewGuid().ToByteArray();
			int randomCode = 0;
			for (int i = 0; i < guidBytes.Length; ++i)
			{
				randomCode += (guidBytes[i] * (1 << (15 - i)));
			}

			Random r = new Random(Environment.TickCount + randomCode);
			int a1 = r.Next(26) + 65;
			int a2 = r.Next(26) + 65;
			int a3 = r.Next(26) + 65;
			int a4 = r.Next(26) + 65;
			int a5 = r.Next(26) + 65;

			int a6 = r.Next(26) + 65;

			label = "/" + ((char)a1) + ((char)a2) + ((char)a3) + ((char)a4) + ((char)a5) + ((char)a6) + "+";

		}

		/// <summary>
		/// Gets or sets  internalEncoding of the font.
		/// </summary>
		internal PdfEncoding FontEncoding
		{
			get { return encoding; }
			set { encoding = value; }
		}

		/// <summary>
		/// Gets metrics of the font.
		/// </summary>
		public PdfFontMetrics Metrics
		{
			get { return fontMetrics; }
		}

		/// <summary>
		/// Gets the dictionary of this font COS dictionary.
		/// </summary>
		internal PdfCosDictionary FontDictionary
		{
			get { return fontDictionary; }
			set { fontDictionary = value; }
		}

		/// <summary>
		/// Gets or sets font Name.
		/// </summary>
		internal string FontName
		{
			get
			{
				string bfName = this.BaseFontName;
				int plusIndex = bfName.IndexOf("+");
				if (plusIndex >= 0)
				{
					bfName = "/" + bfName.Substring(plusIndex + 1);
				}
				return bfName;

			}
		}

		/// <summary>
		/// Gets or sets font base Name.
		/// </summary>
		internal string BaseFontName
		{
			get { return fontDictionary.CleanPath("/BaseFont", ""); }
		}

		/// <summary>
		/// Gets font size in points.
		/// </summary>
		internal virtual double ScaledAscent
		{
			get { throw new NotSupportedException(); }
		}

		/// <summary>
		/// Gets the actual font size for text rendering operator Tf.
		/// </summary>
		internal virtual double LineHeight
		{
			get { throw new NotSupportedException(); }
		}

		/// <summary>
		/// Encodes string using specified font and returns byte array that contains unicode encoded characters.
		/// </summary>
		/// <param name="text">The string to encode.</param>
		/// <returns>Returns byte array that contains unicode encoded characters.</returns>
		public virtual byte[] EncodeString(string text)
		{

			if (text == null)
			{
				throw new ArgumentNullException("text");
			}

			byte[] stringValue = this.EncodePdfString(text);
			byte[] encodedText = new byte[stringValue.Length - 2];
			Array.Copy(stringValue, 1, encodedText, 0, encodedText.Length);

			return encodedText;
		}

		/// <summary>
		/// Gets whether this is a simple font whose text is written as single-byte codes (true), or a
		/// composite Type0 font written as two-byte glyph ids (false).
		/// </summary>
		internal virtual bool IsSimpleFont
		{
			get { throw new NotSupportedException(); }
		}

		internal virtual byte[] EncodePdfString(string text)
		{
			throw new NotSupportedException();
		}

		internal virtual byte[] EncodeJustifiedPdfString(string text, double width)
		{
			int wcount = 0;
			for (int i = 0; i < text.Length; ++i)
			{
				if (text[i] == ' ')
				{
					++wcount;
				}
			}

			text = EscapeString(text);

			double twidth = 0;
			if (wcount > 0)
			{
				twidth = (1000 * (width - GetTextWidth(text))) / wcount / this.Size;
				string swin = String.Format(CultureInfo.InvariantCulture, ")-{0:0.######}( ", twidth);
				text = text.Replace(" ", swin);
			}
			text = "(" + text + ")";

			return WinAnsiEncoding.Instance.GetBytes(text);
		}

		internal virtual string EscapeString(string text)
		{
			StringBuilder sb = new StringBuilder(text);
			StringBuilder r1 = sb.Replace(@"\", @"\\");
			StringBuilder r2 = sb.Replace("\n", @"\n");
			StringBuilder r3 = sb.Replace("\r", @"\r");
			StringBuilder r4 = sb.Replace("\t", @"\t");
			StringBuilder r5 = sb.Replace("\b", @"\b");
			StringBuilder r6 = sb.Replace("\f", @"\f");
			sb.Replace("(", @"\(");
			sb.Replace(")", @"\)");
			return sb.ToString();
		}

		internal virtual void MarkUsedCharacters(string text)
		{

		}

		/// <summary>
		/// Returns an index of character that has internalWidth less or equal to specified text space units.
		/// </summary>
		/// <param name="text">The text with no line separators.</param>
		/// <param name="width">The width in text space units.</param>
		/// <param name="slo">The string layout options.</param>
		/// <returns>The text length in characters that has internalWidth less or equal to specified text space units.</returns>
		protected internal virtual int GetFittedTextLength(string text, double width, PdfStringLayoutOptions slo)
		{
			int eolIndex;
			int realStart = 0;
			int start = 0;
			int start2 = 0;
			double length = 0;
			double l;
			char[] ch = { ' ' };
			char[] eofchar = { ' ', '\r', '\n' };
			string s;
			string t;
			bool wcExists = false;
			bool first = true;
			if (slo.HorizontalAlign != PdfStringHorizontalAlign.Justified)
			{
				s = text;
			}
			else
			{
				s = text.TrimStart(ch);
				start2 = text.Length - s.Length;
			}

			do
			{
				eolIndex = s.IndexOfAny(eofchar);

				// find end of subtext
				if (eolIndex >= 0)
				{
					if (eolIndex == 0)
					{
						start = 1;
						if (s[0] == '\r')
						{
							if (s.Length > 1 && s[1] == '\n') start = 2;
						}
						wcExists = false;
					}
					else
					{
						start = eolIndex;
						wcExists = true;
					}
					t = s.Substring(0, start);
					s = s.Substring(start);
				}
				else
				{
					t = s;
					start = t.Length;
					s = "";
					wcExists = true;
				}

				l = this.GetTextWidth(t);

				// if end of subtext exist and widthes are overflow
				if (wcExists && length + l > width && !first)
				{
					break;
				}

				length += l;
				realStart += start;

				if (wcExists & first)
				{
					first = false;
					if (l > width)
					{
						if (slo.ForceLongWordsWrap)
						{
							double width2 = 0;
							double cw = 0;
							realStart = 0;
							for (realStart = 0; realStart < t.Length; realStart++)
							{
								cw = this.GetTextWidth(t.Substring(realStart, 1));
								if (width2 + cw > width)
								{
									break;
								}
								width2 += cw;

							}
						}
						else
						{
							realStart = -realStart;
						}
						break;
					}
				}

				if (t != "")
				{
					if (t[0] == '\r')
						break;
					if (t[0] == '\n')
						break;
				}

			} while (s != "");

			return realStart + start2;
		}

		/// <summary>
		/// Gets or sets font size in points.
		/// </summary>
		public double Size
		{
			get { return size; }
			set { size = value; }
		}

		public virtual bool Bold
		{
			get { return bold; }
			set { bold = value; }
		}

		public virtual bool Italic
		{
			get { return italic; }
			set { italic = value; }
		}

		/// <summary>
		/// Gets or sets value indicating whether text is underlined.
		/// </summary>
		public bool Underline
		{
			get { return underline; }
			set { underline = value; }
		}

		/// <summary>
		/// Gets or sets value indicating whether text is strikethrough.
		/// </summary>
		public bool Strikethrough
		{
			get { return strikethrough; }
			set { strikethrough = value; }
		}


		/// <summary>
		/// Gets or sets value indicating thestrikethrough offset in points for curved text.
		/// </summary>
		public double StrikethroughOffset
		{
			get { return strikethroughOffset; }
			set { strikethroughOffset = value; }
		}


		/// <summary>
		/// Gets the width of the text in points at the font size.
		/// </summary>
		public double GetStringWidth(string text)
		{
			return GetTextWidth(text);
		}

		internal virtual double GetTextWidth(string text)
		{
			double width = 0;

			if (text != null)
			{
				for (int i = 0; i < text.Length; ++i)
				{
					width += this.GetGlyphWidth(text[i]);
				}
			}
			double synthWidth = 0;
			if (this.Bold && this.Italic)
			{
				synthWidth = this.Size / 10 * 0.39;
			}

			return width * this.Size / 1000 + synthWidth;
		}

		/// <summary>
		/// Returns font glyph internalWidth in text space units.
		/// </summary>
		/// <param name="ch">The character to determine the glyph internalWidth.</param>
		/// <returns>The glyph internalWidth in text space units.</returns>
		internal virtual double GetGlyphWidth(char ch)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Represents public base class of any PDF document font.
		/// </summary>
		/// <param name="fontDictionary">PDF font Dictionary.</param>
		/// <returns>Returns instance of PdfFont actual class.</returns>
		internal static PdfFont CreateFromDictionary(PdfCosDictionary fontDictionary)
		{
			PdfFont font = null;
			string subtype = fontDictionary.CleanPath("/Subtype", "");
			string BaseFont = fontDictionary.CleanPath("/BaseFont", "");
			switch (subtype)
			{
				case "/Type1":
					if (fontDictionary[PdfNames.FontDescriptor] as PdfCosDictionary == null)
					{
						font = new PdfStandardFont(fontDictionary);
						if (fontDictionary[PdfNames.Encoding] == null)
						{
							fontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
						}
						break;
					}
					else
					{
						if (System.Array.IndexOf(StandardFontMetrics.BaseFontNames, BaseFont) != -1 && fontDictionary[PdfNames.Widths] == null)
						{
							font = new PdfStandardFont(fontDictionary);
						}
						else
						{
							font = new PdfType1Font(fontDictionary);
						}
					}
					break;
				case "/TrueType":
					font = new PdfTrueTypeFont(fontDictionary, false);
					break;
				case "/Type0":
					if (System.Array.IndexOf(CjkFontData.FontNames, BaseFont) >= 0)
					{
						font = new PdfType0Font(fontDictionary);
					}
					else
					{
						PdfCosArray descendantFonts = fontDictionary.CheckDirectory("/DescendantFonts", null);
						if (descendantFonts != null)
						{
							subtype = (descendantFonts[0] as PdfCosDictionary).CleanPath("/Subtype", "");
							if (subtype == "/CIDFontType2")
							{
								font = new PdfTrueTypeFont(fontDictionary, false);
							}
							else
							{
								font = new PdfCidType0Font(fontDictionary);
							}
						}
					}
					break;
			}

			return font;
		}

	}
}
