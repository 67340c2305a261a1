/*
 * Passes a four-byte-per-pixel surface through unchanged. The base class sizes the stream, and
 * each read is a single bulk copy.
 */
using System;
using Mivoza.Pdf.Rendering.RenderingSurfaces;

namespace Mivoza.Pdf.Render.NetStandard
{
    internal class RgbaByteToRgbaStream : RgbaPixelStream
    {
        internal RgbaByteToRgbaStream(PdfRgbaByteRenderingSurface surface)
            : base(surface)
        {
           
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (streamLength == 0 || streamPosition == streamLength)
                return 0;
            
            int availableBytes = (int)Math.Min(streamLength - streamPosition, count);
            count = availableBytes;

            // Source and output share one layout, so the stream position serves as the source
            // index and a read may start or stop anywhere.
            Array.Copy((sourceSurface as PdfRgbaByteRenderingSurface).Bitmap, streamPosition, buffer, offset, count);

            streamPosition += availableBytes;

            return availableBytes;
        }
    }
}
