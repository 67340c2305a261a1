/*
 * Turns a one-integer-per-pixel surface into four bytes per pixel, lowest-order byte first. The
 * base class's position is carried between reads and fixes the pixel and byte where each read
 * resumes.
 */
using System;
using Mivoza.Pdf.Rendering.RenderingSurfaces;

namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// Streams a packed-int RGBA surface as bytes, finding the byte and pixel cursors from the
    /// position.
    /// </summary>
    internal class RgbaIntToRgbaStream : RgbaPixelStream
    {
        /// <summary>
        /// Shifts of 0, 8, 16 and 24 take the bytes from low to high order, so 0x11223344 comes out
        /// as 44, 33, 22, 11.
        /// </summary>
        private byte[] shifts;

        internal RgbaIntToRgbaStream(PdfRgbaIntRenderingSurface surface)
            : base(surface)
        {
            shifts = new byte[] { 0, 8, 16, 24 };
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (streamLength == 0 || streamPosition == streamLength)
                return 0;

            int availableBytes = (int)Math.Min(streamLength - streamPosition, count);
            count = availableBytes;

            PdfRgbaIntRenderingSurface surface = sourceSurface as PdfRgbaIntRenderingSurface;

            // Example: position 5 is pixel 1, byte 1, so the read begins with bits 8-15 of pixel
            // 1.
            int pixelIndex = (int)(streamPosition / 4);
            int byteIndex = (int)(streamPosition % 4);

            while (count > 0)
            {
                // The mask leaves only the eight bits that the shift moved to the bottom.
                buffer[offset] = (byte)((surface.Bitmap[pixelIndex] >> shifts[byteIndex]) & 0xFF);

                byteIndex++;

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
