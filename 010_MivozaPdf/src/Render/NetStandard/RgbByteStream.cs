/*
 * Passes a three-byte-per-pixel surface through unchanged, as a stream sized at three bytes per
 * pixel.
 */
using System;
using Mivoza.Pdf.Rendering.RenderingSurfaces;

namespace Mivoza.Pdf.Render.NetStandard
{
    internal class RgbByteStream : NonRgbaPixelStream
    {
        internal RgbByteStream(PdfRgbByteRenderingSurface surface)
            : base(surface)
        {
            streamLength = surface.pixelWidth * surface.pixelHeight * 3;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (streamLength == 0 || streamPosition == streamLength)
                return 0;

            int availableBytes = (int)Math.Min(streamLength - streamPosition, count);

            // No per-pixel work is needed, so any count, aligned to pixels or not, is one bulk
            // copy from the current position.
            Array.Copy((sourceSurface as PdfRgbByteRenderingSurface).Bitmap, streamPosition, buffer, offset, availableBytes);

            streamPosition += availableBytes;

            return availableBytes;
        }
    }
}
