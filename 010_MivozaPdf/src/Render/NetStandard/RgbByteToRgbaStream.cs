/*
 * Widens a three-byte-per-pixel surface to four bytes per pixel, keeping the three source bytes in
 * order and adding 255 as the fourth byte.
 */
using System;
using Mivoza.Pdf.Rendering.RenderingSurfaces;

namespace Mivoza.Pdf.Render.NetStandard
{
    internal class RgbByteToRgbaStream : RgbaPixelStream
    {

        internal RgbByteToRgbaStream(PdfRgbByteRenderingSurface surface)
            : base(surface)
        {

        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (streamLength == 0 || streamPosition == streamLength)
                return 0;

            int availableBytes = (int)Math.Min(streamLength - streamPosition, count);
            count = availableBytes;

            // The source index grows by three bytes per output pixel: position 12 is pixel 3,
            // which starts at source byte 9.
            int sourceIndex = (int)(streamPosition / 4) * 3;
            PdfRgbByteRenderingSurface surface = sourceSurface as PdfRgbByteRenderingSurface;

            // Each pass writes a whole output pixel, so count drops by four every time.
            while (count > 0)
            {
                buffer[offset] = surface.Bitmap[sourceIndex];
                buffer[offset + 1] = surface.Bitmap[sourceIndex + 1];
                buffer[offset + 2] = surface.Bitmap[sourceIndex + 2];
                buffer[offset + 3] = 255;

                sourceIndex += 3;

                count -= 4;
                offset += 4;
            }

            streamPosition += availableBytes;

            return availableBytes;
        }
    }
}
