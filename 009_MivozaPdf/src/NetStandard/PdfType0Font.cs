using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core.Encodings;
using System;
using System.Globalization;
using System.Text;

namespace Mivoza.Pdf.NetStandard
{
	/// <summary>
	/// Represents built-in Type0 font of PDF document.
	/// </summary>
	internal class PdfType0Font : PdfFont
	{
		private CjkFontFace type0Face;

		/// <summary>
		/// Initializes a new instance of this class with specified a font face and font size in points.
		/// </summary>
		/// <param name="standardFontFace">The standard font face.</param>
		/// <param name="size">The font size in points.</param>
		internal PdfType0Font(PdfStandardFontFace standardFontFace, double size)
		{
			int panose = (int) standardFontFace;
			this.type0Face = (CjkFontFace) (panose - 100);
			this.Size = size;
			this.FontDictionary = this.CreateFontDictionary();
			LoadFontMetrics();
		}

		/// <summary>
		/// Initializes a new instance of this class with specified a font face and font size in points.
		/// </summary>
		/// <param name="fontFace">The type0 font face.</param>
		/// <param name="size">The font size in points.</param>
		internal PdfType0Font(CjkFontFace fontFace, double size)
		{
			this.type0Face = fontFace;
			this.Size = size;
			this.FontDictionary = this.CreateFontDictionary();
			LoadFontMetrics();
		}

		/// <summary>
		/// Initializes a new instance of PdfType0Font class and sets specified COS dictionary.
		/// </summary>
		/// <param name="fontDictionary">COS font dictionary.</param>
		internal PdfType0Font(PdfCosDictionary fontDictionary)
		{
			this.FontDictionary = fontDictionary;
			LoadFontMetrics();
		}

		/// <summary>
		/// Gets the type0 font face of this font.
		/// </summary>
		internal CjkFontFace FontFace
		{
			get { return type0Face; }
			set
			{
				if (value != this.type0Face)
				{
					this.type0Face = value;
					this.FontDictionary = this.CreateFontDictionary();
				}
			}
		}

		/// <summary>
		/// Returns font glyph internalWidth in text space units.
		/// </summary>
		/// <param name="ch">The character to determine the glyph internalWidth.</param>
		/// <returns>The glyph internalWidth in text space units.</returns>
		internal override double GetGlyphWidth(char ch)
		{
			return this.GetCharWidth(ch);
		}

		internal double GetCharWidth(char ch)
		{
			if (ch < 256)
			{
				return 500;
			}
			return 1000;
		}

