/*
 * Unpacks a one-integer-per-pixel surface into four bytes per pixel by shifting the packed value.
 * Only the shift table differs from the other packed-integer streams, and the base class's
 * position is the only state carried between reads.
 */
using System;
using Mivoza.Pdf.Rendering.RenderingSurfaces;

namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// Streams a packed-int BGRA surface as RGBA bytes, one byte per pass with cursors found from
    /// the position.
    /// </summary>
    internal class BgraIntToRgbaStream : RgbaPixelStream
    {
        /// <summary>
        /// Output bytes 0 to 3 take bits 8-15, 16-23, 24-31 and then 0-7, so 0x11223344 comes out
        /// as 33, 22, 11, 44.
        /// </summary>
        private byte[] shifts;

        internal BgraIntToRgbaStream(PdfBgraIntRenderingSurface surface)
            : base(surface)
        {
            shifts = new byte[] { 8, 16, 24, 0 };
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (streamLength == 0 || streamPosition == streamLength)
                return 0;

            int availableBytes = (int)Math.Min(streamLength - streamPosition, count);
            count = availableBytes;

            PdfBgraIntRenderingSurface surface = sourceSurface as PdfBgraIntRenderingSurface;

            // Example: position 7 is pixel 1, byte 3, so the first byte read is bits 0-7 of pixel
            // 1.
            int pixelIndex = (int)(streamPosition / 4);
            int byteIndex = (int)(streamPosition % 4);

            while (count > 0)
            {
                buffer[offset] = (byte)((surface.Bitmap[pixelIndex] >> shifts[byteIndex]) & 0xFF);

                byteIndex++;

                // After the fourth byte, the read moves on to the next packed value.
                if (byteIndex == 4)
                {
                    byteIndex = 0;
                    pixelIndex++;
                }

                count--;
                offset++;
            }

            streamPosition += availableBytes;

            return availableBytes;
        }
    }
}
