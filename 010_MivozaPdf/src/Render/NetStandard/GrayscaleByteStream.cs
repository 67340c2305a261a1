/*
 * Exposes a grayscale byte surface as a readable stream of its raw pixel bytes, one byte per
 * pixel.
 */
using System;
using Mivoza.Pdf.Rendering.RenderingSurfaces;

namespace Mivoza.Pdf.Render.NetStandard
{
    internal class GrayscaleByteStream : NonRgbaPixelStream
    {
        internal GrayscaleByteStream(PdfGrayscaleByteRenderingSurface surface)
            : base(surface)
        {
            // Length is width times height, one byte for each pixel.
            streamLength = surface.pixelWidth * surface.pixelHeight;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (streamLength == 0 || streamPosition == streamLength)
                return 0;

            // Example: with 100 bytes, position 90 and count 32, only 10 bytes are copied.
            int availableBytes = (int)Math.Min(streamLength - streamPosition, count);

            Array.Copy((sourceSurface as PdfGrayscaleByteRenderingSurface).Bitmap, streamPosition, buffer, offset, availableBytes);

            streamPosition += availableBytes;
            
            return availableBytes;
        }
    }
}
