using System;
using Mivoza.Pdf.Rendering.RenderingSurfaces;

namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// Streams an ARGB byte surface as RGBA: each 4-byte source pixel A,R,G,B is emitted as
    /// R,G,B,A.
    /// </summary>
    internal class ActivityInvoker : ContextFactory
    {
        internal ActivityInvoker(PdfArgbByteRenderingSurface surface)
            : base(surface)
        {

        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (sessionHeader == 0 || idInitialized == sessionHeader)
                return 0;

            // Works whole pixels at a time, so offset and count must be multiples of 4 or the loop
            // overruns the pixel.
            int availableBytes =(int)Math.Min(sessionHeader - idInitialized, count);
            count = availableBytes;

            PdfArgbByteRenderingSurface surface = firstUrl as PdfArgbByteRenderingSurface;

            while (count > 0)
            {
                buffer[offset] = surface.Bitmap[idInitialized + 1];
                buffer[offset + 1] = surface.Bitmap[idInitialized + 2];
                buffer[offset + 2] = surface.Bitmap[idInitialized + 3];
                // Alpha moves from the first source byte to the last output byte.
                buffer[offset + 3] = surface.Bitmap[idInitialized];

                count -= 4;
                offset += 4;
                idInitialized += 4;
            }

            return availableBytes;
        }
    }
}
