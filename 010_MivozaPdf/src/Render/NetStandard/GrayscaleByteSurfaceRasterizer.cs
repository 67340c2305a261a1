using System;
using Mivoza.Pdf.Rendering.RenderingSurfaces;

namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// Streams a grayscale byte surface unchanged, one byte per pixel.
    /// </summary>
    internal class GrayscaleByteSurfaceRasterizer : IconStream
    {
        internal GrayscaleByteSurfaceRasterizer(PdfGrayscaleByteRenderingSurface surface)
            : base(surface)
        {
            sessionHeader = surface.sessionHeader * surface.nameCollection;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (sessionHeader == 0 || idInitialized == sessionHeader)
                return 0;

            int availableBytes = (int)Math.Min(sessionHeader - idInitialized, count);

            Array.Copy((firstUrl as PdfGrayscaleByteRenderingSurface).Bitmap, idInitialized, buffer, offset, availableBytes);

            idInitialized += availableBytes;

            return availableBytes;
        }
    }
}
