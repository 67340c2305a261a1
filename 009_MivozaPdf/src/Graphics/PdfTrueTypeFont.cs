/*
 * Wraps a TrueType font for PDF output and reading. An instance is built either from an existing
 * font dictionary, or from a font program stream that TrueTypeFontData loads and turns into a new
 * dictionary. Every constructor path that has a dictionary ends in UncheckCommand, which rebuilds
 * the m_fontWidths table and fontMetrics from it. Simple fonts (Subtype /TrueType) encode text as
 * single-byte strings through the font encoding. Composite fonts encode two-byte glyph ids as hex
 * strings, and marking characters used adds any missing glyph widths to the descendant font's W
 * array. Width lookups use the font program when one is loaded, else the m_fontWidths ranges with
 * 1000 as the fallback.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core.Encodings;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics {
	/// <summary>
	/// Represents the TrueType font.
	/// </summary>
	public class PdfTrueTypeFont : PdfFont {
		/// <summary>
		/// Null when the instance was built from a dictionary without an embedded FontFile2, or
		/// with embedded false; most methods branch on this.
		/// </summary>
		private TrueTypeFontData m_ttfImplementation;
		private ushort[] m_fontWidths;
		/// <summary>
		/// When true, MarkUsedCharacters also passes the raw text to MarkUsed, besides the glyph
		/// ids.
		/// </summary>
		protected bool enableTextCopy;
		/// <summary>
		/// Set true only in InitializeFont; the EmbedFontProgram setter acts only while it is true,
		/// so once cleared it cannot be set again.
		/// </summary>
		private bool embeddedFlag;
		private string m_fontName;
		/// <summary>
		/// Reads the font program only when the descriptor has FontFile2 and embedded is true;
		/// otherwise the name comes from /BaseFont, and with no descriptor at all m_fontName stays
		/// null.
		/// </summary>
		internal PdfTrueTypeFont(PdfCosDictionary fontDictionary, bool embedded) {
			FontDictionary = fontDictionary;
			PdfCosDictionary m_fontDescriptor = FontDictionary [PdfNames.FontDescriptor] as PdfCosDictionary;
			if (m_fontDescriptor != null) {
				PdfCosStream fontFile2 = m_fontDescriptor [PdfNames.FontFile2] as PdfCosStream;
				if (fontFile2 != null && embedded) {
					m_ttfImplementation = new TrueTypeFontFileReader (fontFile2.DecodedStream);
					m_fontName = m_ttfImplementation.FontName;
				}
				else {
					// Example: "/ABCDEF+Arial" loses its first character to give "ABCDEF+Arial",
					// and the cut after '+' leaves "Arial".
					m_fontName = fontDictionary.CleanPath ("/BaseFont", "/").Substring (1);
					// clear from fonts subset namespace
					int index = m_fontName.IndexOf ("+");
					if (index != -1) {
						m_fontName = m_fontName.Substring (index + 1);
					}
				}
			}
			// /Encoding may be a name or a dictionary carrying /BaseEncoding; when neither is
			// present an empty name is passed to CreateFromName.
			PdfCosName encodingName = fontDictionary [PdfNames.Encoding] as PdfCosName;
			if (encodingName == null) {
				PdfCosDictionary encoding = fontDictionary [PdfNames.Encoding] as PdfCosDictionary;
				if (encoding != null) {
					encodingName = encoding [PdfNames.BaseEncoding] as PdfCosName;
				}
			}
			string m_encodingValue = encodingName != null ? encodingName.Value : "";
			encoding = PdfEncoding.CreateFromName (m_encodingValue);
			enableTextCopy = true;
			// Runs last, because it reads the FontDictionary set above.
			UncheckCommand ();
		}
		internal PdfTrueTypeFont (Stream stream, double size, bool embedded) : this (stream, size, embedded, false) { }
		/// <summary>
		/// The random flag is passed on as the second argument of CreateFontDictionary.
		/// </summary>
		internal PdfTrueTypeFont (Stream stream, double size, bool embedded, bool random) {
			Size = size;
			m_ttfImplementation = new TrueTypeFontFileReader (stream);
			InitializeFont (embedded, random);
		}
		/// <summary>
		/// Shares the source's font data, dictionary, metrics and encoding; m_fontWidths,
		/// m_fontName and the flags keep their defaults, so without font data GetGlyphWidth returns
		/// 1000 here.
		/// </summary>
		internal PdfTrueTypeFont(PdfTrueTypeFont source) {
			Size = source.Size;
			m_ttfImplementation = source.m_ttfImplementation;
			FontDictionary = source.FontDictionary;
			fontMetrics = source.fontMetrics;
			encoding = source.FontEncoding;
		}
		/// <summary>
		/// FontIndex is set before InitializeFont calls Load; the unicode argument is passed as
		/// InitializeFont's random parameter.
		/// </summary>
		internal PdfTrueTypeFont (Stream stream, int subtype, double size, bool embedded, bool unicode) {
			Size = size;
			m_ttfImplementation = new TrueTypeFontFileReader (stream);
			((m_ttfImplementation as TrueTypeFontFileReader)).FontIndex = subtype;
			InitializeFont (embedded, unicode);
		}
		internal TrueTypeFontData FontData {
			get { return m_ttfImplementation; }
			set { m_ttfImplementation = value; }
		}
		internal bool EmbedFontProgram {
			get { return embeddedFlag; }
			// Turning embedding off also strips the subset prefix from /BaseFont and writes the
			// result to /BaseFont and /Name, e.g. "/ABCDEF+Arial" becomes "/Arial".
			set {
				if (embeddedFlag) {
					embeddedFlag = value;
					m_ttfImplementation.Subset = embeddedFlag;
					if (!embeddedFlag) {
						string baseFont = FontDictionary.CleanPath ("/BaseFont", "");
						int index = baseFont.IndexOf ("+");
						if (index >= 0) {
							// remove sub font name
							baseFont = "/" + baseFont.Substring (index + 1);
						}
						FontDictionary [PdfNames.BaseFont] = new PdfCosName (baseFont);
						FontDictionary [PdfNames.Name] = new PdfCosName (baseFont);
					}
				}
			}
		}
		/// <summary>
		/// Uses the descriptor of the font or of its first descendant font; a negative /Ascent
		/// falls back to /CapHeight, then to 750. Example: Size 12 with Ascent 900 gives 12 * 900 /
		/// 1000 = 10.8.
		/// </summary>
		internal override double ScaledAscent {
			get {
				double ascent = 750d;
				PdfCosDictionary descriptor = null;
				if (IsSimpleFont) {
					descriptor = FontDictionary [PdfNames.FontDescriptor] as PdfCosDictionary;
				} else {
					descriptor = ((FontDictionary [PdfNames.DescendantFonts] as PdfCosArray) [0] as PdfCosDictionary)[PdfNames.FontDescriptor] as PdfCosDictionary;
				}
				ascent = descriptor.AttachTemplate ("/Ascent", -1);
				if (ascent < 0) {
					ascent = descriptor.AttachTemplate ("/CapHeight", -1);
					if (ascent < 0) {
						ascent = 750d;
					}
				}
				return Size * ascent / 1000d;
			}
		}
		/// <summary>
		/// Ascent plus the absolute Descent, in thousandths of the font size; only a sum above 1000
		/// enlarges the height. Example: 905 + 212 = 1117 at Size 12 gives 13.404, while 800 + 200
		/// = 1000 gives just 12.
		/// </summary>
		internal override double LineHeight {
			get {
				double fontHeight = Size;
				double lineHeight = fontMetrics.Ascent + Math.Abs (fontMetrics.Descent);
				if (lineHeight > 1000) {
					fontHeight = lineHeight / 1000 * Size;
				}
				return fontHeight;
			}
		}
		/// <summary>
		/// Any other subtype is handled as a composite font, whose data lives in the first
		/// DescendantFonts entry.
		/// </summary>
		internal override bool IsSimpleFont { get { return FontDictionary.CleanPath ("/Subtype", "") == "/TrueType"; } }
		/// <summary>
		/// Gets the font name.
		/// </summary>
		public string Name { get { return m_fontName; } }
		private void InitializeFont (bool embedded, bool random) {
			embeddedFlag = true;
			enableTextCopy = true;
			// WinAnsi is the default encoding for fonts built from a stream.
			encoding = WinAnsiEncoding.Instance;
			// Load runs before FontName and CreateFontDictionary read from the font program.
			m_ttfImplementation.Load ();
			m_fontName = m_ttfImplementation.FontName;
			FontDictionary = m_ttfImplementation.CreateFontDictionary (embedded, random);
			UncheckCommand ();
		}
		/// <summary>
		/// Widths are rebuilt first, then metrics; if no descriptor is found at either level,
		/// fontMetrics is left as it was.
		/// </summary>
		private void UncheckCommand () {
			LoadWidths ();
			PdfCosDictionary fontDescriptor = FontDictionary [PdfNames.FontDescriptor] as PdfCosDictionary;
			if (fontDescriptor == null) {
				PdfCosArray descendantFonts = FontDictionary [PdfNames.DescendantFonts] as PdfCosArray;
				if (descendantFonts != null) {
					PdfCosDictionary descendantFont = descendantFonts [0] as PdfCosDictionary;
					if (descendantFont != null) {
						fontDescriptor = descendantFont [PdfNames.FontDescriptor] as PdfCosDictionary;
					}
				}
			}
			if (fontDescriptor != null) {
				// The first character of the value CleanPath returns is dropped before unescaping.
				string fontName = PdfSyntax.UnescapeName (fontDescriptor.CleanPath ("/FontName", "/").Substring (1));
				PdfCosArray fontBBox = fontDescriptor [PdfNames.FontBBox] as PdfCosArray;
				// A missing /FontBBox is taken as four zeros.
				if (fontBBox == null) {
					fontBBox = new PdfCosArray (new double [4]);
				}
				// Each descriptor entry that is absent defaults to 0.
				double ascent = fontDescriptor.AttachTemplate ("/Ascent", 0);
				double descent = fontDescriptor.AttachTemplate ("/Descent", 0);
				double leading = fontDescriptor.AttachTemplate ("/Leading", 0);
				double capHeight = fontDescriptor.AttachTemplate ("/CapHeight", 0);
				double xHeight = fontDescriptor.AttachTemplate ("/XHeight", 0);
				double stemv = fontDescriptor.AttachTemplate ("/StemV", 0);
				double stemh = fontDescriptor.AttachTemplate ("/StemH", 0);
				double avgWidth = fontDescriptor.AttachTemplate ("/AvgWidth", 0);
				double maxWidth = fontDescriptor.AttachTemplate ("/MaxWidth", 0);
				fontMetrics = new PdfFontMetrics (fontName, ascent, descent, leading, capHeight, xHeight, stemv, stemh, avgWidth, maxWidth, fontBBox.CheckImage ());
			}
		}
		/// <summary>
		/// Builds the triples from /Widths for simple fonts, else from the first descendant's /W,
		/// else from its /DW.
		/// </summary>
		private void LoadWidths () {
			// m_fontWidths is a flat list of triples (first code, last code, width).
			// GetGlyphWidth scans it in steps of 3, so the count must stay a multiple of three.
			List<ushort> unicodeWidths = new List<ushort> ();
			PdfCosArray arrayOfWidthArrays = null;
			PdfCosNumber defaultWidthNumber = null;
			PdfCosArray stackWidths = FontDictionary [PdfNames.Widths] as PdfCosArray;
			if (stackWidths == null) {
				PdfCosArray descendantFonts = FontDictionary [PdfNames.DescendantFonts] as PdfCosArray;
				if (descendantFonts != null) {
					PdfCosDictionary descendantFont = descendantFonts [0] as PdfCosDictionary;
					if (descendantFont != null) {
						arrayOfWidthArrays = descendantFont [PdfNames.W] as PdfCosArray;
						defaultWidthNumber = descendantFont [PdfNames.DW] as PdfCosNumber;
					}
				}
			}
			if (stackWidths != null) {
				// Each /Widths entry becomes a one-code range. Example: FirstChar 32 with Widths
				// [278 355] gives (32,32,278) and (33,33,355).
				int firstChar = FontDictionary.EditMenu ("/FirstChar", 0);
				for (int x = 0; x < stackWidths.Length; ++x) {
					double width = stackWidths.GetElementAsNumber (x);
					unicodeWidths.Add ((ushort)firstChar);
					unicodeWidths.Add ((ushort)firstChar);
					unicodeWidths.Add ((ushort)width);
					firstChar++;
				}
			} else if (arrayOfWidthArrays != null) {
				ushort first, second, width, groupLength;
				int length;
				PdfCosArray subArray = null;
				length = arrayOfWidthArrays.Length;
				// /W mixes two forms: "c [w1 w2 ...]" gives one range per code, and "cFirst cLast
				// w" gives one range. Example: [10 [500 600] 20 30 700] gives (10,10,500),
				// (11,11,600) and (20,30,700).
				for (int y = 0; y < length; ) {
					first = (ushort)arrayOfWidthArrays.GetElementAsNumber (y);
					subArray = arrayOfWidthArrays [y + 1] as PdfCosArray;
					if (subArray != null) {
						groupLength = (ushort)subArray.Length;
						for (second = 0; second < groupLength; ++second) {
							width = (ushort)subArray.GetElementAsNumber (second);
							unicodeWidths.Add ((ushort)(first + second));
							unicodeWidths.Add ((ushort)(first + second));
							unicodeWidths.Add ((ushort)width);
						}
						y += 2;
					}
					else {
						second = (ushort)arrayOfWidthArrays.GetElementAsNumber (y + 1);
						width = (ushort)arrayOfWidthArrays.GetElementAsNumber (y + 2);
						unicodeWidths.Add (first);
						unicodeWidths.Add (second);
						unicodeWidths.Add (width);
						y += 3;
					}
				}
			}
			else if(defaultWidthNumber != null) {
				unicodeWidths.Add (0);
				unicodeWidths.Add (ushort.MaxValue);
				unicodeWidths.Add ((ushort)defaultWidthNumber.Value);
			}
			// With no width source the array is empty, and GetGlyphWidth then returns 1000 for
			// every character.
			m_fontWidths = unicodeWidths.ToArray ();
		}
		/// <summary>
		/// When no font data is present, tries the embedded FontFile2 first, then an installed font
		/// found by FontName. With font data, returns a new instance whose dictionary is
		/// regenerated by CreateFontDictionary(true, true); otherwise it returns this.
		/// </summary>
		internal PdfTrueTypeFont LoadFontProgram () {
			PdfTrueTypeFont retVal = this;
			if (m_ttfImplementation == null) {
				PdfCosDictionary fontDescriptor = FontDictionary [PdfNames.FontDescriptor] as PdfCosDictionary;
				if (fontDescriptor != null) {
					PdfCosStream fontFile2 = fontDescriptor [PdfNames.FontFile2] as PdfCosStream;
					if (fontFile2 != null) {
						m_ttfImplementation = new TrueTypeFontFileReader (fontFile2.DecodedStream);
						m_ttfImplementation.Load ();
					} else {
						Stream ttfStream = TrueTypeFontData.FindInstalledFont (FontName, 0);
						if (ttfStream != null) {
							m_ttfImplementation = new TrueTypeFontFileReader (ttfStream);
							m_ttfImplementation.Load ();
						}
					}
				}
			}
			if (m_ttfImplementation != null) {
				// embedded false keeps this constructor from reading FontFile2 again; the
				// dictionary is replaced below and UncheckCommand reruns on it.
				retVal = new PdfTrueTypeFont (FontDictionary, false);
				retVal.FontData = m_ttfImplementation;
				retVal.FontDictionary = m_ttfImplementation.CreateFontDictionary (true, true);
				retVal.Size = Size;
				retVal.UncheckCommand ();
			}
			return retVal;
		}
		/// <summary>
		/// Encode the string to bytes.
		/// </summary>
		/// <param name="text">String to encode.</param>
		/// <returns>Encoded string.</returns>
		public override byte[] EncodeString (string text) {
			// Simple fonts give escaped single-byte text, and composite fonts with font data give
			// two big-endian bytes per char. Example: glyph 0x0123 gives 01 23, and an unmapped
			// char leaves two zero bytes.
			if (text == null) {
				throw new ArgumentNullException ("text");
			}
			byte[] encodedText = null;
			if (IsSimpleFont) {
				text = EscapeString (text);
				encodedText = encoding.GetBytes (text);
			}
			else if (m_ttfImplementation != null) {
				encodedText = new byte[text.Length * 2];
				for (int i = 0, j = text.Length; i < j; ++i) {
					int chid = m_ttfImplementation.GetGlyph (text [i]);
					if (chid >= 0) {
						encodedText [2 * i] = (byte)((chid >> 8) & 255);
						encodedText [2 * i + 1] = (byte)(chid & 255);
					}
				}
			}
			else {
				encodedText = encoding.GetBytes (text);
			}
			return encodedText;
		}
		/// <summary>
		/// Simple fonts give a parenthesized literal string. Composite fonts give a hex string in
		/// which unmapped chars are omitted, unlike EncodeString; the result is plain ASCII,
		/// encoded through WinAnsi.
		/// </summary>
		internal override byte[] EncodePdfString (string escapedString) {
			byte[] encodedText = null;
			if (IsSimpleFont) {
				escapedString = "(" + EscapeString (escapedString) + ")";
				encodedText = encoding.GetBytes (escapedString);
			}
			else {
				StringBuilder result = new StringBuilder ("<");
				if (m_ttfImplementation != null) {
					for (int i = 0, j = escapedString.Length; i < j; ++i) {
						int chid = m_ttfImplementation.GetGlyph (escapedString [i]);
						if (chid >= 0) {
							result.AppendFormat (CultureInfo.InvariantCulture, "{0:X02}{1:X02}", (chid >> 8) & 255, chid & 255);
						}
					}
				} else {
					encodedText = encoding.GetBytes (escapedString);
					for (int i = 0; i < encodedText.Length; i++) {
						result.AppendFormat (CultureInfo.InvariantCulture, "{0:X02}", encodedText [i]);
					}
				}
				result.Append (">");
				encodedText = WinAnsiEncoding.Instance.GetBytes (result.ToString ());
			}
			return encodedText;
		}
		/// <summary>
		/// Writes the glyph ids as four hex digits each inside &lt;&gt;; negative ids are skipped.
		/// </summary>
		internal byte[] DisconnectPackage (int[] glyphIndices) {
			StringBuilder result = new StringBuilder ("<");
			for (int i = 0; i < glyphIndices.Length; i++) {
				int glyph = glyphIndices [i];
				if (glyph >= 0) {
					result.AppendFormat (CultureInfo.InvariantCulture, "{0:X02}{1:X02}", (glyph >> 8) & 255, glyph & 255);
				}
			}
			result.Append (">");
			return WinAnsiEncoding.Instance.GetBytes (result.ToString ());
		}
		internal override byte[] EncodeJustifiedPdfString (string line, double wordSpacing) {
			byte[] encodedText = null;
			if (IsSimpleFont) {
				encodedText = base.EncodeJustifiedPdfString (line, wordSpacing);
			}
			else {
				int spaceCount = 0;
				for (int i = 0, j = line.Length; i < j; ++i) {
					if (line [i] == ' ') {
						spaceCount++;
					}
				}
				string space = "";
				if(spaceCount > 0){
					// Spreads the gap between wordSpacing and the line width evenly over the
					// spaces, in thousandths of the font size. Example: wordSpacing 200, width
					// 170, 3 spaces and Size 10 give 1000 * 30 / 3 / 10 = 1000, so ">-1000<" is
					// inserted.
					double adjust = 1000 * (wordSpacing - GetTextWidth (line)) / spaceCount / Size;
					space = string.Format (CultureInfo.InvariantCulture, ">-{0:0.######}<", adjust);
				}
				StringBuilder result = new StringBuilder ("<");
				for (int i = 0, j = line.Length; i < j; ++i) {
					if (line [i] == ' ') {
						// The adjustment closes the hex string, adds the negative number and
						// reopens it just before each space glyph.
						result.Append (space);
					}
					if (m_ttfImplementation == null) {
						// Without font data, each char is encoded on its own through the font
						// encoding.
						foreach (byte b in encoding.GetBytes (line [i].ToString ())) {
							result.AppendFormat (CultureInfo.InvariantCulture, "{0:X02}", b);
						}
						continue;
					}
					int chid = m_ttfImplementation.GetGlyph (line [i]);
					// Unmapped chars become glyph 0 here, where the other encoders skip them or
					// leave zeros.
					if (chid == -1) {
						chid = 0;
					}
					result.AppendFormat (CultureInfo.InvariantCulture, "{0:X02}{1:X02}", chid >> 8 & 255, chid & 255);
				}
				result.Append (">");				
				encodedText = WinAnsiEncoding.Instance.GetBytes (result.ToString ());
			}
			return encodedText;
		}
		/// <summary>
		/// Marks the glyphs used, then for composite fonts makes sure each glyph has an entry in
		/// the descendant's W array, appending "glyph [width]" when it has none. The W array is
		/// changed in place, so the font dictionary changes with it.
		/// </summary>
		internal void FindConnection (int[] glyphIndices) {
			m_ttfImplementation.MarkUsed (glyphIndices);
			if (!IsSimpleFont) {
				PdfCosArray fw = ((FontDictionary [PdfNames.DescendantFonts] as PdfCosArray) [0] as PdfCosDictionary) [PdfNames.W] as PdfCosArray;
				for (int x = 0; x < glyphIndices.Length; ++x) {
					bool found = false;
					int glyph = glyphIndices [x];
					if (glyph >= 0) {
						// The range form "first last w" advances 3 entries (2 plus the final 1),
						// and the array form "first [..]" advances 2. Example: in [5 [500 520] 10
						// 20 600], glyph 6 matches the array, 15 matches the range, and 30 is
						// appended as 30 [width].
						for (int y = 0; y < fw.Length; ) {
							double first = fw.GetElementAsNumber (y);
							PdfCosNumber second = fw.ReduceTemplate (y + 1) as PdfCosNumber;
							if (second != null) {
								double scnd = second.Value;
								if (first <= glyph && glyph <= scnd) {
									found = true;
									break;
								}
								else {
									y += 2;
								}
							}
							else {
								PdfCosArray widths = fw [y + 1] as PdfCosArray;
								if (widths != null) {
									if (first <= glyph) {
										if (glyph < first + widths.Length) {
											found = true;
											break;
										}
									}
									y++;
								}
							}
							y++;
						}
						if (!found) {
							double width = m_ttfImplementation.GetGlyphWidth (glyph);
							PdfCosArray numbers = new PdfCosArray (new double [] { width });
							fw.Add (new PdfCosNumber ((double)glyph));
							fw.Add (numbers);
						}
					}
				}
			}
		}
		/// <summary>
		/// Chars without a glyph are dropped before FindConnection; with no font data nothing is
		/// marked.
		/// </summary>
		internal override void MarkUsedCharacters (string line) {
			if (m_ttfImplementation != null) {
				List<int> glyphs = new List<int> ();
				for (int x = 0, y = line.Length; x < y; ++x) {
					int glyphIndex = m_ttfImplementation.GetGlyph (line [x]);
					if (glyphIndex >= 0) {
						glyphs.Add (glyphIndex);					
					}
				}
				FindConnection (glyphs.ToArray ());
				if (enableTextCopy) {
					m_ttfImplementation.MarkUsed (line);
				}
			}
		}
		/// <summary>
		/// Returns 0 when no font program is loaded; GetGlyphsWidth sums these values over the ids.
		/// </summary>
		internal ushort FindPciture (int glyph) {
			ushort width = 0;
			if (m_ttfImplementation != null) {
				width = m_ttfImplementation.GetGlyphWidthAsUInt16 (glyph);
			}
			return width;
		}
		internal int GetGlyphsWidth (int[] glyphIndices) {
			int width = 0;
			for (int i = 0; i < glyphIndices.Length; i++) {
				width += FindPciture (glyphIndices [i]);
			}
			return width;
		}
		/// <summary>
		/// Gets the width of the specified glyph.
		/// </summary>
		/// <param name="glyph">Glyph.</param>
		public int GetGlyphEmWidth (int glyph) {
			int width = 0;
			if (m_ttfImplementation != null) {
				width = m_ttfImplementation.GetGlyphWidthAsUInt16 (glyph);
			}
			return width;
		}
		/// <summary>
		/// Updates the chars subset.
		/// </summary>
		/// <param name="chars">The chars array that constitutes a subset.</param>
		public void UpdateCharsSubset (char[] chars) {
			// Goes through MarkUsedCharacters, so it has no effect without font data.
			string text = new string (chars);
			MarkUsedCharacters (text);
		}
		/// <summary>
		/// Updates the glyphs subset.
		/// </summary>
		/// <param name="glyphs">The glyphs array that constitutes a subset.</param>
		public void UpdateGlyphsSubset (int[] glyphs) {
			FindConnection (glyphs);
		}
		/// <summary>
		/// Without font data, the first triple whose range holds c gives the width. A width of 0,
		/// or no match, becomes 1000; e.g. with only (32,32,278), 'A' (65) gives 1000.
		/// </summary>
		internal override double GetGlyphWidth (char c) {
			double width = 0;
			if (m_ttfImplementation != null) {
				int glyph = m_ttfImplementation.GetGlyph (c);
				width = m_ttfImplementation.GetGlyphWidth (glyph);
			}
			else {
				if (m_fontWidths != null) {
					for (int i = 0; i < m_fontWidths.Length; i += 3) {
						if (c >= m_fontWidths [i] && c <= m_fontWidths [i + 1]) {
							width = m_fontWidths [i + 2];
							break;
						}
					}
				}
				if (width == 0) {
					width = 1000;
				}
			}
			return width;
		}

	}
}
