/*
 * Stores an opaque image as three bytes per pixel in blue, green, red order and converts to and
 * from the four-byte RGBA layout that callers pass in. GetPixel, GetSpan and their setters reorder
 * the channels, supplying alpha 0xFF on reads and dropping it on writes. Initialize sizes the
 * buffer and sets Bounds from the offset. WriteBitmap and CanHold rely on the width * height * 3
 * layout, while SetBitmap or CreateSurfaceSharingBitmap can swap in another array.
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
    /// Represents a BGR byte bitmap.
    /// </summary>
    public class PdfBgrByteRenderingSurface : PdfRenderingSurface, IByteBitmapSurface
    {
        /// <summary>
        /// Three bytes per pixel in B, G, R order with no alpha, pixelWidth * 3 bytes per row.
        /// </summary>
        private Byte[] _buffer;

        /// <summary>
        /// Initializes new PdfBgrByteBitmap.
        /// </summary>
        /// <param name="width">Width of the holder.</param>
        /// <param name="height">Height of the holder.</param>
        public PdfBgrByteRenderingSurface(Int32 width, Int32 height)
            : this(0, 0, width, height)
        {
            // Runs after the chained constructor's Initialize, which does not set hasAlphaChannel
            // itself.
            hasAlphaChannel = false;
        }

        /// <summary>
        /// Initializes new PdfBgrByteBitmap.
        /// </summary>
        public PdfBgrByteRenderingSurface()
        {
            Initialize(0, 0, 0, 0);
        }

        /// <summary>
        /// Initializes new PdfBgrByteBitmap.
        /// </summary>
        internal PdfBgrByteRenderingSurface(Int32 x, Int32 y, Int32 width, Int32 height)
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

        /// <summary>
        /// Bounds spans from (x, y) to (x + width, y + height), so a surface at (5, 5) of size 10
        /// by 4 covers (5, 5)-(15, 9); channelCount is 4 because reads return RGBA.
        /// </summary>
        internal override void Initialize(Int32 x, Int32 y, Int32 width, Int32 height)
        {
            pixelWidth = width;
            pixelHeight = height;
            _buffer = new Byte[width * height * 3];
            channelCount = 4;
            colorSpace = new PdfRgbColorSpace();
            type = PdfRenderingSurfaceType.BgrByte;
            Bounds = new BoundingBox(x, y, x + pixelWidth, y + pixelHeight);
        }

        internal override PdfRenderingSurface CreateSurfaceSharingBitmap()
        {
            // The object initializer replaces the empty array of the 0 by 0 surface with this one,
            // so both surfaces write to the same bytes while the new one keeps zero width, height
            // and bounds.
            return new PdfBgrByteRenderingSurface(0, 0) { _buffer = _buffer };
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(Int32 color)
        {
            // The color is packed with alpha in bits 24-31, red in 16-23, green in 8-15 and blue
            // in 0-7; alpha is discarded, so 0x80336699 fills each pixel with blue 0x99, green
            // 0x66 and red 0x33.
            Byte red = (Byte)((color >> 16) & 0xFF);
            Byte green = (Byte)((color >> 8) & 0xFF);
            Byte blue = (Byte)(color & 0xFF);

            // Bytes are filled in blue, green, red order, matching GetPixel and SetPixel, which
            // treat offset 0 as blue.
            for (Int32 i = 0; i < _buffer.Length; i += 3)
            {
                _buffer[i] = blue;
                _buffer[i + 1] = green;
                _buffer[i + 2] = red;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override int GetPixel(int x, int y, byte[] color, int colorOffset)
        {
            // x and y are buffer-local and not offset by Bounds; with pixelWidth = 10, x = 2 and y
            // = 1 the pixel starts at (10 + 2) * 3 = 36.
            var colorOffsetRgb = ((y * pixelWidth) + x) * 3;

            color[colorOffset] = _buffer[colorOffsetRgb + 2];
            color[colorOffset + 1] = _buffer[colorOffsetRgb + 1];
            color[colorOffset + 2] = _buffer[colorOffsetRgb];
            color[colorOffset + 3] = 0xFF;

            return channelCount;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetPixel(int x, int y, byte[] color, int colorOffset)
        {
            var colorOffsetRgb = ((y * pixelWidth) + x) * 3;

            // The source alpha at colorOffset + 3 is not stored.
            _buffer[colorOffsetRgb] = color[colorOffset + 2];
            _buffer[colorOffsetRgb + 1] = color[colorOffset + 1];
            _buffer[colorOffsetRgb + 2] = color[colorOffset];
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void GetSpan(int x, int y, int width, byte[] span, int spanOffset)
        {
            // The span advances four bytes per pixel while the buffer advances three, and nothing
            // checks that x + width stays inside the row.
            int offset = ((y * pixelWidth) + x) * 3;

            for (int i = 0; i < width; i++)
            {
                span[spanOffset] = _buffer[offset + 2];
                span[spanOffset + 1] = _buffer[offset + 1];
                span[spanOffset + 2] = _buffer[offset];
                span[spanOffset + 3] = 0xFF;

                spanOffset += 4;
                offset += 3;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetSpan(int x, int y, int width, byte[] span, int spanOffset)
        {
            int offset = ((y * pixelWidth) + x) * 3;

            while (width-- > 0)
            {
                _buffer[offset] = span[spanOffset + 2];
                _buffer[offset + 1] = span[spanOffset + 1];
                _buffer[offset + 2] = span[spanOffset];
                spanOffset += 4;
                offset += 3;
            }
        }

        internal override void WriteBitmap(Stream stream)
        {
            // Writes pixels in their stored B, G, R order with no row padding.
            stream.Write(_buffer, 0, pixelWidth * pixelHeight * 3);
        }

        internal override RgbaPixelStream GetRgbaStream()
        {
            return new BgrByteToRgbaStream(this);
        }

        internal override SurfacePixelStream GetEncoderStream()
        {
            // The encoder stream is built from a different class than the stream GetRgbaStream
            // returns.
            return new BgrByteToRgbStream(this);
        }

        internal override Boolean CanHold(int width, int height)
        {
            // Only the array length is compared, so a larger buffer already held is reused; a 4 by
            // 3 request needs 36 bytes.
            return (width * height * 3) <= this._buffer.Length;
        }

        internal override void SetBitmap(Object buffer)
        {
            // The cast throws InvalidCastException for anything but a byte array; pixelWidth,
            // pixelHeight and Bounds are left unchanged.
            _buffer = (Byte[])buffer;
        }
    }
}
