/*
 * Stores one gray byte per pixel and exposes it as two-channel gray-plus-alpha data: reads append
 * alpha 0xFF, and writes keep only the gray byte and skip the alpha. CreateCompatibleSurface
 * returns a two-channel surface of another class, filled by interleaving each copied gray value
 * with an opaque alpha. WriteBitmap and the encoder stream emit the plain one-byte-per-pixel
 * buffer.
 */
using System;
using System.ComponentModel;
using System.IO;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Render.NetStandard;
using Mivoza.Pdf.Rendering.Core;

namespace Mivoza.Pdf.Rendering.RenderingSurfaces
{
    /// <summary>
    /// Represents a greyscale byte bitmap.
    /// </summary>
    public class PdfGrayscaleByteRenderingSurface : PdfRenderingSurface, IByteBitmapSurface
    {
        /// <summary>
        /// One gray byte per pixel, row-major with pixelWidth bytes per row.
        /// </summary>
        private Byte[] _buffer;

        /// <summary>
        /// Initializes new PdfGrayscaleByteBitmap.
        /// </summary>
        /// <param name="width">Width of the holder.</param>
        /// <param name="height">Height of the holder.</param>
        public PdfGrayscaleByteRenderingSurface(Int32 width, Int32 height)
            : this(0, 0, width, height)
        {
            // Set after the chained Initialize, which leaves hasAlphaChannel untouched.
            hasAlphaChannel = false;
        }

        /// <summary>
        /// Initializes new PdfGrayscaleByteBitmap.
        /// </summary>
        public PdfGrayscaleByteRenderingSurface()
        {
            Initialize(0, 0, 0, 0);
        }

        /// <summary>
        /// Initializes new PdfGrayscaleByteBitmap.
        /// </summary>
        internal PdfGrayscaleByteRenderingSurface(Int32 x, Int32 y, Int32 width, Int32 height)
        {
            Initialize(x, y, width, height);
        }

        /// <summary>
        /// Gets the matrix that holds the bytes of the bitmap.
        /// </summary>
        public Byte[] Bitmap
        {
            get
            {
                return _buffer;
            }
        }

        internal override void Initialize(Int32 x, Int32 y, Int32 width, Int32 height)
        {
            pixelWidth = width;
            pixelHeight = height;
            _buffer = new Byte[width * height];
            // Two channels because GetPixel and the span methods carry gray plus an alpha byte,
            // although the buffer stores only gray.
            channelCount = 2;
            colorSpace = new PdfGrayColorSpace();
            type = PdfRenderingSurfaceType.GrayscaleByte;
            Bounds = new BoundingBox(x, y, x + pixelWidth, y + pixelHeight);
        }

        internal override PdfRenderingSurface CreateSurfaceSharingBitmap()
        {
            // Shares the array; the clone keeps the zero width, height and bounds of the 0 by 0
            // surface it was built as.
            return new PdfGrayscaleByteRenderingSurface(0, 0) { _buffer = _buffer };
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            // The result keeps gray and alpha interleaved at two bytes per pixel, unlike this
            // surface's single byte.
            NChannelRenderingSurface surface = new NChannelRenderingSurface(x, y, width, height, 2);
            if (copyData)
            {
                for (int row = 0; row < height; row++)
                {
                    for (int column = 0; column < width; column++)
                    {
                        // With width = 4, row = 1 and column = 2, gray lands at (1 * 4 + 2) * 2 =
                        // 12 and the opaque alpha at 13; the source index is shifted by Bounds
                        // into local coordinates.
                        surface.Bitmap[(row * width + column) * 2] = _buffer[(((y - Bounds.Y1) + row) * pixelWidth) + (x - Bounds.X1 + column)];
                        surface.Bitmap[(row * width + column) * 2 + 1] = 0xFF;
                    }
                }
            }
            return surface;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(Int32 color)
        {
            for (int i = 0; i < _buffer.Length; i++)
            {
                // Only the low byte of color is used, so 0x12345678 fills every pixel with 0x78.
                _buffer[i] = (Byte)color;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override int GetPixel(int x, int y, byte[] color, int colorOffset)
        {
            // x and y are buffer-local; the method returns 2, the number of bytes written.
            color[colorOffset] = _buffer[y * pixelWidth + x];
            color[colorOffset + 1] = 0xFF;

            return channelCount;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetPixel(int x, int y, byte[] color, int colorOffset)
        {
            // Only the gray byte at colorOffset is kept; any alpha after it is ignored.
            _buffer[y * pixelWidth + x] = color[colorOffset];
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void GetSpan(int x, int y, int width, byte[] span, int spanOffset)
        {
            for (int i = 0; i < width; i++)
            {
                // The span uses two bytes per pixel while the buffer uses one.
                span[spanOffset] = _buffer[y * pixelWidth + x + i];
                span[spanOffset + 1] = 0xFF;
                spanOffset += 2;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetSpan(int x, int y, int width, byte[] span, int spanOffset)
        {
            for (int i = 0; i < width; i++)
            {
                _buffer[y * pixelWidth + x + i] = span[spanOffset];
                // Steps over the alpha byte of each input pixel.
                spanOffset += 2;
            }
        }

        internal override void WriteBitmap(Stream stream)
        {
            // Writes gray bytes only, without the alpha the accessors report.
            stream.Write(_buffer, 0, pixelWidth * pixelHeight);
        }

        internal override RgbaPixelStream GetRgbaStream()
        {
            return new GrayscaleToRgbaStream(this);
        }

        internal override SurfacePixelStream GetEncoderStream()
        {
            return new GrayscaleByteStream(this);
        }

        internal override Boolean CanHold(int width, int height)
        {
            // One byte per pixel, so a 6 by 4 request needs 24 bytes.
            return (width * height) <= this._buffer.Length;
        }

        internal override void SetBitmap(Object buffer)
        {
            _buffer = (Byte[])buffer;
        }
    }
}
