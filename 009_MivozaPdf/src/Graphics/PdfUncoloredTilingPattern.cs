using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    ///     Represent a PDF uncolored tiling pattern.
    /// </summary>
    public class PdfUncoloredTilingPattern : PdfTilingPattern
    {
        /// <summary>
        ///     Initializes a new instance of the PdfUncoloredTilingPattern class with specified pattern cell size.
        /// </summary>
        /// <param name="width">The pattern cell width.</param>
        /// <param name="height">The pattern cell height.</param>
        public PdfUncoloredTilingPattern(double width, double height) : base(width, height)
        {
            // PaintType 2 marks an uncoloured tiling pattern, so the cell content paints only
            // shape and takes its colour from the one supplied when the pattern is selected.
            PatternContainer.ContentStreamContainer[PdfNames.PaintType] = new PdfCosNumber(2);
        }
    }
}
