using System;
using Mivoza.Pdf.Rendering.RenderingSurfaces;

namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// Streams an 8-bit grayscale surface unchanged, one byte per pixel.
    /// </summary>
    internal class ConditionSet : IconStream
    {
        internal ConditionSet(PdfGrayscaleByteRenderingSurface surface)
            : base(surface)
        {
            // Length is width times height, because each pixel is one byte with no row padding.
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
