namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// How a string looks: font, pen for outlined text and brush for filled text.
    /// </summary>
    public class PdfStringAppearanceOptions
    {
        public PdfStringAppearanceOptions()
        {
        }

        public PdfStringAppearanceOptions(PdfFont font, PdfPen pen, PdfBrush brush)
        {
            Font = font;
            Pen = pen;
            Brush = brush;
        }

        /// <summary>
        /// Gets or sets the font.
        /// </summary>
        public PdfFont Font { get; set; }

        /// <summary>
        /// Gets or sets the pen that outlines the glyphs, or null.
        /// </summary>
        public PdfPen Pen { get; set; }

        /// <summary>
        /// Gets or sets the brush that fills the glyphs, or null.
        /// </summary>
        public PdfBrush Brush { get; set; }
    }
}
