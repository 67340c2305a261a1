namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// A brush that fills with a pattern colour.
    /// </summary>
    public class PdfPatternBrush : PdfBrush
    {
        public PdfPatternBrush(PdfPatternColor color)
            : base(color)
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
