/*
 * Streams a three-byte-per-pixel surface with the first and third byte of each pixel swapped and
 * the middle byte kept, so the stream is sized at three bytes per pixel.
 */
using System;
using Mivoza.Pdf.Rendering.RenderingSurfaces;

namespace Mivoza.Pdf.Render.NetStandard
{
    internal class BgrByteToRgbStream : NonRgbaPixelStream
    {
        internal BgrByteToRgbStream(PdfBgrByteRenderingSurface surface)
            : base(surface)
        {
            streamLength = surface.pixelWidth * surface.pixelHeight * 3;
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            if (streamLength == 0 || streamPosition == streamLength)
                return 0;

            int availableBytes = (int)Math.Min(streamLength - streamPosition, count);
            byte[] bitmap = (sourceSurface as PdfBgrByteRenderingSurface).Bitmap;

            // The bulk copy puts the middle bytes in place, and the loop below overwrites the
            // outer two.
            Array.Copy(bitmap, streamPosition, buffer, offset, availableBytes);

            for (int i = 0; i < availableBytes; i++)
            {
                long position = streamPosition + i;
                // The channel comes from the absolute position, so a read that splits a pixel
                // still swaps correctly: bytes 10, 20, 30 at positions 0-2 come out as 30, 20, 10.
                int channel = (int)(position % 3);

                // The index position + 2 - 2 * channel maps channel 0 to its pixel's third byte
                // and channel 2 to its first, so it never leaves the current pixel.
                if (channel != 1)
                    buffer[offset + i] = bitmap[position + 2 - 2 * channel];
            }

            streamPosition += availableBytes;

            return availableBytes;
        }
    }
}
