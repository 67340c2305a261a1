/*
 * Expands a three-byte-per-pixel surface into four bytes per pixel by reversing the three source
 * bytes and adding 255 as the fourth byte. The base class sizes the stream at four bytes per
 * pixel.
 */
using System;
using Mivoza.Pdf.Rendering.RenderingSurfaces;

namespace Mivoza.Pdf.Render.NetStandard
{
    internal class BgrByteToRgbaStream : RgbaPixelStream
    {
        internal BgrByteToRgbaStream(PdfBgrByteRenderingSurface surface)
            : base(surface)
        { 
            
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (streamLength == 0 || streamPosition == streamLength)
                return 0;

            int availableBytes = (int)Math.Min(streamLength - streamPosition, count);
            count = availableBytes;

            PdfBgrByteRenderingSurface surface = sourceSurface as PdfBgrByteRenderingSurface;
            // Output position maps to the source by whole pixels: position 8 is pixel 2, whose
            // bytes start at source index 6.
            int sourceIndex = (int)(streamPosition / 4) * 3;

            // Each pass writes one whole output pixel, so count is used up in steps of four.
            while (count > 0)
            {
                buffer[offset] = surface.Bitmap[sourceIndex + 2];
                buffer[offset + 1] = surface.Bitmap[sourceIndex + 1];
                buffer[offset + 2] = surface.Bitmap[sourceIndex];                
                buffer[offset + 3] = 255;

                sourceIndex += 3;

                count -= 4;
                offset += 4;
            }

            // The position counts output bytes, not source bytes.
            streamPosition += availableBytes;

            return availableBytes;
        }
    }
}
