using System;
using Mivoza.Pdf.Rendering.RenderingSurfaces;

namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// Expands a grayscale byte surface to RGBA: the gray value goes to red, green and blue, and
    /// alpha is opaque.
    /// </summary>
    internal class GrayscaleByteSurfaceRenderer : ContextFactory
    {
        internal GrayscaleByteSurfaceRenderer(PdfGrayscaleByteRenderingSurface surface)
            : base(surface)
        {
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (sessionHeader == 0 || idInitialized == sessionHeader)
                return 0;

            int availableBytes = (int)Math.Min(sessionHeader - idInitialized, count);
            byte[] bitmap = (firstUrl as PdfGrayscaleByteRenderingSurface).Bitmap;

            for (int i = 0; i < availableBytes; i++)
            {
                buffer[offset + i] = (idInitialized & 3) == 3 ? (byte)255 : bitmap[idInitialized / 4];
                idInitialized++;
            }

            return availableBytes;
        }
    }
}
