/*
 * Keeps each pixel as one int, with R in the low 8 bits, then G, B, and A in the high 8 bits. The
 * pixel and span methods convert to and from the four-byte R, G, B, A form they exchange with
 * callers. A caller can hand in its own int array through the public five-argument constructor,
 * and the surface then uses it directly; otherwise Initialize allocates one of width × height.
 * Indexing is y × pixelWidth + x in ints, and WriteBitmap unpacks the whole array into bytes in
 * fixed-size chunks.
 */
using System;
using System.ComponentModel;
using System.IO;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Rendering.Core;
using Mivoza.Pdf.Render.NetStandard;

namespace Mivoza.Pdf.Rendering.RenderingSurfaces
{
    public class PdfRgbaIntRenderingSurface : PdfRenderingSurface, IIntBitmapSurface
    {
        private int[] bitmap;

        public PdfRgbaIntRenderingSurface(int width, int height)
            : this(0, 0, width, height)
        {
        }

        public PdfRgbaIntRenderingSurface()
        {
            Initialize(0, 0, 0, 0);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfRgbaIntRenderingSurface(int[] bitmap, int x, int y, int width, int height)
        {
            // The array is kept, not copied; a null array makes InitializeWithBitmap allocate
            // width × height ints. Its length is not checked against width × height.
            InitializeWithBitmap(bitmap, x, y, width, height);
        }

        internal PdfRgbaIntRenderingSurface(int x, int y, int width, int height)
        {
            Initialize(x, y, width, height);
        }

        public int[] Bitmap => bitmap;

        internal override void Initialize(int x, int y, int width, int height)
        {
            InitializeWithBitmap(new int[width * height], x, y, width, height);
        }

        internal void InitializeWithBitmap(int[] bitmap, int x, int y, int width,
            int height)
        {
            hasAlphaChannel = true;
            pixelWidth = width;
            pixelHeight = height;
            this.bitmap = bitmap;

            // Only the public constructor can pass null here; Initialize always passes a new
            // array.
            if (bitmap == null)
            {
                this.bitmap = new int[width * height];
            }

            channelCount = 4;
            colorSpace = new PdfRgbColorSpace();
            type = PdfRenderingSurfaceType.RgbaInt;
            Bounds = new BoundingBox(x, y, x + pixelWidth,
                y + pixelHeight);
        }

        internal override PdfRenderingSurface CreateSurfaceSharingBitmap()
        {
            return new PdfRgbaIntRenderingSurface(0, 0) { bitmap = bitmap };
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height,
            bool copyData)
        {
            PdfRgbaIntRenderingSurface surface = new PdfRgbaIntRenderingSurface(x, y, width, height);

            if (copyData)
            {
                for (int i = 0; i < height; i++)
                {
                    // Offsets and lengths are in ints, one per pixel, so there is no ×4 factor as
                    // in the byte surface.
                    System.Array.Copy(bitmap, (y - Bounds.Y1 + i) * pixelWidth + (x - Bounds.X1),
                        surface.bitmap, i * width, width);
                }
            }

            return surface;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(int color)
        {
            // Stores the int unchanged, so 0x11223344 reads back through GetPixel as 44,33,22,11
            // (R, G, B, A); the RGBA byte surface's Clear stores the same value as 22,33,44,11.
            for (int i = 0; i < bitmap.Length; i++)
            {
                bitmap[i] = color;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override int GetPixel(int x, int y, byte[] color, int colorOffset)
        {
            int pixel = bitmap[y * pixelWidth + x];

            // Low byte first: pixel 0x80FF0010 gives 0x10, 0x00, 0xFF, 0x80.
            color[colorOffset] = (byte) (pixel & 255);
            color[colorOffset + 1] = (byte) ((pixel >> 8) & 255);
            color[colorOffset + 2] = (byte) ((pixel >> 16) & 255);
            color[colorOffset + 3] = (byte) ((pixel >> 24) & 255);

            return channelCount;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetPixel(int x, int y, byte[] color, int colorOffset)
        {
            // Inverse of GetPixel; the shifted bytes never overlap, so + gives the same result as
            // |, and an alpha of 128 or more makes the int negative.
            int pixel = (color[colorOffset + 3] << 24) + (color[colorOffset + 2] << 16) + (color[colorOffset + 1] << 8) +
                        (color[colorOffset]);
            bitmap[y * pixelWidth + x] = pixel;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void GetSpan(int x, int y, int width, byte[] span, int spanOffset)
        {
            int pixel;
            for (int i = 0; i < width; i++)
            {
                pixel = bitmap[y * pixelWidth + x + i];

                span[spanOffset] = (byte) (pixel & 255);
                span[spanOffset + 1] = (byte) ((pixel >> 8) & 255);
                span[spanOffset + 2] = (byte) ((pixel >> 16) & 255);
                span[spanOffset + 3] = (byte) ((pixel >> 24) & 255);

                spanOffset += 4;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetSpan(int x, int y, int width, byte[] span, int spanOffset)
        {
            int w1 = 0;
            int pixel = 0;
            // width counts down to 0 while w1 counts the pixels written; a width of 0 or less
            // writes nothing.
            while (width-- > 0)
            {
                pixel = (span[spanOffset + 3] << 24) + (span[spanOffset + 2] << 16) + (span[spanOffset + 1] << 8) +
                        (span[spanOffset]);

                bitmap[y * pixelWidth + x + w1] = pixel;

                w1++;
                spanOffset += 4;
            }
        }

        internal override void WriteBitmap(Stream stream)
        {
            // Converts in chunks of up to 8192 pixels, which at 4 bytes each exactly fill the
            // 32768-byte buffer. For 10000 pixels the first pass writes 32768 bytes and the second
            // 1808 × 4 = 7232; an empty array skips the loop.
            int buffSize = Math.Min(8192, bitmap.Length);
            // count is the whole array length, not width × height, so spare capacity in a larger
            // array is written too.
            int count = bitmap.Length;
            int w = 0;
            int k = 0;
            byte[] b = new byte[32768];
            while (count > 0)
            {
                k = 0;

                for (int i = 0; i < buffSize; i++)
                {
                    b[4 * k] = (byte) (bitmap[w] & 255);
                    b[4 * k + 1] = (byte) ((bitmap[w] >> 8) & 255);
                    b[4 * k + 2] = (byte) ((bitmap[w] >> 16) & 255);
                    b[4 * k + 3] = (byte) ((bitmap[w] >> 24) & 255);
                    w++;
                    k++;
                }

                stream.Write(b, 0, k * 4);
                count -= buffSize;
                // Shrinks the last chunk to what is left, so the inner loop stops at the end of
                // the array.
                buffSize = Math.Min(8192, count);
            }
        }

        internal override RgbaPixelStream GetRgbaStream() => new RgbaIntToRgbaStream(this);

        internal override SurfacePixelStream GetEncoderStream() => new RgbaIntToRgbaStream(this);

        /// <summary>
        /// Capacity in pixels, one int each.
        /// </summary>
        internal override bool CanHold(int width, int height) => (width * height) <= bitmap.Length;

        internal override void SetBitmap(object newBitmap)
        {
            bitmap = (int[]) newBitmap;
        }
    }
}
