using System;
using System.ComponentModel;
using System.IO;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Render.NetStandard;
using Mivoza.Pdf.Rendering.Core;

namespace Mivoza.Pdf.Rendering.RenderingSurfaces
{
    /// <summary>
    /// Represents an ARGB integer bitmap.
    /// </summary>
    public class PdfArgbIntRenderingSurface : PdfRenderingSurface, IIntBitmapSurface
    {
        /// <summary>
        /// One packed pixel per element, stored row-major with pixelWidth elements per row; bits 24-31
        /// hold alpha, 16-23 red, 8-15 green and 0-7 blue.
        /// </summary>
        private Int32[] _buffer;

        /// <summary>
        /// Initializes new PdfArgbIntBitmap.
        /// </summary>
        /// <param name="width">Width of the holder.</param>
        /// <param name="height">Height of the holder.</param>
        public PdfArgbIntRenderingSurface(Int32 width, Int32 height)
            : this(0, 0, width, height)
        {
        }

        /// <summary>
        /// Initializes new PdfArgbIntBitmap.
        /// </summary>
        public PdfArgbIntRenderingSurface()
        {
            Initialize(0, 0, 0, 0);
        }

        /// <summary>
        /// Initializes new PdfArgbIntBitmap.
        /// </summary>
        internal PdfArgbIntRenderingSurface(Int32 x, Int32 y, Int32 width, Int32 height)
        {
            Initialize(x, y, width, height);
        }

        /// <summary>
        /// Initializes new PdfArgbIntBitmap over an existing buffer.
        /// </summary>
        /// <param name="bitmap">Buffer that holds the pixels of the bitmap.</param>
        /// <param name="x">Horizontal offset of the bitmap.</param>
        /// <param name="y">Vertical offset of the bitmap.</param>
        /// <param name="width">Width of the bitmap.</param>
        /// <param name="height">Height of the bitmap.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfArgbIntRenderingSurface(Int32[] bitmap, Int32 x, Int32 y, Int32 width, Int32 height)
        {
            InitializeWithBuffer(bitmap, x, y, width, height);
        }

        /// <summary>
        /// Gets the matrix that holds the bytes of the bitmap.
        /// </summary>
        public Int32[] Bitmap
        {
            get
            {
                return _buffer;
            }
        }

        /// <summary>
        /// Initializes new bitmap.
        /// </summary>
        /// <param name="x">Horizontal offset of the bitmap.</param>
        /// <param name="y">Vertical offset of the bitmap.</param>
        /// <param name="width">Width of the protected bitmap holder.</param>
        /// <param name="height">Height of the protected bitmap holder.</param>
        internal override void Initialize(Int32 x, Int32 y, Int32 width, Int32 height)
        {
            // The buffer length is width * height, so a 100 x 50 surface gets 5000 elements.
            InitializeWithBuffer(new Int32[width * height], x, y, width, height);
        }

        /// <summary>
        /// Initializes new bitmap.
        /// </summary>
        /// <param name="buffer">Bitmaps buffer.</param>
        /// <param name="x">Horizontal offset of the bitmap.</param>
        /// <param name="y">Vertical offset of the bitmap.</param>
        /// <param name="width">Width of the protected bitmap holder.</param>
        /// <param name="height">Height of the protected bitmap holder.</param>
        internal void InitializeWithBuffer(Int32[] buffer, Int32 x, Int32 y, Int32 width, Int32 height)
        {
            hasAlphaChannel = true;
            pixelWidth = width;
            pixelHeight = height;
            _buffer = buffer;

            // A null buffer means the surface allocates its own; a caller-supplied buffer is used
            // as given and its length is not checked against width * height.
            if (buffer == null)
            {
                _buffer = new Int32[width * height];
            }

            channelCount = 4;
            colorSpace = new PdfRgbColorSpace();
            type = PdfRenderingSurfaceType.ArgbInt;

            // Bounds are in the parent's coordinates: x = 10, y = 20, width = 100, height = 50
            // gives (10, 20, 110, 70).
            Bounds = new BoundingBox(x, y, x + pixelWidth, y + pixelHeight);
        }

