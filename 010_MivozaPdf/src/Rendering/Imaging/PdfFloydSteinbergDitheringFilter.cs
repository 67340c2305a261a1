namespace Mivoza.Pdf.Rendering.Imaging
{
    /// <summary>
    /// Class implements a filter for converting grayscale image to black and white using the Floyd-Steinberg error diffusion dithering method.
    /// </summary>
    public class PdfFloydSteinbergDitheringFilter : PdfErrorDiffusionDitheringFilter
    {
        /// <summary>
        /// Initializes a new instance of <see cref="PdfFloydSteinbergDitheringFilter"/>.
        /// </summary>
        public PdfFloydSteinbergDitheringFilter()
            : base(new int[][] { new int[] { 7 }, new int[] { 3, 5, 1 } })
        {

        }
    }
}
