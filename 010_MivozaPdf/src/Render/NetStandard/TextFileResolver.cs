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
                buffer[offset] = idInitialized % 4 == 3 ? (byte)255 : surface.Bitmap[idInitialized / 4];

                // The position advances one byte at a time, so a read that is not aligned to 4 bytes
                // stops exactly at the requested count.
                idInitialized++;
                count--;
                offset++;
            }
         
            return availableBytes;
        }
    }
}
