/*
 * Holds one byte per pixel in a gray color space, with rows packed at pixelWidth bytes, so pixel
 * (x, y) is byte y × pixelWidth + x. Its constructor sets up the buffer, channel count and Bounds
 * directly. Pixel and span methods move single bytes or plain byte ranges. CreateCompatibleSurface
 * copies rows out of a region given in Bounds coordinates.
 */
using System.ComponentModel;
using System.IO;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Rendering.Core;
using Mivoza.Pdf.Render.NetStandard;

namespace Mivoza.Pdf.Rendering.RenderingSurfaces
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class SingleChannelRenderingSurface : PdfRenderingSurface, IByteBitmapSurface
    {
        private byte[] bitmap;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public SingleChannelRenderingSurface(int width, int height)
            : this(0, 0, width, height)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public SingleChannelRenderingSurface(int x, int y, int width, int height)
        {
            pixelWidth = width;
            pixelHeight = height;
            // One byte per pixel, and channelCount 1, which GetPixel returns.
            bitmap = new byte[width * height];
            channelCount = 1;
            colorSpace = new PdfGrayColorSpace();

            Bounds = new BoundingBox(x, y, x + pixelWidth, y + pixelHeight);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public byte[] Bitmap => bitmap;

        internal override PdfRenderingSurface CreateSurfaceSharingBitmap()
        {
            // A 0×0 surface whose array is replaced by this one, so the clone shares memory.
            return new SingleChannelRenderingSurface(0, 0) { bitmap = bitmap };
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height,
            bool copyData)
        {
            SingleChannelRenderingSurface surface = new SingleChannelRenderingSurface(x, y, width, height);

            if (copyData)
            {
                for (int i = 0; i < height; i++)
                {
                    // With single-byte pixels the row offset equals the pixel index: (y −
                    // Bounds.Y1 + i) × pixelWidth + (x − Bounds.X1).
                    System.Array.Copy(bitmap, (y - Bounds.Y1 + i) * pixelWidth + (x - Bounds.X1),
                        surface.bitmap, i * width, width);
                }
            }

            return surface;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(int color)
        {
            for (int i = 0; i < bitmap.Length; i++)
            {
                // The cast keeps the low 8 bits, so Clear(0x1FF) fills with 255 and Clear(256)
                // with 0.
                bitmap[i] = (byte) color;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override int GetPixel(int x, int y, byte[] color, int colorOffset)
        {
            // Writes one byte into color and returns 1.
            color[colorOffset] = bitmap[y * pixelWidth + x];
            return channelCount;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetPixel(int x, int y, byte[] color, int colorOffset)
        {
            bitmap[y * pixelWidth + x] = color[colorOffset];
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void GetSpan(int x, int y, int width, byte[] span, int spanOffset)
        {
            // A width reaching past the row end continues into the next row of the array.
            System.Array.Copy(bitmap, y * pixelWidth + x, span, spanOffset, width);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetSpan(int x, int y, int width, byte[] span, int spanOffset)
        {
            System.Array.Copy(span, spanOffset, bitmap, y * pixelWidth + x, width);
        }

        internal override void WriteBitmap(Stream stream)
        {
            // Writes the whole array, which can be larger than Width×Height once CanHold
            // has allowed reuse of a bigger buffer.
            stream.Write(bitmap, 0, bitmap.Length);
        }

        /// <summary>
        /// Capacity in bytes at one per pixel.
        /// </summary>
        internal override bool CanHold(int width, int height) => (width * height) <= bitmap.Length;

        internal override void SetBitmap(object newBitmap)
        {
            bitmap = (byte[]) newBitmap;
        }
    }
}
