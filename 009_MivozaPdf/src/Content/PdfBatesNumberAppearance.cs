using System;

using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.Content
{
    /// <summary>
    /// Represents the Bates number appearance.
    /// </summary>
    public class PdfBatesNumberAppearance
    {
        private PdfFont _font;
        private PdfBrush _brush;
        private PdfPoint _Location;
        private PdfStringHorizontalAlign _HorizontalAlign;
        private PdfStringVerticalAlign _VerticalAlign;

        /// <summary>
        /// Initializes a new instance of the <see cref="PdfBatesNumberAppearance"/> class.
        /// </summary>
        public PdfBatesNumberAppearance()
        {
            // The default is 8-point Helvetica at the origin, and the brush uses a
            // default-constructed RGB colour.
            _font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 8);
            _brush = new PdfBrush(new PdfRgbColor());
            _Location = new PdfPoint(0, 0);
        }

        /// <summary>
        /// Gets or sets the font.
        /// </summary>
        /// <value>
        /// The font.
        /// </value>
        public PdfFont Font
        {
            get
            {
                return _font;
            }
            set
            {
                // The setters reject null so that WriteBatesNumber never gets a missing font,
                // brush or location.
                if (value == null)
                    throw new ArgumentNullException("Font");
                _font = value;
            }
        }

        /// <summary>
        /// Gets or sets the brush.
        /// </summary>
        /// <value>
        /// The brush.
        /// </value>
        public PdfBrush Brush
        {
            get
            {
                return _brush;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("Brush");
                _brush = value;
            }
        }

        /// <summary>
        /// Gets or sets the location.
        /// </summary>
        /// <value>
        /// The location.
        /// </value>
        public PdfPoint Location
        {
            get
            {
                return _Location;
            }
            set
            {
                // This null check only has effect if PdfPoint is a reference type.
                if (value == null)
                    throw new ArgumentNullException("Location");
                _Location = value;
            }
        }

        /// <summary>
        /// Gets or sets the horizontal align.
        /// </summary>
        /// <value>
        /// The horizontal align.
        /// </value>
        public PdfStringHorizontalAlign HorizontalAlign
        {
            get
            {
                return _HorizontalAlign;
            }
            set
            {
                // The alignment properties accept any value without a check.
                _HorizontalAlign = value;
            }
        }

        /// <summary>
        /// Gets or sets the vertical align.
        /// </summary>
        /// <value>
        /// The vertical align.
        /// </value>
        public PdfStringVerticalAlign VerticalAlign
        {
            get
            {
                return _VerticalAlign;
            }
            set
            {
                _VerticalAlign = value;
            }
        }
    }
}
