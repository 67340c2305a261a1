using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    ///     Represent a PDF colored tiling pattern.
    /// </summary>
    public class PdfColoredTilingPattern : PdfTilingPattern
    {
        /// <summary>
        ///     Initializes a new instance of the PdfColoredTilingPattern class with specified pattern cell size.
        /// </summary>
        /// <param name="width">The pattern cell width.</param>
        /// <param name="height">The pattern cell height.</param>
        public PdfColoredTilingPattern(double width, double height) : base(width, height)
        {
            // PaintType 1 marks a coloured tiling pattern, so the cell content sets its own
            // colours and any colour given when the pattern is used is ignored. The value is
            // written after the base constructor has built the pattern container.
            PatternContainer.ContentStreamContainer[PdfNames.PaintType] = new PdfCosNumber(1);
        }
    }
}
