/*
 * Keeps pixels as four bytes each, in R, G, B, A order, packed row by row with no padding, so
 * pixel (x, y) starts at 4 × (y × pixelWidth + x). Reads and writes, spans included, are straight
 * array copies in that same layout. CreateCompatibleSurface copies whole rows out of a region
 * given in Bounds coordinates. The array is exposed through Bitmap and, after Initialize, through
 * rawBitmap; SetBitmap replaces only the bitmap field.
 */
using System.ComponentModel;
using System.IO;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Rendering.Core;
using Mivoza.Pdf.Render.NetStandard;

namespace Mivoza.Pdf.Rendering.RenderingSurfaces
{
    public class PdfRgbaByteRenderingSurface : PdfRenderingSurface, IByteBitmapSurface
    {
        private byte[] bitmap;

        public PdfRgbaByteRenderingSurface(int width, int height)
            : this(0, 0, width, height)
        {
        }

        public PdfRgbaByteRenderingSurface()
        {
            Initialize(0, 0, 0, 0);
        }

        internal PdfRgbaByteRenderingSurface(int x, int y, int width, int height)
        {
            Initialize(x, y, width, height);
        }

        public byte[] Bitmap => bitmap;

        internal override void Initialize(int x, int y, int width, int height)
        {
            hasAlphaChannel = true;
            pixelWidth = width;
            pixelHeight = height;
            bitmap = new byte[width * height * 4];
            channelCount = 4;
            colorSpace = new PdfRgbColorSpace();
            type = PdfRenderingSurfaceType.RgbaByte;
            rawBitmap = bitmap;
            Bounds = new BoundingBox(x, y, x + pixelWidth,
                y + pixelHeight);
        }

        internal override PdfRenderingSurface CreateSurfaceSharingBitmap()
        {
            // A 0×0 surface is created and its empty array swapped for this one, so both surfaces
            // write into the same memory.
            return new PdfRgbaByteRenderingSurface(0, 0) { bitmap = bitmap };
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height,
            bool copyData)
        {
            PdfRgbaByteRenderingSurface surface = new PdfRgbaByteRenderingSurface(x, y, width, height);

            if (copyData)
            {
                for (int i = 0; i < height; i++)
                {
                    // Each row of the region starts at ((y − Bounds.Y1 + i) × pixelWidth + (x −
                    // Bounds.X1)) × 4; e.g. Bounds at (10,20), pixelWidth 50, region at (12,21):
                    // row 0 starts at (1 × 50 + 2) × 4 = 208.
                    System.Array.Copy(bitmap, ((y - Bounds.Y1 + i) * pixelWidth + (x - Bounds.X1)) * 4,
                        surface.bitmap, i * width * 4, width * 4);
                }
            }

            return surface;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(int color)
        {
            // The int is ARGB and is stored in R, G, B, A order, so 0x11223344 fills each pixel as
            // 22,33,44,11.
            byte c0 = (byte) ((color >> 24) & 255);
            byte c1 = (byte) ((color >> 16) & 255);
            byte c2 = (byte) ((color >> 8) & 255);
            byte c3 = (byte) ((color) & 255);
            for (int i = 0; i < bitmap.Length; i += 4)
            {
                bitmap[i] = c1;
                bitmap[i + 1] = c2;
                bitmap[i + 2] = c3;
                bitmap[i + 3] = c0;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override int GetPixel(int x, int y, byte[] color, int colorOffset)
        {
            // Copies four bytes into color and returns 4; color needs room for them from
            // colorOffset.
            int p = 4 * (y * pixelWidth + x);
            System.Array.Copy(bitmap, p, color, colorOffset, 4);
            return channelCount;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetPixel(int x, int y, byte[] color, int colorOffset)
        {
            int p = 4 * (y * pixelWidth + x);
            System.Array.Copy(color, colorOffset, bitmap, p, 4);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void GetSpan(int x, int y, int width, byte[] span, int spanOffset)
        {
            int p = 4 * (y * pixelWidth + x);
            // One contiguous copy of 4 × width bytes; a span longer than what is left of the row
            // continues into the next row of the array.
            System.Array.Copy(bitmap, p, span, spanOffset, 4 * width);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetSpan(int x, int y, int width, byte[] span, int spanOffset)
        {
            int p = 4 * (y * pixelWidth + x);
            System.Array.Copy(span, spanOffset, bitmap, p, 4 * width);
        }

        internal override void WriteBitmap(Stream stream)
        {
            // Writes width × height × 4 bytes from the start of the array.
            stream.Write(bitmap, 0, pixelWidth * pixelHeight * 4);
        }

        internal override RgbaPixelStream GetRgbaStream() => new RgbaByteToRgbaStream(this);

        /// <summary>
        /// Both stream getters return the same stream type over this surface.
        /// </summary>
        internal override SurfacePixelStream GetEncoderStream() => new RgbaByteToRgbaStream(this);

        /// <summary>
        /// Capacity check in bytes at four per pixel.
        /// </summary>
        internal override bool CanHold(int width, int height) => (width * height * 4) <= bitmap.Length;

        internal override void SetBitmap(object newBitmap)
        {
            bitmap = (byte[]) newBitmap;
        }
    }
}
