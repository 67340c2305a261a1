/*
 * Converts a grayscale surface to one bit per pixel by thresholding each pixel at a fixed level
 * and spreading the leftover error onto neighbours not yet visited, weighted by a coefficient
 * table. Binarize walks the pixels in row order and calls DiffuseError after each one.
 * DiffuseError writes into the source bitmap in place, so later pixels see the accumulated error
 * and the source surface is altered by the conversion.
 */
using Mivoza.Pdf.Rendering.RenderingSurfaces;

namespace Mivoza.Pdf.Rendering.Imaging
{
    /// <summary>
    /// Class implements a filter for converting grayscale image to black and white using the error diffusion dithering method.
    /// </summary>
    public class PdfErrorDiffusionDitheringFilter : PdfBinarizationFilter
    {
        /// <summary>
        /// The private constructor fixes this at 128, and every instance reaches that constructor
        /// through the protected one.
        /// </summary>
        private byte threshold;

        /// <summary>
        /// Row 0 weights the pixels to the right of the current one, starting one step right. Each
        /// later row lies one line further down and is centred under the current pixel.
        /// </summary>
        private int[][] coefficients;
        private int coefficientSum;

        private PdfErrorDiffusionDitheringFilter()
            : base()
        {
            threshold = 128;
        }

        /// <summary>
        /// The weights are summed once here so that each share is weight over total; Sierra Lite's
        /// {2} and {1, 1} give a total of 4.
        /// </summary>
        protected PdfErrorDiffusionDitheringFilter(int[][] coefficients)
            : this()
        {
            this.coefficients = coefficients;
            coefficientSum = 0;

            for (int i = 0; i < coefficients.Length; i++)
            {
                for (int j = 0; j < coefficients[i].Length; j++)
                {
                    coefficientSum += coefficients[i][j];
                }
            }
        }

        internal override void Binarize(PdfGrayscaleByteRenderingSurface source, PdfBlackWhiteByteRenderingSurface destination)
        {
            int x, y;

            byte result = 0;
            byte b = 0;
            byte sw = 0;
            int err = 0;
            int rowBytes = (destination.pixelWidth + 7) / 8;

            for (y = 0; y < source.pixelHeight; ++y)
            {
                for (x = 0; x < source.pixelWidth; ++x)
                {
                    b = source.Bitmap[y * source.pixelWidth + x];

                    // Example: 200 gives a set bit and an error of 200 - 255 = -55, while 90 gives
                    // a clear bit and an error of 90.
                    if (b >= threshold)
                    {
                        sw = 1;
                        err = b - 0xFF;
                    }
                    else
                    {
                        sw = 0;
                        err = b;
                    }

                    // Diffusing before moving on makes the next pixel's value include this error.
                    DiffuseError(err, source.Bitmap, x, y, source.pixelWidth, source.pixelHeight);

                    if (sw == 1)
                    {
                        result = destination.Bitmap[y * rowBytes + x / 8];
                        // Bits fill from the most significant end: x = 10 lands in byte 1 under
                        // mask 0x20.
                        result = (byte)(result | (sw << (7 - (x % 8))));
                        destination.Bitmap[y * rowBytes + x / 8] = result;
                    }
                }
            }
        }

        /// <summary>
        /// With Sierra Lite, an error of 100 adds 50 to the right neighbour and 25 each to the
        /// pixels below-left and directly below.
        /// </summary>
        internal void DiffuseError(int error, byte[] pixels, int pixelX, int pixelY, int width, int height)
        {
            int c;
            int[] row = coefficients[0];
            int dx = 1;

            for (int x = 0, cells = row.Length; x < cells; x++)
            {
                if (pixelX + dx >= width)
                    break;

                // Integer division truncates toward zero, so an error of -55 with weight 1 of 4
                // adds -13.
                c = pixels[pixelY * width + pixelX + dx] + error * row[x] / coefficientSum;
                // The result is clamped to 0 through 255 before it goes back into the byte.
                c = c < 0 ? 0 : c > 0xFF ? 0xFF : c;
                pixels[pixelY * width + pixelX + dx] = (byte)c;

                dx++;
            }

            // Each pass moves one row down, and a row past the bottom edge stops the loop.
            for (int dy = 1; dy < coefficients.Length; dy++)
            {
                if (pixelY + dy >= height)
                    break;

                pixelY++;

                row = coefficients[dy];

                // offsetX starts at minus half the row length, so two cells cover x-1 and x, and
                // three cells cover x-1 to x+1.
                for (int x = 0, cells = row.Length, offsetX = -(cells >> 1); x < cells; x++)
                {
                    // A cell past the right edge ends the row, and cells left of column 0 are
                    // skipped.
                    if (pixelX + offsetX >= width)
                        break;

                    if (pixelX + offsetX >= 0)
                    {
                        c = pixels[pixelY * width + pixelX + offsetX] + error * row[x] / coefficientSum;
                        c = c < 0 ? 0 : c > 0xFF ? 0xFF : c;
                        pixels[pixelY * width + pixelX + offsetX] = (byte)c;
                    }

                    offsetX++;
                }
            }
        }
    }
}