		private PdfCosDictionaryContainer CreateFontDictionary()
		{
			int fontFace = (int) type0Face;
			int fontIndex = fontFace / 4;

			PdfCosDictionary panoseDict = new PdfCosDictionary();
			panoseDict[PdfNames.Panose] = new PdfCosString(CjkFontData.CidSystemInfos[fontIndex][3]);
			PdfCosDictionary styleDict = panoseDict;

			PdfCosDictionaryContainer fontDescriptorDict = new PdfCosDictionaryContainer();
			fontDescriptorDict[PdfNames.Type] = PdfNames.FontDescriptor;
			fontDescriptorDict[PdfNames.FontName] = new PdfCosName(CjkFontData.FontNames[fontFace]);
			fontDescriptorDict[PdfNames.Flags] = new PdfCosNumber(CjkFontData.Flags[fontIndex]);
			fontDescriptorDict[PdfNames.FontBBox] = new PdfCosRawString(CjkFontData.FontBBoxes[fontIndex]);
			fontDescriptorDict[PdfNames.ItalicAngle] = new PdfCosNumber(CjkFontData.Metrics[fontIndex][0]);
			fontDescriptorDict[PdfNames.Ascent] = new PdfCosNumber(CjkFontData.Metrics[fontIndex][1]);
			fontDescriptorDict[PdfNames.Descent] = new PdfCosNumber(CjkFontData.Metrics[fontIndex][2]);
			fontDescriptorDict[PdfNames.Leading] = new PdfCosNumber(CjkFontData.Metrics[fontIndex][3]);
			fontDescriptorDict[PdfNames.CapHeight] = new PdfCosNumber(CjkFontData.Metrics[fontIndex][4]);
			fontDescriptorDict[PdfNames.XHeight] = new PdfCosNumber(CjkFontData.Metrics[fontIndex][5]);
			fontDescriptorDict[PdfNames.StemV] = new PdfCosNumber(CjkFontData.Metrics[fontIndex][6]);
			fontDescriptorDict[PdfNames.StemH] = new PdfCosNumber(CjkFontData.Metrics[fontIndex][7]);
			fontDescriptorDict[PdfNames.AvgWidth] = new PdfCosNumber(CjkFontData.Metrics[fontIndex][8]);
			fontDescriptorDict[PdfNames.MaxWidth] = new PdfCosNumber(CjkFontData.Metrics[fontIndex][9]);
			fontDescriptorDict[PdfNames.MissingWidth] = new PdfCosNumber(CjkFontData.Metrics[fontIndex][10]);
			fontDescriptorDict[PdfNames.Style] = styleDict;

			PdfCosDictionary cidSystemInfoDict = new PdfCosDictionary();
			cidSystemInfoDict[PdfNames.Registry] = new PdfCosString(CjkFontData.CidSystemInfos[fontIndex][0]);
			cidSystemInfoDict[PdfNames.Ordering] = new PdfCosString(CjkFontData.CidSystemInfos[fontIndex][1]);
			cidSystemInfoDict[PdfNames.Supplement] = new PdfCosRawString(CjkFontData.CidSystemInfos[fontIndex][2]);

			PdfCosDictionaryContainer fontGroup = new PdfCosDictionaryContainer();
			fontGroup[PdfNames.Type] = PdfNames.Font;
			fontGroup[PdfNames.Subtype] = PdfNames.CIDFontType2;
			fontGroup[PdfNames.BaseFont] = new PdfCosName(CjkFontData.FontNames[fontFace]);
			fontGroup[PdfNames.CIDSystemInfo] = cidSystemInfoDict;
			fontGroup[PdfNames.FontDescriptor] = fontDescriptorDict;
			fontGroup[PdfNames.W] = new PdfCosRawString(CjkFontData.Widths[fontIndex]);
			fontGroup[PdfNames.DW] = new PdfCosNumber(1000);

			PdfCosDictionaryContainer fontDict = new PdfCosDictionaryContainer
			{
				[PdfNames.Type] = PdfNames.Font,
				[PdfNames.Subtype] = PdfNames.Type0,
				[PdfNames.Encoding] = new PdfCosName(CjkFontData.CMapNames[fontIndex]),
				[PdfNames.BaseFont] = new PdfCosName(CjkFontData.FontNames[fontFace])
			};
			PdfCosArray descendantFonts = new PdfCosArray();
			descendantFonts.Add(fontGroup);
			fontDict[PdfNames.DescendantFonts] = descendantFonts;
			return fontDict;

		}

		private void LoadFontMetrics()
		{
			PdfCosDictionary fontDescriptorDict = ((FontDictionary[PdfNames.DescendantFonts] as PdfCosArray)[0] as PdfCosDictionary)[PdfNames.FontDescriptor] as PdfCosDictionary;
			string fontName = PdfSyntax.UnescapeName(fontDescriptorDict.CleanPath("/FontName", "/").Substring(1));
			PdfCosArray fontBBox = fontDescriptorDict[PdfNames.FontBBox] as PdfCosArray;
			if (fontBBox == null)
			{
				PdfCosRawString fontBBoxString = fontDescriptorDict[PdfNames.FontBBox] as PdfCosRawString;
				if (fontBBoxString != null)
				{
					string[] values = fontBBoxString.Value.Split(new char[] { ' ', '[', ']' }, StringSplitOptions.RemoveEmptyEntries);
					if (values.Length == 4)
					{
						fontBBox = new PdfCosArray();
						double number = 0;
						for (int i = 0; i < values.Length; i++)
						{
							bool parsed = Double.TryParse(values[i], NumberStyles.Float, CultureInfo.InvariantCulture, out number);
							fontBBox.Add(new PdfCosNumber(number));
						}
					}
				}
			}

			if (fontBBox == null)
			{
				fontBBox = new PdfCosArray(new double[] { 0, 0, 1000, 1000 });
			}

			double ascent = fontDescriptorDict.AttachTemplate("/Ascent", 0);//metrics info
			double descent = fontDescriptorDict.AttachTemplate("/Descent", 0);
			double leading = fontDescriptorDict.AttachTemplate("/Leading", 0);
			double capHeight = fontDescriptorDict.AttachTemplate("/CapHeight", 0);
			double xHeight = fontDescriptorDict.AttachTemplate("/XHeight", 0);
			double stemV = fontDescriptorDict.AttachTemplate("/StemV", 0);
			double stemH = fontDescriptorDict.AttachTemplate("/StemH", 0);
			double avgWidth = fontDescriptorDict.AttachTemplate("/AvgWidth", 0);
			double maxWidth = fontDescriptorDict.AttachTemplate("/MaxWidth", 0);

			fontMetrics = new PdfFontMetrics(fontName, ascent, descent, leading, capHeight, xHeight, stemV, stemH, avgWidth, maxWidth, fontBBox.CheckImage());

		}

