/*
 * Converts a grayscale byte surface to one bit per pixel by comparing each pixel with an entry of
 * a threshold matrix tiled across the image. The cutoff therefore varies from pixel to pixel in a
 * repeating pattern.
 */
using Mivoza.Pdf.Rendering.RenderingSurfaces;

namespace Mivoza.Pdf.Rendering.Imaging
{
    /// <summary>
    /// Class implements a filter for converting grayscale image to black and white using the ordered dithering method.
    /// </summary>
    public class PdfOrderedDitheringFilter : PdfBinarizationFilter
    {
        /// <summary>
        /// Holds the screening matrix.
        /// </summary>
        protected byte[,] matrix;
        /// <summary>
        /// The matrix height and width serve as the tiling periods for y and x.
        /// </summary>
        private int matrixRows;
        private int matrixColumns;

        /// <summary>
        /// Initializes a new instance of <see cref="PdfOrderedDitheringFilter"/>.
        /// </summary>
        public PdfOrderedDitheringFilter()
        {
            // The default matrix is 4 by 4, so the pattern repeats every four pixels in both
            // directions.
            matrix = new byte[,] { { 15, 143, 47, 175 }, { 207, 79, 239, 111 }, { 63, 191, 31, 159 }, { 255, 127, 223, 95 } };
            matrixRows = 4;
            matrixColumns = 4;
        }

        internal PdfOrderedDitheringFilter (byte[,] matrix)
        {
            this.matrix = matrix;
            // The dimensions are read from the given matrix, so a rectangular matrix of any size
            // tiles the same way.
            matrixRows = matrix.GetLength(0);
            matrixColumns = matrix.GetLength(1);
        }

        internal override void Binarize(PdfGrayscaleByteRenderingSurface source, PdfBlackWhiteByteRenderingSurface destination)
        {
            int x, y;

            byte result = 0;
            byte b = 0;
            int rowBytes = (destination.pixelWidth + 7) / 8;

            for (y = 0; y < source.pixelHeight; ++y)
            {
                for (x = 0; x < source.pixelWidth; ++x)
                {
                    // The entry is chosen by y modulo the row count and x modulo the column count:
                    // pixel (5, 6) uses matrix[2, 1], which is 191 in the default matrix, so a
                    // gray of 150 gives 0 and 200 gives 1.
                    b = (source.Bitmap[y * source.pixelWidth + x] < matrix[y % matrixRows, x % matrixColumns]) ? (byte)0x00 : (byte)0x01;                    

                    if (b == 1)
                    {
                        result = destination.Bitmap[y * rowBytes + x / 8];
                        // Bit 7 holds the leftmost pixel of each byte, and a pixel that compares
                        // to 0 leaves its bit as the destination already holds it.
                        result = (byte)(result | (b << (7 - (x % 8))));
                        destination.Bitmap[y * rowBytes + x / 8] = result;
                    }
                }
            }
        }
    }
}
