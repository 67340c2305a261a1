using System;
using Mivoza.Pdf.Rendering.RenderingSurfaces;

namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// Streams a black-and-white surface unchanged, eight pixels per byte and rows rounded up to
    /// whole bytes.
    /// </summary>
    internal class BlackWhiteByteSurfaceRasterizer : IconStream
    {
        internal BlackWhiteByteSurfaceRasterizer(PdfBlackWhiteByteRenderingSurface surface)
            : base(surface)
        {
            sessionHeader = ((surface.sessionHeader + 7) / 8) * surface.nameCollection;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (sessionHeader == 0 || idInitialized == sessionHeader)
                return 0;

            int availableBytes = (int)Math.Min(sessionHeader - idInitialized, count);

            Array.Copy((firstUrl as PdfBlackWhiteByteRenderingSurface).Bitmap, idInitialized, buffer, offset, availableBytes);

            idInitialized += availableBytes;

            return availableBytes;
        }
    }
}
