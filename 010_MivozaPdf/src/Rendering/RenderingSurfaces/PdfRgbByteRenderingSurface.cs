/*
 * Stores RGB pixels as three bytes each, row by row, while exchanging them with callers as
 * four-byte RGBA with alpha fixed at 255. GetPixel and GetSpan add the alpha byte and SetPixel and
 * SetSpan drop it. channelCount is 4, matching the four bytes each read writes, though the array
 * holds 3 bytes per pixel. CreateCompatibleSurface returns an RGBA byte surface rather than
 * another RGB one, and CanHold and WriteBitmap measure the buffer in bytes at three per pixel.
 */
using System.ComponentModel;
using System.IO;
using Mivoza.Pdf.Rendering.Core;
using Mivoza.Pdf.Render.NetStandard;

namespace Mivoza.Pdf.Rendering.RenderingSurfaces
{
    public class PdfRgbByteRenderingSurface : PdfRenderingSurface, IByteBitmapSurface
    {
        private byte[] bitmap;

        public PdfRgbByteRenderingSurface(int width, int height)
            : this(0, 0, width, height)
        {
            // Initialize does not touch hasAlphaChannel; for the other constructors the field
            // keeps its default of false.
            hasAlphaChannel = false;
        }

        public PdfRgbByteRenderingSurface()
        {
            Initialize(0, 0, 0, 0);
        }

        internal PdfRgbByteRenderingSurface(int x, int y, int width, int height)
        {
            Initialize(x, y, width, height);
        }

        public byte[] Bitmap => bitmap;

        internal override void Initialize(int x, int y, int width, int height)
        {
            pixelWidth = width;
            pixelHeight = height;
            bitmap = new byte[width * height * 3];
            channelCount = 4;
            colorSpace = new Graphics.PdfRgbColorSpace();
            type = PdfRenderingSurfaceType.RgbByte;
            Bounds = new BoundingBox(x, y, x + pixelWidth,
                y + pixelHeight);
        }

        internal override PdfRenderingSurface CreateSurfaceSharingBitmap()
        {
            // Goes through the public (width, height) constructor at 0×0, then replaces the empty
            // array with this one; ShallowClone fills in size and bounds.
            return new PdfRgbByteRenderingSurface(0, 0) { bitmap = bitmap };
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height,
            bool copyData)
        {
            // The copy adds a fourth byte of 255 per pixel, so the result is an opaque RGBA
            // surface of width × height at (x, y).
            PdfRgbaByteRenderingSurface surface = new PdfRgbaByteRenderingSurface(x, y, width, height);

            if (copyData)
            {
                int q = 0;
                int p = 0;

                for (int j = 0; j < height; j++)
                {
                    for (int i = 0; i < width; i++)
                    {
                        // As in the other surfaces, x and y are made local by
                        // subtracting Bounds.X1/Y1.
                        p = 3 * ((j + y - Bounds.Y1) * pixelWidth + (i + x - Bounds.X1));
                        // The destination is tightly packed RGBA; e.g. with width 4, pixel i 1, j
                        // 2 lands at byte (2 × 4 + 1) × 4 = 36.
                        q = (j * width + i) * 4;

                        surface.Bitmap[q] = bitmap[p];
                        surface.Bitmap[q + 1] = bitmap[p + 1];
                        surface.Bitmap[q + 2] = bitmap[p + 2];
                        surface.Bitmap[q + 3] = 255;
                    }
                }
            }

            return surface;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(int color)
        {
            // Only the low 24 bits are used, as R, G, B; 0x11223344 fills each pixel with
            // 22,33,44.
            byte c1 = (byte) ((color >> 16) & 255);
            byte c2 = (byte) ((color >> 8) & 255);
            byte c3 = (byte) ((color) & 255);
            for (int i = 0; i < bitmap.Length; i += 3)
            {
                bitmap[i] = c1;
                bitmap[i + 1] = c2;
                bitmap[i + 2] = c3;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override int GetPixel(int x, int y, byte[] color, int colorOffset)
        {
            // The caller's buffer needs four bytes from colorOffset, since byte 3 gets 255; the
            // return value is 4.
            int p = 3 * (y * pixelWidth + x);
            System.Array.Copy(bitmap, p, color, colorOffset, 3);
            color[colorOffset + 3] = 255;
            return channelCount;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetPixel(int x, int y, byte[] color, int colorOffset)
        {
            int p = 3 * (y * pixelWidth + x);
            // Only three bytes are read; the alpha byte of color is ignored.
            System.Array.Copy(color, colorOffset, bitmap, p, 3);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void GetSpan(int x, int y, int width, byte[] span, int spanOffset)
        {
            // The span has 4 bytes per pixel and the bitmap 3, so the two offsets advance at
            // different rates; width 2 reads 6 bitmap bytes and fills 8 span bytes.
            int p = 3 * (y * pixelWidth + x);
            for (int i = 0; i < width; i++)
            {
                System.Array.Copy(bitmap, p, span, spanOffset, 3);
                span[spanOffset + 3] = 255;
                p += 3;
                spanOffset += 4;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetSpan(int x, int y, int width, byte[] span, int spanOffset)
        {
            int p = 3 * (y * pixelWidth + x);
            for (int i = 0; i < width; i++)
            {
                System.Array.Copy(span, spanOffset, bitmap, p, 3);
                spanOffset += 4;
                p += 3;
            }
        }

        internal override void WriteBitmap(Stream stream)
        {
            // Writes exactly width × height × 3 bytes, leaving out any spare capacity a larger
            // array may have.
            stream.Write(bitmap, 0, pixelWidth * pixelHeight * 3);
        }

        internal override RgbaPixelStream GetRgbaStream()
        {
            return new RgbByteToRgbaStream(this);
        }

        internal override SurfacePixelStream GetEncoderStream() => new RgbByteStream(this);

        /// <summary>
        /// Capacity in bytes at three per pixel; e.g. a 300-byte array holds 10×10 or 5×20 but not
        /// 11×10.
        /// </summary>
        internal override bool CanHold(int width, int height) => (width * height * 3) <= bitmap.Length;

        internal override void SetBitmap(object newBitmap)
        {
            bitmap = (byte[]) newBitmap;
        }
    }
}
