/*
 * Streams a byte-per-channel surface as four bytes per pixel, rotating each group so its first
 * source byte moves to the end: source bytes s0, s1, s2, s3 of a pixel come out as s1, s2, s3, s0.
 * The stream length comes from the base class, at four bytes per pixel.
 */
using System;
using Mivoza.Pdf.Rendering.RenderingSurfaces;

namespace Mivoza.Pdf.Render.NetStandard
{
    internal class ArgbByteToRgbaStream : RgbaPixelStream
    {
        internal ArgbByteToRgbaStream(PdfArgbByteRenderingSurface surface)
            : base(surface)
        {

        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            // An empty surface or a position already at the end reads 0 bytes.
            if (streamLength == 0 || streamPosition == streamLength)
                return 0;

            int availableBytes =(int)Math.Min(streamLength - streamPosition, count);
            count = availableBytes;

            PdfArgbByteRenderingSurface surface = sourceSurface as PdfArgbByteRenderingSurface;

            // Each pass writes a whole pixel and moves the position itself, so position, offset
            // and count all step by four.
            while (count > 0)
            {
                buffer[offset] = surface.Bitmap[streamPosition + 1];
                buffer[offset + 1] = surface.Bitmap[streamPosition + 2];
                buffer[offset + 2] = surface.Bitmap[streamPosition + 3];
                buffer[offset + 3] = surface.Bitmap[streamPosition];

                count -= 4;
                offset += 4;
                streamPosition += 4;
            }

            return availableBytes;
        }
    }
}
