using System;
using Mivoza.Pdf.Rendering.RenderingSurfaces;

namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// Streams an RGB byte surface unchanged, three bytes per pixel.
    /// </summary>
    internal class QueueStream : IconStream
    {
        internal QueueStream(PdfRgbByteRenderingSurface surface)
            : base(surface)
        {
            // Length is width times height times 3, which overrides the four-bytes-per-pixel size
            // from the base class.
            sessionHeader = surface.sessionHeader * surface.nameCollection * 3;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (sessionHeader == 0 || idInitialized == sessionHeader)
                return 0;

            int availableBytes = (int)Math.Min(sessionHeader - idInitialized, count);

            Array.Copy((firstUrl as PdfRgbByteRenderingSurface).Bitmap, idInitialized, buffer, offset, availableBytes);

            idInitialized += availableBytes;

            return availableBytes;
        }
    }
}
