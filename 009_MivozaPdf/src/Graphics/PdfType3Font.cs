/*
 * Builds a Type 3 font whose dictionary covers codes 0 to 255, with zero widths, an empty bounding
 * box, an identity font matrix and an empty /CharProcs dictionary. Its encoding names each code by
 * two lowercase hex digits. Glyphs added through Glyphs are stored in /CharProcs under the same
 * hex names, which links each code to its drawing. The properties read and write the font
 * dictionary directly, and glyph widths are scaled through the font matrix.
 */
using System;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.NetStandard;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Represents Type3 font.
    /// </summary>
    public class PdfType3Font : PdfFont
    {
        /// <summary>
        /// Creates instance of the PdfType3Font class.
        /// </summary>
        public PdfType3Font()
            : this("Unknown")
        {

        }

        /// <summary>
        /// Creates instance of the PdfType3Font class.
        /// </summary>        
        /// <param name="name">Name of the font.</param> 
        public PdfType3Font(string name)
            : base()
        {
            // Whitespace-only names fall back to Unknown. The name is stored with a leading slash
            // as a PDF name.
            if (String.IsNullOrEmpty(name.Trim()))
                name = "Unknown";

            FontDictionary = new PdfCosDictionaryContainer();

            FontDictionary[PdfNames.Name] = new PdfCosName("/" + name);
            FontDictionary[PdfNames.Type] = PdfNames.Font;
            FontDictionary[PdfNames.Subtype] = PdfNames.Type3;

            FontDictionary[PdfNames.FirstChar] = new PdfCosNumber(0);
            FontDictionary[PdfNames.LastChar] = new PdfCosNumber(255);
            // 256 zero widths, one for each code from FirstChar 0 to LastChar 255.
            FontDictionary[PdfNames.Widths] = new PdfCosArray(new double[256]);

            FontBBox = new PdfStandardRectangle(0, 0, 0, 0);
            FontMatrix = new PdfMatrix(1, 0, 0, 1, 0, 0);

            FontDictionary[PdfNames.Encoding] = CreateType3Encoding();
            // /CharProcs must exist before the glyph collection is built, because the collection's
            // constructor reads this dictionary and later adds glyph streams to it.
            FontDictionary[PdfNames.CharProcs] = new PdfCosDictionaryContainer();

            m_Glyphs = new PdfType3GlyphCollection(this);

        }

        private PdfType3GlyphCollection m_Glyphs;
        /// <summary>
        /// Gets the PdfType3GlyphCollection
        /// </summary>
        public PdfType3GlyphCollection Glyphs
        {
            get { return m_Glyphs; }
        }

        /// <summary>
        /// Gets or sets the code of the first glyph.
        /// </summary>
        public byte FirstChar
        {
            // The value is cast to byte, so codes stay within 0–255.
            get { return (byte)FontDictionary.EditMenu(PdfNames.FirstChar, 0); }
            set { FontDictionary[PdfNames.FirstChar] = new PdfCosNumber(value); }
        }

        /// <summary>
        /// Gets or sets the code of the last glyph.
        /// </summary>
        public byte LastChar
        {
            get { return (byte)FontDictionary.EditMenu(PdfNames.LastChar, 255); }
            set { FontDictionary[PdfNames.LastChar] = new PdfCosNumber(value); }
        }

        /// <summary>
        /// Gets or sets font character widths.
        /// </summary>
        public double[] Widths
        {
            get
            {
                double[] widths = null;

                PdfCosArray widthsArray = FontDictionary[PdfNames.Widths] as PdfCosArray;

                // Returns null when /Widths is not an array.
                if (widthsArray != null)
                    widths = widthsArray.CheckImage();

                return widths;
            }
            set
            {
                // Nothing ties the array length to FirstChar and LastChar. GetGlyphWidth treats a
                // code with no entry as width 0.
                if (value == null)
                    throw new ArgumentNullException("Widths");

                FontDictionary[PdfNames.Widths] = new PdfCosArray(value);
            }
        }

        /// <summary>
        /// Gets or sets the PdfStandardRectangle object represents font bounding box.
        /// </summary>
        public PdfStandardRectangle FontBBox
        {
            get
            {
                PdfStandardRectangle fontBBox = null;

                PdfCosArray bboxArray = FontDictionary[PdfNames.FontBBox] as PdfCosArray;
                if (bboxArray != null)
                {
                    // A missing array, or one with fewer than four numbers, yields null rather
                    // than a partial rectangle.
                    if (bboxArray.Length >= 4)
                        fontBBox = new PdfStandardRectangle(bboxArray);
                }

                return fontBBox;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("FontBBox");

                FontDictionary[PdfNames.FontBBox] = value.InsertPath;
            }
        }

        /// <summary>
        /// Gets or sets the PdfMatrix object represents font matrix.
        /// </summary>
        public PdfMatrix FontMatrix
        {
            get
            {
                PdfMatrix fontMatrix = null;

                PdfCosArray matrixArray = FontDictionary[PdfNames.FontMatrix] as PdfCosArray;

                if (matrixArray != null)
                {
                    // Six numbers are needed, otherwise the result is null.
                    if (matrixArray.Length >= 6)
                        fontMatrix = new PdfMatrix(matrixArray.CheckImage());
                }

                return fontMatrix;

            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("FontMatrix");

                // Stored in the PDF order a b c d e f, that is M11 M12 M21 M22 TX TY.
                FontDictionary[PdfNames.FontMatrix] = new PdfCosArray(new double[] { value.M11, value.M12, value.M21, value.M22, value.TX, value.TY });
            }

        }

        internal override bool IsSimpleFont
        {
            get { return true; }
        }

        internal override double ScaledAscent
        {
            // Both ascent and line height equal the font size and do not depend on the glyph
            // bounding box.
            get { return this.Size; }
        }

        internal override double LineHeight
        {
            get { return this.Size; }
        }

        internal override Byte[] EncodePdfString(String text)
        {
            // The text is escaped and wrapped in parentheses to form a PDF literal string, then
            // encoded to bytes with WinAnsi.
            text = "(" + EscapeString(text) + ")";
            return Mivoza.Pdf.NetStandard.WinAnsiEncoding.Instance.GetBytes(text);
        }

        internal override double GetGlyphWidth(char symbol)
        {
            double width = 0.0;

            // The code is the character's low byte, so U+0141 (321) maps to 65. The index is
            // relative to FirstChar: with FirstChar 32, 'A' (65) reads Widths[33]. Codes below
            // FirstChar, above LastChar or past the array's end give 0.
            int index = (byte)symbol - this.FirstChar;

            if (index >= 0)
            {
                if ((byte)symbol <= LastChar)
                {
                    double[] widths = this.Widths;
                    if (index < widths.Length)
                        width = widths[index];
                }
            }

            // The width is multiplied by the X of the point that ReplaceServer returns from
            // FontMatrix, then by 1000. For example, width 500 with X 0.001 gives 500.
            PdfPoint startPoint = this.FontMatrix.ReplaceServer();

            return width * startPoint.X * 1000;
        }

        private PdfCosDictionaryContainer CreateType3Encoding()
        {
            PdfCosDictionaryContainer encodingDictionary = new PdfCosDictionaryContainer();
            encodingDictionary[PdfNames.Type] = PdfNames.Encoding;
            
            PdfCosArray codePointsArray = new PdfCosArray();
            // The Differences array starts at code 0 and lists 256 names, so code 171 gets /ab.
            // The glyph collection uses the same x02 format for its /CharProcs keys.
            codePointsArray.Add(new PdfCosNumber(0));

            for (int index = 0; index < 256; index++)
            {
                string code = index.ToString("x02");
                codePointsArray.Add(new PdfCosName("/" + code));
            }

            encodingDictionary[PdfNames.Differences] = codePointsArray;

            return encodingDictionary;
        }
    }
}
