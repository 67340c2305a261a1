/*
 * Exposes the bitmap of a black-and-white rendering surface as a readable stream, with each row
 * padded to whole bytes.
 */
using System;
using Mivoza.Pdf.Rendering.RenderingSurfaces;

namespace Mivoza.Pdf.Render.NetStandard
{
    internal class BlackWhiteByteStream : NonRgbaPixelStream
    {
        internal BlackWhiteByteStream(PdfBlackWhiteByteRenderingSurface surface)
            : base(surface)
        {
            // A 10-pixel row needs (10 + 7) / 8 = 2 bytes, so a 10 by 3 surface gives 6 bytes.
            streamLength = ((surface.pixelWidth + 7) / 8) * surface.pixelHeight;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (streamLength == 0 || streamPosition == streamLength)
                return 0;

            // Copies at most the bytes left, so reads end cleanly at the bitmap's end.
            int availableBytes = (int)Math.Min(streamLength - streamPosition, count);
           
            Array.Copy((sourceSurface as PdfBlackWhiteByteRenderingSurface).Bitmap, streamPosition, buffer, offset, availableBytes);

            streamPosition += availableBytes;

            return availableBytes;
        }
    }
}
