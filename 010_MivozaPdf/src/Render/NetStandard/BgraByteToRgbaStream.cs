/*
 * Streams a four-byte-per-pixel surface with the first and third byte of each pixel swapped, while
 * the second and fourth stay in place.
 */
using System;
using Mivoza.Pdf.Rendering.RenderingSurfaces;

namespace Mivoza.Pdf.Render.NetStandard
{
    internal class BgraByteToRgbaStream : RgbaPixelStream
    {
        internal BgraByteToRgbaStream(PdfBgraByteRenderingSurface surface)
            : base(surface)
        {

        }

        public override int Read(byte[] buffer, int offset, int count)
        {            
            if (streamLength == 0 || streamPosition == streamLength)
                return 0;

            int availableBytes = (int)Math.Min(streamLength - streamPosition, count);
            count = availableBytes;

            PdfBgraByteRenderingSurface surface = sourceSurface as PdfBgraByteRenderingSurface;

            // Each pass handles one pixel and moves the position itself, so position and count
            // step by four. The position can serve as the source index because both layouts use
            // four bytes per pixel.
            while (count > 0)
            {                
                buffer[offset] = surface.Bitmap[streamPosition + 2];
                buffer[offset + 1] = surface.Bitmap[streamPosition + 1];
                buffer[offset + 2] = surface.Bitmap[streamPosition];
                buffer[offset + 3] = surface.Bitmap[streamPosition + 3];

                count -= 4;
                offset += 4;
                streamPosition += 4;
            }

            return availableBytes;
        }
    }
}
