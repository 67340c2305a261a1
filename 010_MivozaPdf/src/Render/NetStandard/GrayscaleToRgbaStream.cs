using System;
using Mivoza.Pdf.Rendering.RenderingSurfaces;

namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// Expands grayscale to RGBA by repeating the gray value in R, G and B and adding opaque alpha.
    /// </summary>
    internal class GrayscaleToRgbaStream : RgbaPixelStream
    {
        internal GrayscaleToRgbaStream(PdfGrayscaleByteRenderingSurface surface)
            : base(surface)
        { 
        
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (streamLength == 0 || streamPosition == streamLength)
                return 0;

            int availableBytes = (int)Math.Min(streamLength - streamPosition, count);
            count = availableBytes;

            PdfGrayscaleByteRenderingSurface surface = sourceSurface as PdfGrayscaleByteRenderingSurface;

            while (count > 0)
            {
                // Source index is the output position divided by 4, so output bytes 0 to 3 all
                // come from gray pixel 0.
                buffer[offset] = streamPosition % 4 == 3 ? (byte)255 : surface.Bitmap[streamPosition / 4];

                // The position advances one byte at a time, so a read that is not aligned to 4 bytes
                // stops exactly at the requested count.
                streamPosition++;
                count--;
                offset++;
            }
         
            return availableBytes;
        }
    }
}
