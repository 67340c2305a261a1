/*
 * Unpacks a surface that stores one integer per pixel into four output bytes per pixel, choosing
 * each byte with a shift from a fixed table. The position kept by the base class is the only state
 * carried from one read to the next.
 */
using System;
using Mivoza.Pdf.Rendering.RenderingSurfaces;

namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// Streams a packed-int ARGB surface as RGBA bytes; each read finds its pixel and byte from
    /// the position, so a read may stop mid-pixel.
    /// </summary>
    internal class ArgbIntToRgbaStream : RgbaPixelStream
    {
        /// <summary>
        /// Output bytes 0 to 3 of a pixel take bits 16-23, 8-15, 0-7 and then 24-31, so 0x80FF4020
        /// comes out as FF, 40, 20, 80.
        /// </summary>
        private byte[] shifts;

        internal ArgbIntToRgbaStream(PdfArgbIntRenderingSurface surface)
            : base(surface)
        {
            shifts = new byte[] { 16, 8, 0, 24 };
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (streamLength == 0 || streamPosition == streamLength)
                return 0;

            int availableBytes = (int)Math.Min(streamLength - streamPosition, count);
            count = availableBytes;

            PdfArgbIntRenderingSurface surface = sourceSurface as PdfArgbIntRenderingSurface;

            // Example: position 10 is pixel 2, byte 2, so the read starts with bits 0-7 of that
            // pixel.
            int pixelIndex = (int)(streamPosition / 4);
            int byteIndex = (int)(streamPosition % 4);

            while (count > 0)
            {
                // The mask keeps only the eight bits the shift moved to the bottom.
                buffer[offset] = (byte)((surface.Bitmap[pixelIndex] >> shifts[byteIndex]) & 0xFF);

                byteIndex ++;

                if (byteIndex == 4)
                {
                    byteIndex = 0;
                    pixelIndex ++;
                }

                count --;
                offset ++;
            }

            // The position moves once, by the full count, after the loop.
            streamPosition += availableBytes;

            return availableBytes;
        }
    }
}