        /// <summary>
        /// Gets the font cap height in points.
        /// </summary>
        internal override double ScaledAscent
        {
            get
            {
                // Read from the font descriptor, which a font loaded from a file also has.
                return this.Size * fontMetrics.CapHeight / 1000;
            }
        }

        /// <summary>
        /// Gets the actual font size for text rendering operator Tf.
        /// </summary>
        internal override double LineHeight
        {
            get { return this.Size; }
        }

        /// <summary>
        /// Gets value indicating whether is this font embedded font (true) or built-in font (false).
        /// </summary>
        internal override bool IsSimpleFont
        {
            get { return false; }
        }

		/// <summary>
		/// Returns an index of character that has internalWidth less or equal to specified text space units.
		/// </summary>
		/// <param name="text">The text with no line separators.</param>
		/// <param name="width">The width in text space units.</param>
		/// <param name="slo">The string layout options.</param>
		/// <returns>The text length in characters that has internalWidth less or equal to specified text space units.</returns>
		protected internal override int GetFittedTextLength(string text, double width, PdfStringLayoutOptions slo)
		{
			int length = text.Length;
			int i = 0;
			int textpos = 0;
			int wschpos = 0;
			int eolpos = -1;
			double charwidth;
			double w = 0;
			int textlength;
			char[] eofchar = { ' ', '\r', '\n' };

			while (i < length)
			{
				textpos = i;
				if (text[i] == ' ')
				{
					wschpos = i;
				}

				if (text[i] == '\r' || text[i] == '\n')
				{
					eolpos = i;
					break;
				}

				charwidth = this.GetGlyphWidth(text[i]) * this.Size / 1000;
				if (w + charwidth > width)
				{
					break;
				}
				w += charwidth;

				++i;
			}

			if (eolpos == i)
			{
				textlength = eolpos + 1;
			}
			else if (textpos == i || i == length)
			{
				textlength = i;
			}
			else if (textpos == 0)
			{
				if (wschpos == 0)
				{
					int ti = text.IndexOfAny(eofchar, wschpos);
					if (ti == -1)
					{
						textlength = text.Length;
					}
					else
					{
						textlength = ti + 1;
					}
				}
				else
				{
					textlength = wschpos + 1;
				}
			}
			else
			{
				textlength = textpos + 1;
			}

			return textlength;
		}

		internal override byte[] EncodePdfString(string text)
		{
			StringBuilder sb = new StringBuilder("<");
			for (int i = 0; i < text.Length; ++i)
			{
				int unicode = (int)text[i];
				sb.AppendFormat(CultureInfo.InvariantCulture, "{0:X02}{1:X02}", (unicode >> 8) & 0xFF, unicode & 0xFF);
			}
			sb.Append(">");

			return WinAnsiEncoding.Instance.GetBytes(sb.ToString());
		}

		internal override byte[] EncodeJustifiedPdfString(string text, double width)
		{
			int wcount = 0;
			for (int i = 0; i < text.Length; ++i)
			{
				if (text[i] == ' ')
				{
					++wcount;
				}
			}

			string swin = "";
			if (wcount > 0)
			{
				double swidth = (1000 * (width - GetTextWidth(text))) / wcount / this.Size;
				swin = String.Format(CultureInfo.InvariantCulture, ">-{0:0.######}<", swidth);
			}

			StringBuilder sb = new StringBuilder("<");
			for (int i = 0; i < text.Length; ++i)
			{
				if (text[i] == ' ')
				{
					sb.Append(swin);
				}
				int unicode = (int)text[i];
				sb.AppendFormat(CultureInfo.InvariantCulture, "{0:X02}{1:X02}", (unicode >> 8) & 0xFF, unicode & 0xFF);
			}
			sb.Append(">");

			return WinAnsiEncoding.Instance.GetBytes(sb.ToString());
		}
    }
}
