/*
 * Represents one of the fixed standard faces as a font, keeping the face enum, the font dictionary
 * written for it and the metrics derived from it in step. Faces with enum values below 100 get a
 * Type1 dictionary, a WinAnsi encoding object and measurements read from the StandardFontMetrics
 * tables. Faces at 100 or above hand dictionary, metrics, widths and string encoding to an
 * embedded PdfType0Font with Identity-H encoding. Changing the face, directly or through the Bold
 * and Italic setters, rebuilds the dictionary, which in turn resets the embedded font, the
 * encoding and the metrics. Glyph width, ascent, line height and string encoding each branch on
 * whether an embedded font is present.
 */
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Its dictionary is regenerated whenever the face changes, except when the font is built from
    /// an existing dictionary.
    /// </summary>
    public class PdfStandardFont : PdfFont
    {
        /// <summary>
        /// Set by CreateFontDictionary for faces at index 100 or above and cleared for lower ones;
        /// when non-null, widths, metrics and encoding come from it.
        /// </summary>
        private PdfType0Font embeddedFont;
        private PdfStandardFontFace fontFace;

        /// <summary>
        /// Wraps a dictionary read from a document: the /BaseFont name picks the face, and the
        /// dictionary is kept as given rather than regenerated. A name matching none of these
        /// leaves fontFace at the enum's default value. embeddedFont stays null, so UpdateMetrics
        /// reads the standard tables.
        /// </summary>
        internal PdfStandardFont(PdfCosDictionary fontDictionary)
        {
            FontDictionary = fontDictionary;
            // CleanPath is called with the /BaseFont key and null.
            string baseFont = fontDictionary.CleanPath("/BaseFont", null);
            if (baseFont == "/Helvetica")
            {
                fontFace = PdfStandardFontFace.Helvetica;
            }
            else if (baseFont == "/Helvetica-Bold")
            {
                fontFace = PdfStandardFontFace.HelveticaBold;
            }
            else if (baseFont == "/Helvetica-Oblique")
            {
                fontFace = PdfStandardFontFace.HelveticaItalic;
            }
            else if (baseFont == "/Helvetica-BoldOblique")
            {
                fontFace = PdfStandardFontFace.HelveticaBoldItalic;
            }
            else if (baseFont == "/Times-Roman")
            {
                fontFace = PdfStandardFontFace.TimesRoman;
            }
            else if (baseFont == "/Times-Bold")
            {
                fontFace = PdfStandardFontFace.TimesRomanBold;
            }
            else if (baseFont == "/Times-Italic")
            {
                fontFace = PdfStandardFontFace.TimesRomanItalic;
            }
            else if (baseFont == "/Times-BoldItalic")
            {
                fontFace = PdfStandardFontFace.TimesRomanBoldItalic;
            }
            else if (baseFont == "/Courier")
            {
                fontFace = PdfStandardFontFace.Courier;
            }
            else if (baseFont == "/Courier-Bold")
            {
                fontFace = PdfStandardFontFace.CourierBold;
            }
            else if (baseFont == "/Courier-Oblique")
            {
                fontFace = PdfStandardFontFace.CourierItalic;
            }
            else if (baseFont == "/Courier-BoldOblique")
            {
                fontFace = PdfStandardFontFace.CourierBoldItalic;
            }
            else if (baseFont == "/Symbol")
            {
                fontFace = PdfStandardFontFace.Symbol;
            }
            else if (baseFont == "/ZapfDingbats")
            {
                fontFace = PdfStandardFontFace.ZapfDingbats;
            }
            UpdateMetrics();
        }

        /// <summary>
        /// Helvetica at size 10.
        /// </summary>
        public PdfStandardFont() : this(PdfStandardFontFace.Helvetica, 10d)
        {
        }

        public PdfStandardFont(PdfStandardFontFace fontFace, double size)
        {
            // Size is set before the dictionary is built because faces at 100 or above construct
            // their embedded font from it.
            Size = size;
            this.fontFace = fontFace;
            Underline = false;
            Strikethrough = false;
            FontDictionary = CreateFontDictionary();
        }

        /// <summary>
        /// Copies size, face and styling from another font but builds a fresh dictionary instead of
        /// sharing the source's.
        /// </summary>
        public PdfStandardFont(PdfStandardFont font)
        {
            Size = font.Size;
            // The face is copied before Italic and Bold, so those setters find it already matching
            // and leave it unchanged, only storing the flags in the base class.
            fontFace = font.FontFace;
            Italic = font.Italic;
            Bold = font.Bold;
            Underline = font.Underline;
            Strikethrough = font.Strikethrough;
            FontDictionary = CreateFontDictionary();
        }

        public PdfStandardFontFace FontFace
        {
            get
            {
                return fontFace;
            }
            set
            {
                // Assigning the current face does nothing, while a new face rebuilds the
                // dictionary, which also refreshes the encoding and metrics.
                if (fontFace != value)
                {
                    fontFace = value;
                    FontDictionary = CreateFontDictionary();
                }
            }
        }

        public override bool Bold
        {
            get
            {
                // Bold is read from the face alone: the listed regular and italic faces plus
                // Symbol and ZapfDingbats report false, and any other face value reports true.
                bool isBold = true;
                switch (fontFace)
                {
                    case PdfStandardFontFace.Helvetica:
                    case PdfStandardFontFace.HelveticaItalic:
                    case PdfStandardFontFace.TimesRoman:
                    case PdfStandardFontFace.TimesRomanItalic:
                    case PdfStandardFontFace.Courier:
                    case PdfStandardFontFace.CourierItalic:
                    case PdfStandardFontFace.Symbol:
                    case PdfStandardFontFace.ZapfDingbats:
                        isBold = false;
                        break;
                }
                return isBold;
            }
            set
            {
                // The flag is stored in the base class even when the face has no bold partner.
                base.Bold = value;
                PdfStandardFontFace newFace = fontFace;
                // Each face moves to its partner with the same slant, e.g. HelveticaItalic with
                // value true becomes HelveticaBoldItalic. A face already at the requested weight
                // stays as it is, and so do Symbol, ZapfDingbats and any face not listed.
                switch (fontFace)
                {
                    case PdfStandardFontFace.Helvetica:
                        if (value)
                        {
                            newFace = PdfStandardFontFace.HelveticaBold;
                        }
                        break;
                    case PdfStandardFontFace.HelveticaBold:
                        if (!value)
                        {
                            newFace = PdfStandardFontFace.Helvetica;
                        }
                        break;
                    case PdfStandardFontFace.HelveticaItalic:
                        if (value)
                        {
                            newFace = PdfStandardFontFace.HelveticaBoldItalic;
                        }
                        break;
                    case PdfStandardFontFace.HelveticaBoldItalic:
                        if (!value)
                        {
                            newFace = PdfStandardFontFace.HelveticaItalic;
                        }
                        break;
                    case PdfStandardFontFace.Courier:
                        if (value)
                        {
                            newFace = PdfStandardFontFace.CourierBold;
                        }
                        break;
                    case PdfStandardFontFace.CourierBold:
                        if (!value)
                        {
                            newFace = PdfStandardFontFace.Courier;
                        }
                        break;
                    case PdfStandardFontFace.CourierItalic:
                        if (value)
                        {
                            newFace = PdfStandardFontFace.CourierBoldItalic;
                        }
                        break;
                    case PdfStandardFontFace.CourierBoldItalic:
                        if (!value)
                        {
                            newFace = PdfStandardFontFace.CourierItalic;
                        }
                        break;
                    case PdfStandardFontFace.TimesRoman:
                        if (value)
                        {
                            newFace = PdfStandardFontFace.TimesRomanBold;
                        }
                        break;
                    case PdfStandardFontFace.TimesRomanBold:
                        if (!value)
                        {
                            newFace = PdfStandardFontFace.TimesRoman;
                        }
                        break;
                    case PdfStandardFontFace.TimesRomanItalic:
                        if (value)
                        {
                            newFace = PdfStandardFontFace.TimesRomanBoldItalic;
                        }
                        break;
                    case PdfStandardFontFace.TimesRomanBoldItalic:
                        if (!value)
                        {
                            newFace = PdfStandardFontFace.TimesRomanItalic;
                        }
                        break;
                    case PdfStandardFontFace.Symbol:
                    case PdfStandardFontFace.ZapfDingbats:
                        newFace = fontFace;
                        break;
                }
                if (newFace != fontFace)
                {
                    // Goes through the FontFace setter so the dictionary and metrics are rebuilt.
                    FontFace = newFace;
                }
            }
        }

        public override bool Italic
        {
            get
            {
                // Same rule as Bold: the listed upright faces plus Symbol and ZapfDingbats report
                // false, and any other face reports true.
                bool isItalic = true;
                switch (fontFace)
                {
                    case PdfStandardFontFace.Helvetica:
                    case PdfStandardFontFace.HelveticaBold:
                    case PdfStandardFontFace.TimesRoman:
                    case PdfStandardFontFace.TimesRomanBold:
                    case PdfStandardFontFace.Courier:
                    case PdfStandardFontFace.CourierBold:
                    case PdfStandardFontFace.Symbol:
                    case PdfStandardFontFace.ZapfDingbats:
                        isItalic = false;
                        break;
                }
                return isItalic;
            }
            set
            {
                base.Italic = value;
                PdfStandardFontFace newFace = fontFace;
                // Mirrors the Bold setter along the slant, e.g. TimesRomanBold with value true
                // becomes TimesRomanBoldItalic, and only a real change goes through FontFace.
                switch (fontFace)
                {
                    case PdfStandardFontFace.Helvetica:
                        if (value)
                        {
                            newFace = PdfStandardFontFace.HelveticaItalic;
                        }
                        break;
                    case PdfStandardFontFace.HelveticaBold:
                        if (value)
                        {
                            newFace = PdfStandardFontFace.HelveticaBoldItalic;
                        }
                        break;
                    case PdfStandardFontFace.HelveticaItalic:
                        if (!value)
                        {
                            newFace = PdfStandardFontFace.Helvetica;
                        }
                        break;
                    case PdfStandardFontFace.HelveticaBoldItalic:
                        if (!value)
                        {
                            newFace = PdfStandardFontFace.HelveticaBold;
                        }
                        break;
                    case PdfStandardFontFace.Courier:
                        if (value)
                        {
                            newFace = PdfStandardFontFace.CourierItalic;
                        }
                        break;
                    case PdfStandardFontFace.CourierBold:
                        if (value)
                        {
                            newFace = PdfStandardFontFace.CourierBoldItalic;
                        }
                        break;
                    case PdfStandardFontFace.CourierItalic:
                        if (!value)
                        {
                            newFace = PdfStandardFontFace.Courier;
                        }
                        break;
                    case PdfStandardFontFace.CourierBoldItalic:
                        if (!value)
                        {
                            newFace = PdfStandardFontFace.CourierBold;
                        }
                        break;
                    case PdfStandardFontFace.TimesRoman:
                        if (value)
                        {
                            newFace = PdfStandardFontFace.TimesRomanItalic;
                        }
                        break;
                    case PdfStandardFontFace.TimesRomanBold:
                        if (value)
                        {
                            newFace = PdfStandardFontFace.TimesRomanBoldItalic;
                        }
                        break;
                    case PdfStandardFontFace.TimesRomanItalic:
                        if (!value)
                        {
                            newFace = PdfStandardFontFace.TimesRoman;
                        }
                        break;
                    case PdfStandardFontFace.TimesRomanBoldItalic:
                        if (!value)
                        {
                            newFace = PdfStandardFontFace.TimesRomanBold;
                        }
                        break;
                    case PdfStandardFontFace.Symbol:
                    case PdfStandardFontFace.ZapfDingbats:
                        newFace = fontFace;
                        break;
                }
                if (newFace != fontFace)
                {
                    FontFace = newFace;
                }
            }
        }

        /// <summary>
        /// Without an embedded font, the character is encoded with WinAnsi, and its first byte
        /// indexes the width row chosen by the face's enum value; otherwise the embedded font
        /// answers.
        /// </summary>
        internal override double GetGlyphWidth(char c)
        {
            if (embeddedFont == null)
            {
                byte[] bytes = WinAnsiEncoding.Instance.GetBytes(c.ToString());
                return StandardFontMetrics.Widths[(int)fontFace][bytes[0]];
            }
            return embeddedFont.GetCharWidth(c);
        }

        internal override double ScaledAscent
        {
            get
            {
                if (embeddedFont == null)
                {
                    // Scales the face's cap height by size over 1000, e.g. size 10 with a cap
                    // height of 718 gives 7.18.
                    return Size * StandardFontMetrics.CapHeight[(int)fontFace] / 1000d;
                }
                return embeddedFont.ScaledAscent;
            }
        }

        internal override double LineHeight
        {
            get
            {
                if (embeddedFont == null)
                {
                    // With a standard face, the line height is the font size itself.
                    return Size;
                }
                return embeddedFont.LineHeight;
            }
        }

        internal override bool IsSimpleFont
        {
            get
            {
                if (embeddedFont == null)
                {
                    // Faces without an embedded font always report as simple fonts.
                    return true;
                }
                return embeddedFont.IsSimpleFont;
            }
        }

        /// <summary>
        /// Builds the dictionary for the current face and, as side effects, sets embeddedFont and
        /// encoding and refreshes the metrics, so callers only need to assign its result.
        /// </summary>
        private PdfCosDictionaryContainer CreateFontDictionary()
        {
            PdfCosDictionaryContainer fontDictionary = null;
            int faceIndex = (int)fontFace;
            // Enum values below 100 index directly into the StandardFontMetrics tables.
            if (faceIndex < 100)
            {
                embeddedFont = null;
                fontDictionary = new PdfCosDictionaryContainer();
                fontDictionary[PdfNames.Type] = PdfNames.Font;
                fontDictionary[PdfNames.Subtype] = PdfNames.Type1;
                // Only indexes below 12 get an explicit /Encoding entry; indexes 12 to 99 are
                // written without one, although the encoding object is still WinAnsi.
                if (faceIndex < 12)
                {
                    fontDictionary[PdfNames.Encoding] = PdfNames.WinAnsiEncoding;
                }
                fontDictionary[PdfNames.BaseFont] = new PdfCosName(StandardFontMetrics.BaseFontNames[faceIndex]);
                encoding = new WinAnsiEncoding();
            }
            else
            {
                // The embedded font is built from the current Size, so Size must already be set.
                embeddedFont = new PdfType0Font(fontFace, Size);
                // The as-cast yields null if the embedded font's dictionary is of another type.
                fontDictionary = embeddedFont.FontDictionary as PdfCosDictionaryContainer;
                encoding = new IdentityHEncoding();
            }
            // Runs after embeddedFont is set so that the metrics come from the branch matching it.
            UpdateMetrics();
            return fontDictionary;
        }

        /// <summary>
        /// Standard faces get a new metrics object built from the tables, while embedded faces
        /// reuse the embedded font's Metrics.
        /// </summary>
        private void UpdateMetrics()
        {
            if (embeddedFont == null)
            {
                int faceIndex = (int)fontFace;
                // Drops the first character of the table name, so a name such as "/Courier" would
                // become "Courier".
                string name = StandardFontMetrics.BaseFontNames[faceIndex].Substring(1);
                double[] boundingBox = StandardFontMetrics.BoundingBox[faceIndex];
                double ascent = StandardFontMetrics.Ascent[faceIndex];
                double descent = StandardFontMetrics.Descent[faceIndex];
                // Leading, stem widths and maximum width are not read from the tables and are set
                // to 0.
                double leading = 0d;
                double capHeight = StandardFontMetrics.CapHeight[faceIndex];
                double xHeight = StandardFontMetrics.XHeight[faceIndex];
                double stemV = 0d;
                double stemH = 0d;
                double averageWidth = StandardFontMetrics.AverageWidth[faceIndex];
                double maxWidth = 0d;
                fontMetrics = new PdfFontMetrics(name, ascent, descent, leading, capHeight, xHeight, stemV, stemH, averageWidth, maxWidth, boundingBox);
                return;
            }
            fontMetrics = embeddedFont.Metrics;
        }

        /// <summary>
        /// Standard faces write the escaped text as a parenthesized literal string in WinAnsi
        /// bytes; embedded faces encode through the embedded font.
        /// </summary>
        internal override byte[] EncodePdfString(string text)
        {
            if (embeddedFont == null)
            {
                text = "(" + EscapeString(text) + ")";
                return WinAnsiEncoding.Instance.GetBytes(text);
            }
            return embeddedFont.EncodePdfString(text);
        }
    }
}
