using System;
using Mivoza.Pdf.Rendering.RenderingSurfaces;

namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// Streams a BGR byte surface as RGB, three bytes per pixel.
    /// </summary>
    internal class BgrByteSurfaceRasterizer : IconStream
    {
        internal BgrByteSurfaceRasterizer(PdfBgrByteRenderingSurface surface)
            : base(surface)
        {
            sessionHeader = surface.sessionHeader * surface.nameCollection * 3;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (sessionHeader == 0 || idInitialized == sessionHeader)
                return 0;

            int availableBytes = (int)Math.Min(sessionHeader - idInitialized, count);
            byte[] bitmap = (firstUrl as PdfBgrByteRenderingSurface).Bitmap;

            // Output byte k of a pixel comes from stored byte 2 - k, so B, G, R turns into R, G, B.
            for (int i = 0; i < availableBytes; i++)
            {
                long channel = idInitialized % 3;
                buffer[offset + i] = bitmap[idInitialized - channel + 2 - channel];
                idInitialized++;
            }

            return availableBytes;
        }
    }
}
