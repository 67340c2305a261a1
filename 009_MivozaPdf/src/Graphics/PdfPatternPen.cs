namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// A pen that strokes with a pattern colour.
    /// </summary>
    public class PdfPatternPen : PdfPen
    {
        public PdfPatternPen(PdfPatternColor color, double width)
            : base(color, width)
        {
        }

        /// <summary>
        /// Gets or sets the colour an uncoloured pattern is painted with.
        /// </summary>
        public PdfColor UncoloredPatternPaintColor { get; set; }

        /// <summary>
        /// Gets or sets the pattern colour.
        /// </summary>
        public override PdfColor Color
        {
            get { return color; }
            set { color = value; }
        }
    }
}
