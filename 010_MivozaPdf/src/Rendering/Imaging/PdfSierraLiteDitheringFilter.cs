namespace Mivoza.Pdf.Rendering.Imaging
{
    /// <summary>
    /// Class implements a filter for converting grayscale image to black and white using the Sierra Lite error diffusion dithering method.
    /// </summary>
    public class PdfSierraLiteDitheringFilter : PdfErrorDiffusionDitheringFilter
    {
        /// <summary>
        /// Initializes a new instance of <see cref="PdfSierraLiteDitheringFilter"/>.
        /// </summary>
        public PdfSierraLiteDitheringFilter()
            : base(new int[][] { new int[] { 2 }, new int[] { 1, 1 } })
        {

        }
    }
}
