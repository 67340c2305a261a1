using System;
using Mivoza.Pdf.Rendering.RenderingSurfaces;

namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// Streams a BGRA byte surface as RGBA, four bytes per pixel.
    /// </summary>
    internal class BgraByteSurfaceContext : ContextFactory
    {
        private byte[] pixel = new byte[4];

        internal BgraByteSurfaceContext(PdfBgraByteRenderingSurface surface)
            : base(surface)
        {
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (sessionHeader == 0 || idInitialized == sessionHeader)
                return 0;

            int availableBytes = (int)Math.Min(sessionHeader - idInitialized, count);

            // The surface's GetPixel gives R, G, B, A; a read that starts inside a pixel fetches
            // that pixel first.
            for (int i = 0; i < availableBytes; i++)
            {
                if (i == 0 || (idInitialized & 3) == 0)
                {
                    firstUrl.GetNthPixel((int)(idInitialized / 4), pixel, 0);
                }

                buffer[offset + i] = pixel[idInitialized & 3];
                idInitialized++;
            }

            return availableBytes;
        }
    }
}
