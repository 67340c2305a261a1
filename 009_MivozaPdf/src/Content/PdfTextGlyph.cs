/*
 * Holds one character code with its text and four corner points, from which Width and Height are
 * measured as straight-line distances.
 */
using System;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.Content
{
    public sealed class PdfTextGlyph
    {
        private int _charCode;
        private int _charCodeLenght;
        private string _text;
        private PdfPoint[] _cornerPoints;

        internal PdfTextGlyph()
        {
            _cornerPoints = new PdfPoint[] { new PdfPoint(), new PdfPoint(), new PdfPoint(), new PdfPoint() };
            // One byte is the default code length; the extractor sets 2 when it reads a two-byte
            // code.
            _charCodeLenght = 1;
        }

        internal int CharCode
        {
            get
            {
                return _charCode;
            }
            set
            {
                _charCode = value;
            }
        }

        internal int CharCodeLength
        {
            get
            {
                return _charCodeLenght;
            }
            set
            {
                _charCodeLenght = value;
            }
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

        public PdfPoint[] GlyphCorners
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

        public double Width
        {
            get
            {
                // Distance from corner 0 to corner 1, so it follows any rotation of the glyph; for
                // example, corners (0,0) and (3,4) give 5.
                return Math.Sqrt((_cornerPoints[0].X - _cornerPoints[1].X) * (_cornerPoints[0].X - _cornerPoints[1].X) + (_cornerPoints[0].Y - _cornerPoints[1].Y) * (_cornerPoints[0].Y - _cornerPoints[1].Y));
            }
        }

        public double Height
        {
            get
            {
                // Distance from corner 0 to corner 3, measured the same way as Width.
                return Math.Sqrt((_cornerPoints[0].X - _cornerPoints[3].X) * (_cornerPoints[0].X - _cornerPoints[3].X) + (_cornerPoints[0].Y - _cornerPoints[3].Y) * (_cornerPoints[0].Y - _cornerPoints[3].Y));
            }
        }

        public override string ToString()
        {
            return _text;
        }
    }
}
