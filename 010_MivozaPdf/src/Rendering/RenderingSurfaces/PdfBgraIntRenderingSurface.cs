using System;
using System.ComponentModel;
using System.IO;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Render.NetStandard;
using Mivoza.Pdf.Rendering.Core;

namespace Mivoza.Pdf.Rendering.RenderingSurfaces
{
    /// <summary>
    /// Represents a BGRA integer bitmap.
    /// </summary>
    public class PdfBgraIntRenderingSurface : PdfRenderingSurface, IIntBitmapSurface
    {
        /// <summary>
        /// One packed pixel per element: blue in bits 24-31, green in 16-23, red in 8-15 and alpha
        /// in 0-7.
        /// </summary>
        private Int32[] _buffer;

        /// <summary>
        /// Initializes new PdfBgrIntBitmap.
        /// </summary>
        /// <param name="width">Width of the holder.</param>
        /// <param name="height">Height of the holder.</param>
        public PdfBgraIntRenderingSurface(Int32 width, Int32 height)
            : this(0, 0, width, height)
        {
        }

        /// <summary>
        /// Initializes new PdfBgrIntBitmap.
        /// </summary>
        public PdfBgraIntRenderingSurface()
        {
            Initialize(0, 0, 0, 0);
        }

        /// <summary>
        /// Initializes new PdfBgrIntBitmap.
        /// </summary>
        internal PdfBgraIntRenderingSurface(Int32 x, Int32 y, Int32 width, Int32 height)
        {
            Initialize(x, y, width, height);
        }

        /// <summary>
        /// Initializes new PdfBgrIntBitmap.
        /// </summary>
        internal PdfBgraIntRenderingSurface(Int32[] buffer, Int32 x, Int32 y, Int32 width, Int32 height)
        {
            InitializeWithBuffer(buffer, x, y, width, height);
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
        /// Initializes new PdfBgrIntBitmap.
        /// </summary>
        /// <param name="x">Horizontal offset of the bitmap.</param>
        /// <param name="y">Vertical offset of the bitmap.</param>
        /// <param name="width">Width of the protected bitmap holder.</param>
        /// <param name="height">Height of the protected bitmap holder.</param>
        internal override void Initialize(Int32 x, Int32 y, Int32 width, Int32 height)
        {
            // Passing null makes InitializeWithBuffer allocate width * height elements.
            InitializeWithBuffer(null, x, y, width, height);
        }

        /// <summary>
        /// Initializes new PdfBgrIntBitmap.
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
            type = PdfRenderingSurfaceType.BgraInt;

            Bounds = new BoundingBox(x, y, x + pixelWidth, y + pixelHeight);
        }

        internal override PdfRenderingSurface CreateSurfaceSharingBitmap()
        {
            // The clone takes this surface's bounds and size and points at the same array, so
            // writes through either surface show in both.
            return new PdfBgraIntRenderingSurface(_buffer, Bounds.X1, Bounds.Y1, Width, Height);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            PdfBgraIntRenderingSurface surface = new PdfBgraIntRenderingSurface(x, y, width, height);

            if (copyData)
            {
                // copy rows
                for (int i = 0; i < height; i++)
                {
                    // The source index turns the region origin into this surface's local
                    // coordinates: with Bounds at (10, 20), pixelWidth = 100, x = 15, y = 25 and i =
                    // 0, the copy starts at 5 * 100 + 5 = 505.
                    Array.Copy(_buffer, (((y - Bounds.Y1) + i) * pixelWidth) + (x - Bounds.X1), surface._buffer, i * width, width);
                }
            }

            return surface;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(Int32 color)
        {
            // The packed value is stored unchanged, so it must already use this surface's
            // blue-high, alpha-low layout.
            for (int i = 0; i < _buffer.Length; i++)
            {
                _buffer[i] = color;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override int GetPixel(int x, int y, byte[] color, int colorOffset)
        {
            // Bits 8-15 go out as red, 16-23 as green, 24-31 as blue and 0-7 as alpha, giving R,
            // G, B, A order.
            var colorInt = _buffer[y * pixelWidth + x];

            color[colorOffset] = (byte)((colorInt >> 8) & 0xFF);
            color[colorOffset + 1] = (byte)((colorInt >> 16) & 0xFF);
            color[colorOffset + 2] = (byte)((colorInt >> 24) & 0xFF);
            color[colorOffset + 3] = (byte)(colorInt & 0xFF);

            return channelCount;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetPixel(int x, int y, byte[] color, int colorOffset)
        {
            // Caller R, G, B, A bytes are packed as blue << 24 | green << 16 | red << 8 | alpha,
            // the inverse of GetPixel.
            var le = (color[colorOffset + 2] << 24) +
                     (color[colorOffset + 1] << 16) +
                     (color[colorOffset] << 8) +
                     color[colorOffset + 3];

            _buffer[y * pixelWidth + x] = le;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void GetSpan(int x, int y, int width, byte[] span, int spanOffset)
        {
            for (int i = 0; i < width; i++)
            {
                GetPixel(x + i, y, span, spanOffset);
                spanOffset += 4;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetSpan(int x, int y, int width, byte[] span, int spanOffset)
        {
            int index = 0;
            while (width-- > 0)
            {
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
                    // Bytes come out in R, G, B, A order, the same layout GetPixel produces.
                    bytes[4 * j] = (Byte)((_buffer[i] >> 8) & 0xFF);
                    bytes[4 * j + 1] = (Byte)((_buffer[i] >> 16) & 0xFF);
                    bytes[4 * j + 2] = (Byte)((_buffer[i] >> 24) & 0xFF);
                    bytes[4 * j + 3] = (Byte)(_buffer[i] & 0xFF);

                    i++;
                    j++;
                }

                stream.Write(bytes, 0, j * 4);
                remaining -= blockSize;
                blockSize = Math.Min(8192, remaining);
            }
        }

        internal override RgbaPixelStream GetRgbaStream()
        {
            return new BgraIntToRgbaStream(this);
        }

        internal override SurfacePixelStream GetEncoderStream()
        {
            return new BgraIntToRgbaStream(this);
        }


        internal override Boolean CanHold(int width, int height)
        {
            return (width * height) <= this._buffer.Length;
        }

        internal override void SetBitmap(Object buffer)
        {
            _buffer = (Int32[])buffer;
        }
    }
}
