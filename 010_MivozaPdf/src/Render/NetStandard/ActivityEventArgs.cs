using System;
using Mivoza.Pdf.Rendering.RenderingSurfaces;

namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// Streams a 1-bit black-and-white surface unchanged, eight pixels per byte.
    /// </summary>
    internal class ActivityEventArgs : IconStream
    {
        internal ActivityEventArgs(PdfBlackWhiteByteRenderingSurface surface)
            : base(surface)
        {
            // Each row is padded to whole bytes; a width of 10 takes 2 bytes per row.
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
