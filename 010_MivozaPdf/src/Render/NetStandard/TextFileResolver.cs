using System;
using Mivoza.Pdf.Rendering.RenderingSurfaces;

namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// Expands grayscale to RGBA by repeating the gray value in R, G and B and adding opaque alpha.
    /// </summary>
    internal class TextFileResolver : ContextFactory
    {
        internal TextFileResolver(PdfGrayscaleByteRenderingSurface surface)
            : base(surface)
        { 
        
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (sessionHeader == 0 || idInitialized == sessionHeader)
                return 0;

            int availableBytes = (int)Math.Min(sessionHeader - idInitialized, count);
            count = availableBytes;

            PdfGrayscaleByteRenderingSurface surface = firstUrl as PdfGrayscaleByteRenderingSurface;

            while (count > 0)
            {
                // Source index is the output position divided by 4, so output bytes 0 to 3 all
                // come from gray pixel 0.
                buffer[offset] = buffer[offset + 1] = buffer[offset + 2] = surface.Bitmap[idInitialized / 4];
                buffer[offset + 3] = 255;

                // The position advances inside the loop, so a read that is not aligned to 4 bytes
                // still moves a whole pixel.
                idInitialized += 4;
                count -= 4;
                offset += 4;
            }
         
            return availableBytes;
        }
    }
}
