namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Where and how a string is laid out: anchor point, the box it wraps in (width and height,
    /// zero for none), alignment and rotation.
    /// </summary>
    public class PdfStringLayoutOptions
    {
        public PdfStringLayoutOptions()
        {
            HorizontalAlign = PdfStringHorizontalAlign.Left;
            VerticalAlign = PdfStringVerticalAlign.Top;
        }

        /// <summary>
        /// Gets or sets the X coordinate of the anchor point.
        /// </summary>
        public double X { get; set; }

        /// <summary>
        /// Gets or sets the Y coordinate of the anchor point.
        /// </summary>
        public double Y { get; set; }

        /// <summary>
        /// Gets or sets the width the text wraps in; 0 for no wrapping.
        /// </summary>
        public double Width { get; set; }

        /// <summary>
        /// Gets or sets the height the text is cut to; 0 for no limit.
        /// </summary>
        public double Height { get; set; }

        /// <summary>
        /// Gets or sets the horizontal alignment relative to the anchor point.
        /// </summary>
        public PdfStringHorizontalAlign HorizontalAlign { get; set; }

        /// <summary>
        /// Gets or sets the vertical alignment relative to the anchor point.
        /// </summary>
        public PdfStringVerticalAlign VerticalAlign { get; set; }

        /// <summary>
        /// Gets or sets whether a word longer than the width is broken inside the word.
        /// </summary>
        public bool ForceLongWordsWrap { get; set; }

        /// <summary>
        /// Gets or sets the space added between lines, in points.
        /// </summary>
        public double LineSpacingAdjustment { get; set; }

        /// <summary>
        /// Gets or sets the rotation in degrees around the anchor point.
        /// </summary>
        public double Rotation { get; set; }
    }
}
