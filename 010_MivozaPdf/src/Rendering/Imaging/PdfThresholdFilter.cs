/*
 * Turns a grayscale byte surface into a one-bit-per-pixel surface by comparing every pixel with a
 * single fixed threshold.
 */
using Mivoza.Pdf.Rendering.RenderingSurfaces;

namespace Mivoza.Pdf.Rendering.Imaging
{
    /// <summary>
    /// Class implements a threshold filter for converting grayscale image to black and white.
    /// </summary>
    public class PdfThresholdFilter : PdfBinarizationFilter
    {
        /// <summary>
        /// Pixels at or above this value become set bits, so a threshold of 0 sets every pixel.
        /// </summary>
        private byte threshold;

        /// <summary>
        /// Initializes a new instance of <see cref="PdfThresholdFilter"/>.
        /// </summary>
        /// <param name="threshold">The threshold.</param>
        public PdfThresholdFilter(byte threshold)
            : base()
        {
            this.threshold = threshold;
        }

        internal override void Binarize(PdfGrayscaleByteRenderingSurface source, PdfBlackWhiteByteRenderingSurface destination)
        {
            int x, y;

            byte result = 0;
            byte b = 0;
            // Each output row is padded to whole bytes: a width of 10 gives 2 bytes per row.
            int rowBytes = (destination.pixelWidth + 7) / 8;

            for (y = 0; y < source.pixelHeight; ++y)
            {
                for (x = 0; x < source.pixelWidth; ++x)
                {
                    // Example: with a threshold of 128, a pixel of 127 gives 0 and a pixel of 128
                    // gives 1.
                    b = (source.Bitmap[y * source.pixelWidth + x] < threshold) ? (byte)0x00 : (byte)0x01;                    

                    // Only set bits are written, by OR into the existing byte, so bits for pixels
                    // below the threshold stay as the destination already holds them.
                    if (b == 1)
                    {
                        result = destination.Bitmap[y * rowBytes + x / 8];
                        // Bits fill from the most significant end: x = 10 lands in byte 1 under
                        // mask 0x20.
                        result = (byte)(result | (b << (7 - (x % 8))));
                        destination.Bitmap[y * rowBytes + x / 8] = result;
                    }
                }
            }
        }
    }
}
