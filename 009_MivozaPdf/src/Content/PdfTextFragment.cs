/*
 * Holds a run of extracted text drawn in one font, built from a list of glyphs. Setting Glyphs
 * rebuilds Text from the glyph texts, and CalculateCornerPoints derives the fragment's four
 * corners from its first and last glyph, so internal code sets Glyphs before computing corners, as
 * Substring does. Substring copies the font name, size, pen, brush and font dictionary into a new
 * fragment over a slice of the glyphs. The font dictionary is also what GetEmbeddedFontData walks
 * to reach an embedded font program.
 */
using System.Collections.Generic;
using System.Text;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.Content
{
    public sealed class PdfTextFragment
    {
        private string _text;
        private string _postscriptFontName;
        private double _fontSize;
        private double _transformedFontSize;
        /// <summary>
        /// CalculateCornerPoints writes into this same array, so a caller still holding the array
        /// returned by FragmentCorners sees later recalculations.
        /// </summary>
        private PdfPoint[] _cornerPoints;
        private PdfTextGlyphCollection _glyphs;
        private PdfPen _pen;
        private PdfBrush _brush;
        private PdfCosDictionary _font;

        internal PdfTextFragment()
        {
            _cornerPoints = new[]
            {
                new PdfPoint(), new PdfPoint(),
                new PdfPoint(), new PdfPoint()
            };
        }

        public string Text
        {
            get
            {
                return _text;
            }
            internal set
            {
                _text = value;
            }
        }

        public string PostScriptFontName
        {
            get
            {
                return _postscriptFontName;
            }
            internal set
            {
                _postscriptFontName = value;
            }
        }

        /// <summary>
        /// Turns the PostScript name into a family name plus style markers. Oblique is first
        /// renamed to Italic, style suffixes are cut from the end and recorded, a trailing MT or PS
        /// and the first inner MT- are removed, and /Bold, /SemiBold and /Italic are appended in
        /// that order. Example: Sample-BoldOblique becomes Sample-BoldItalic, loses its
        /// 11-character suffix, and returns Sample/Bold/Italic. A null PostScript name throws at
        /// the first IndexOf.
        /// </summary>
        public string FriendlyFontName
        {
            get
            {
                string friendlyFontName = _postscriptFontName;

                bool containsBold = false;
                bool containsItalic = false;
                bool containsSemiBold = false;

                if (friendlyFontName.IndexOf("-BoldOblique") != -1)
                {
                    friendlyFontName = friendlyFontName.Replace("-BoldOblique", "-BoldItalic");
                }

                if (friendlyFontName.IndexOf("-Oblique") != -1)
                {
                    friendlyFontName = friendlyFontName.Replace("-Oblique", "-Italic");
                }

                // The combined suffix is tested before -Bold and -Italic so that it is stripped
                // whole; the later tests still run on whatever remains.
                if (friendlyFontName.EndsWith("-BoldItalic"))
                {
                    containsBold = true;
                    containsItalic = true;
                    friendlyFontName = friendlyFontName.Remove(friendlyFontName.Length - 11, 11);
                }

                if (friendlyFontName.EndsWith("-Bold"))
                {
                    containsBold = true;
                    friendlyFontName = friendlyFontName.Remove(friendlyFontName.Length - 5, 5);
                }

                if (friendlyFontName.EndsWith("-SemiBold"))
                {
                    containsSemiBold = true;
                    friendlyFontName = friendlyFontName.Remove(friendlyFontName.Length - 9, 9);
                }

                if (friendlyFontName.EndsWith("-Italic"))
                {
                    containsItalic = true;
                    friendlyFontName = friendlyFontName.Remove(friendlyFontName.Length - 7, 7);
                }

                // These trims run after the style tests, so a style suffix is only recognised when
                // it ends the name; SampleMT-Bold gives Sample/Bold.
                if (friendlyFontName.EndsWith("MT"))
                {
                    friendlyFontName = friendlyFontName.Remove(friendlyFontName.Length - 2, 2);
                }

                if (friendlyFontName.EndsWith("PS"))
                {
                    friendlyFontName = friendlyFontName.Remove(friendlyFontName.Length - 2, 2);
                }

                // Removes only the first MT- found, so SampleMT-Roman becomes SampleRoman.
                int mt = friendlyFontName.IndexOf("MT-");

                if (mt != -1)
                {
                    friendlyFontName = friendlyFontName.Remove(mt, 3);
                }

                if (containsBold)
                {
                    friendlyFontName = friendlyFontName + "/Bold";
                }

                if (containsSemiBold)
                {
                    friendlyFontName = friendlyFontName + "/SemiBold";
                }

                if (containsItalic)
                {
                    friendlyFontName = friendlyFontName + "/Italic";
                }

                return friendlyFontName;
            }
        }

        public double FontSize
        {
            get
            {
                return _fontSize;
            }
            // Also resets TransformedFontSize, so a caller that needs a different transformed size
            // must set it after FontSize.
            internal set
            {
                _fontSize = value;
                _transformedFontSize = _fontSize;
            }
        }

        public double TransformedFontSize
        {
            get
            {
                return _transformedFontSize;
            }
            internal set
            {
                _transformedFontSize = value;
            }
        }

        public PdfPoint[] FragmentCorners
        {
            get
            {
                return _cornerPoints;
            }
            internal set
            {
                _cornerPoints = value;
            }
        }

        public PdfTextGlyphCollection Glyphs
        {
            get
            {
                return _glyphs;
            }
            // Keeps Text in step with the glyphs by concatenating their texts; a null collection
            // throws here, and a glyph with null Text adds nothing.
            internal set
            {
                _glyphs = value;
                StringBuilder builder = new StringBuilder();

                for (int i = 0; i < _glyphs.Count; i++)
                {
                    builder.Append(_glyphs[i].Text);
                }

                _text = builder.ToString();
            }
        }

        public PdfPen Pen
        {
            get
            {
                return _pen;
            }
            internal set
            {
                _pen = value;
            }
        }

        public PdfBrush Brush
        {
            get
            {
                return _brush;
            }
            internal set
            {
                _brush = value;
            }
        }

        internal PdfCosDictionary Font
        {
            get
            {
                return _font;
            }
            set
            {
                _font = value;
            }
        }

        public override string ToString()
        {
            return _text;
        }

        /// <summary>
        /// Follows the first DescendantFonts entry when there is one, then FontDescriptor, and
        /// returns the decoded bytes of FontFile, FontFile2 or FontFile3, tried in that order.
        /// Returns null when any link is missing or has another type. The Font dictionary must be
        /// set.
        /// </summary>
        public byte[] GetEmbeddedFontData()
        {
            byte[] fontData = null;
            PdfCosDictionary font = _font;
            PdfCosArray descendantFonts = font[PdfNames.DescendantFonts] as PdfCosArray;

            if (descendantFonts != null)
            {
                if (descendantFonts.Length > 0)
                {
                    font = descendantFonts[0] as PdfCosDictionary;
                }
            }

            if (font != null)
            {
                PdfCosDictionary fontDescriptor = font[PdfNames.FontDescriptor] as PdfCosDictionary;

                if (fontDescriptor != null)
                {
                    PdfCosStream fontFile = fontDescriptor[PdfNames.FontFile] as PdfCosStream;

                    if (fontFile == null)
                    {
                        fontFile = fontDescriptor[PdfNames.FontFile2] as PdfCosStream;

                        if (fontFile == null)
                        {
                            fontFile = fontDescriptor[PdfNames.FontFile3] as PdfCosStream;
                        }
                    }

                    if (fontFile != null)
                    {
                        PdfStream decodedStream = fontFile.DecodedStream;

                        fontData = new byte[decodedStream.Length];

                        int count = decodedStream.Read(fontData, 0, fontData.Length);

                        // Rewinds the decoded stream so later readers of it start at the
                        // beginning.
                        decodedStream.Position = 0;
                    }
                }
            }

            return fontData;
        }

        /// <summary>
        /// Clamps a negative start to 0 and a length that runs past the end: with 5 glyphs,
        /// Substring(3, 4) takes glyphs 3 and 4. A range covering every glyph returns this instance
        /// rather than a copy.
        /// </summary>
        internal PdfTextFragment Substring(int startIndex, int length)
        {
            if (startIndex < 0)
            {
                startIndex = 0;
            }

            if (startIndex + length > _glyphs.Count)
            {
                length = _glyphs.Count - startIndex;
            }

            if (startIndex == 0)
            {
                if (length == _glyphs.Count)
                {
                    return this;
                }
            }

            PdfTextFragment pdfTextFragment = new PdfTextFragment();

            pdfTextFragment.PostScriptFontName = _postscriptFontName;
            // The FontSize setter also makes the new fragment's TransformedFontSize equal the
            // plain font size.
            pdfTextFragment.FontSize = _fontSize;
            pdfTextFragment.Pen = _pen;
            pdfTextFragment.Brush = _brush;
            pdfTextFragment.Font = _font;

            List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();

            for (int i = startIndex; i < startIndex + length; i++)
            {
                glyphs.Add(_glyphs[i]);
            }

            // Must come before CalculateCornerPoints, which reads the glyphs; this setter also
            // fills Text.
            pdfTextFragment.Glyphs = new PdfTextGlyphCollection(glyphs);

            pdfTextFragment.CalculateCornerPoints();

            return pdfTextFragment;
        }

        /// <summary>
        /// The leading edge (corners 0 and 3) comes from the first glyph and the trailing edge
        /// (corners 1 and 2) from the last glyph. This matches PdfTextGlyph, which measures width
        /// from corner 0 to 1 and height from 0 to 3. An empty glyph list yields four origin
        /// points.
        /// </summary>
        internal void CalculateCornerPoints()
        {

            if (_glyphs.Count > 0)
            {
                _cornerPoints[0] = _glyphs[0].GlyphCorners[0];
                _cornerPoints[1] = _glyphs[_glyphs.Count - 1].GlyphCorners[1];
                _cornerPoints[2] = _glyphs[_glyphs.Count - 1].GlyphCorners[2];
                _cornerPoints[3] = _glyphs[0].GlyphCorners[3];
            }
            else
            {
                _cornerPoints[0] = new PdfPoint(0, 0);
                _cornerPoints[1] = new PdfPoint(0, 0);
                _cornerPoints[2] = new PdfPoint(0, 0);
                _cornerPoints[3] = new PdfPoint(0, 0);
            }
        }
    }
}