        internal override PdfRenderingSurface CreateSurfaceSharingBitmap()
        {
            // The clone is built as 0 x 0 and then pointed at the same array, so writes through
            // either surface show in both.
            return new PdfArgbIntRenderingSurface(0, 0) { _buffer = _buffer };
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            PdfArgbIntRenderingSurface surface = new PdfArgbIntRenderingSurface(x, y, width, height);

            if (copyData)
            {
                // copy rows
                if (_buffer.Length >= surface.Bitmap.Length)
                {
                    for (int i = 0; i < height; i++)
                    {
                        // The source index turns the region origin into this surface's local
                        // coordinates: with Bounds at (10, 20), pixelWidth = 100, x = 15, y = 25 and i
                        // = 0, the copy starts at 5 * 100 + 5 = 505.
                        Array.Copy(_buffer, (((y - Bounds.Y1) + i) * pixelWidth) + (x - Bounds.X1), surface._buffer, i * width, width);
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
                _buffer[i] = color;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override int GetPixel(int x, int y, byte[] color, int colorOffset)
        {
            // The pixel is unpacked to four bytes in R, G, B, A order, the order SetPixel and the
            // span methods expect.
            var colorInt = _buffer[y * pixelWidth + x];

            color[colorOffset] = (byte)((colorInt >> 16) & 0xFF);
            color[colorOffset + 1] = (byte)((colorInt >> 8) & 0xFF);
            color[colorOffset + 2] = (byte)(colorInt & 0xFF);
            color[colorOffset + 3] = (byte)((colorInt >> 24) & 0xFF);

            return channelCount;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetPixel(int x, int y, byte[] color, int colorOffset)
        {
            // Input bytes are read in R, G, B, A order and packed as alpha << 24 | red << 16 |
            // green << 8 | blue.
            var colorInt = (color[colorOffset + 3] << 24) +
                         (color[colorOffset] << 16) +
                         (color[colorOffset + 1] << 8) +
                         color[colorOffset + 2];

            _buffer[y * pixelWidth + x] = colorInt;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void GetSpan(int x, int y, int width, byte[] span, int spanOffset)
        {
            for (int i = 0; i < width; i++)
            {
                var colorInt = _buffer[y * pixelWidth + x + i];

                span[spanOffset] = (byte)((colorInt >> 16) & 0xFF);
                span[spanOffset + 1] = (byte)((colorInt >> 8) & 0xFF);
                span[spanOffset + 2] = (byte)(colorInt & 0xFF);
                span[spanOffset + 3] = (byte)((colorInt >> 24) & 0xFF);

                spanOffset += 4;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetSpan(int x, int y, int width, byte[] span, int spanOffset)
        {
            int index = 0;
            while (width-- > 0)
            {
                // Each source pixel takes 4 bytes in the span, so pixel n starts at spanOffset + n
                // * 4.
                SetPixel(x + index, y, span, spanOffset + index * 4);
                index++;
            }
        }

        internal override void WriteBitmap(Stream stream)
        {
            // Pixels go out in blocks of up to 8192, which is 32768 bytes at 4 bytes each and
            // fills the scratch array exactly.
            Int32 blockSize = Math.Min(8192, _buffer.Length);
            Int32 remaining = _buffer.Length;
            Int32 i = 0;
            Int32 j = 0;
            Byte[] bytes = new Byte[32768];

            while (remaining > 0)
            {
                j = 0;

                for (Int32 index = 0; index < blockSize; index++)
                {
                    // Each pixel is written as R, G, B, A bytes, the same layout GetPixel
                    // produces.
                    bytes[4 * j] = (Byte)((_buffer[i] >> 16) & 0xFF);
                    bytes[4 * j + 1] = (Byte)((_buffer[i] >> 8) & 0xFF);
                    bytes[4 * j + 2] = (Byte)(_buffer[i] & 0xFF);
                    bytes[4 * j + 3] = (Byte)((_buffer[i] >> 24) & 0xFF);

                    i++;
                    j++;
                }

                stream.Write(bytes, 0, j * 4);
                remaining -= blockSize;
                // The last block may be shorter: 10000 pixels give one block of 8192 and one of
                // 1808, and remaining then reaches 0.
                blockSize = Math.Min(8192, remaining);
            }
        }

        internal override RgbaPixelStream GetRgbaStream()
        {
            return new ArgbIntToRgbaStream(this);
        }

        internal override SurfacePixelStream GetEncoderStream()
        {
            return new ArgbIntToRgbaStream(this);
        }

        internal override Boolean CanHold(int width, int height)
        {
            // Capacity is counted in elements, one per pixel.
            return (width * height) <= this._buffer.Length;
        }

        internal override void SetBitmap(Object buffer)
        {
            _buffer = (Int32[])buffer;
        }
    }
}
