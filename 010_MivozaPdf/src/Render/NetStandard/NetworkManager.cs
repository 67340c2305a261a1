using System;
using Mivoza.Pdf.Rendering.RenderingSurfaces;

namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// Streams a BGRA byte surface as RGBA by swapping bytes 0 and 2 of every pixel.
    /// </summary>
    internal class NetworkManager : ContextFactory
    {
        internal NetworkManager(PdfBgraByteRenderingSurface surface)
            : base(surface)
        {

        }

        public override int Read(byte[] buffer, int offset, int count)
        {            
            if (sessionHeader == 0 || idInitialized == sessionHeader)
                return 0;

            // Copies four bytes per pass, so reads must be pixel-aligned in both offset and count.
            int availableBytes = (int)Math.Min(sessionHeader - idInitialized, count);
            count = availableBytes;

            PdfBgraByteRenderingSurface surface = firstUrl as PdfBgraByteRenderingSurface;

            while (count > 0)
            {                
                buffer[offset] = surface.Bitmap[idInitialized + 2];
                buffer[offset + 1] = surface.Bitmap[idInitialized + 1];
                buffer[offset + 2] = surface.Bitmap[idInitialized];
                buffer[offset + 3] = surface.Bitmap[idInitialized + 3];

                count -= 4;
                offset += 4;
                idInitialized += 4;
            }

            return availableBytes;
        }
    }
}
