/*
 * Keeps a bitmap of four bytes per pixel in blue, green, red, alpha order and presents it to
 * callers as RGBA, swapping the first and third bytes on every read and write while alpha passes
 * through unchanged. Initialize sizes the array to width * height * 4 and sets Bounds from the
 * given offset. CreateCompatibleSurface cuts a sub-region into a new surface of the same kind, and
 * WriteBitmap streams the whole image row by row in RGBA order. CreateSurfaceSharingBitmap and
 * SetBitmap let another surface or a caller's array stand behind the same accessors.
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
    /// Represents a BGRA byte bitmap.
    /// </summary>
    public class PdfBgraByteRenderingSurface : PdfRenderingSurface, IByteBitmapSurface
    {
        /// <summary>
        /// Four bytes per pixel in B, G, R, A order, pixelWidth * 4 bytes per row.
        /// </summary>
        private Byte[] _buffer;

        /// <summary>
        /// Initializes new PdfBgrIntBitmap.
        /// </summary>
        /// <param name="width">Width of the holder.</param>
        /// <param name="height">Height of the holder.</param>
        public PdfBgraByteRenderingSurface(Int32 width, Int32 height)
            : this(0, 0, width, height)
        {
        }

        /// <summary>
        /// Initializes new PdfBgrAByteBitmap.
        /// </summary>
        public PdfBgraByteRenderingSurface()
        {
            // Leaves a 0 by 0 surface with an empty array until Initialize or SetBitmap is called
            // again.
            Initialize(0, 0, 0, 0);
        }

        /// <summary>
        /// Initializes new PdfBgrAByteBitmap.
        /// </summary>
        internal PdfBgraByteRenderingSurface(Int32 x, Int32 y, Int32 width, Int32 height)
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
        /// Every call allocates a fresh zeroed array, so re-initializing discards earlier pixels;
        /// zeroed bytes read back as red, green, blue and alpha all 0.
        /// </summary>
        internal override void Initialize(Int32 x, Int32 y, Int32 width, Int32 height)
        {
            hasAlphaChannel = true;
            pixelWidth = width;
            pixelHeight = height;
            _buffer = new Byte[width * height * 4];
            channelCount = 4;
            colorSpace = new PdfRgbColorSpace();
            type = PdfRenderingSurfaceType.BgraByte;
            Bounds = new BoundingBox(x, y, x + pixelWidth, y + pixelHeight);
        }

        internal override PdfRenderingSurface CreateSurfaceSharingBitmap()
        {
            // Both surfaces share the array; the new one keeps zero size and bounds at the origin
            // because only the field is replaced.
            return new PdfBgraByteRenderingSurface(0, 0) { _buffer = _buffer };
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            // The new surface is placed at (x, y) in the same coordinate space as Bounds, so its
            // own local indexes start at zero.
            PdfBgraByteRenderingSurface surface = new PdfBgraByteRenderingSurface(x, y, width, height);
            if (copyData)
            {
                // Each pass copies one row of width * 4 bytes; the region must lie inside this
                // surface, or Array.Copy throws.
                for (int i = 0; i < height; i++)
                {
                    // Offsets are pixel indexes times 4: with Bounds at (0, 0), pixelWidth = 100, x =
                    // 3, y = 2 and i = 0, the copy starts at (2 * 100 + 3) * 4 = 812 and moves
                    // width * 4 bytes.
                    Array.Copy(_buffer, (((y - Bounds.Y1 + i) * pixelWidth) + (x - Bounds.X1)) * 4, surface._buffer, i * width * 4, width * 4);
                }
            }
            // Without copyData the new surface stays zeroed.
            return surface;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(Int32 color)
        {
            // Unpacks a 0xAARRGGBB value; 0xFF102030 writes blue 0x30, green 0x20, red 0x10 and
            // alpha 0xFF into every pixel.
            Byte alpha = (Byte)((color >> 24) & 0xFF);
            Byte red = (Byte)((color >> 16) & 0xFF);
            Byte green = (Byte)((color >> 8) & 0xFF);
            Byte blue = (Byte)(color & 0xFF);

            for (Int32 i = 0; i < _buffer.Length; i += 4)
            {
                _buffer[i] = blue;
                _buffer[i + 1] = green;
                _buffer[i + 2] = red;
                _buffer[i + 3] = alpha;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override int GetPixel(int x, int y, byte[] color, int colorOffset)
        {
            // The index is buffer-local: pixelWidth = 10, x = 2 and y = 1 give (10 + 2) * 4 = 48,
            // with red read from byte 50.
            var colorOffsetBgra = ((y * pixelWidth) + x) * 4;

            color[colorOffset] = _buffer[colorOffsetBgra + 2];
            color[colorOffset + 1] = _buffer[colorOffsetBgra + 1];
            color[colorOffset + 2] = _buffer[colorOffsetBgra];
            color[colorOffset + 3] = _buffer[colorOffsetBgra + 3];

            // Reports four channels, the number of bytes written to color.
            return channelCount;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetPixel(int x, int y, byte[] color, int colorOffset)
        {
            var colorOffsetBgra = ((y * pixelWidth) + x) * 4;

            _buffer[colorOffsetBgra] = color[colorOffset + 2];
            _buffer[colorOffsetBgra + 1] = color[colorOffset + 1];
            _buffer[colorOffsetBgra + 2] = color[colorOffset];
            _buffer[colorOffsetBgra + 3] = color[colorOffset + 3];
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void GetSpan(int x, int y, int width, byte[] span, int spanOffset)
        {
            // Span and buffer both advance four bytes per pixel; the run is not clipped to the
            // row, so x + width past pixelWidth continues into the next row.
            int offset = ((y * pixelWidth) + x) * 4;

            for (int i = 0; i < width; i++)
            {
                span[spanOffset] = _buffer[offset + 2];
                span[spanOffset + 1] = _buffer[offset + 1];
                span[spanOffset + 2] = _buffer[offset];
                span[spanOffset + 3] = _buffer[offset + 3];

                spanOffset += 4;
                offset += 4;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetSpan(int x, int y, int width, byte[] span, int spanOffset)
        {
            // Writes width pixels from an RGBA span starting at spanOffset, storing red in the
            // third byte and blue in the first of each group.
            int offset = ((y * pixelWidth) + x) * 4;

            while (width-- > 0)
            {
                _buffer[offset] = span[spanOffset + 2];
                _buffer[offset + 1] = span[spanOffset + 1];
                _buffer[offset + 2] = span[spanOffset];
                _buffer[offset + 3] = span[spanOffset + 3];
                spanOffset += 4;
                offset += 4;
            }
        }

        internal override void WriteBitmap(Stream stream)
        {
            int offset = 0;
            // One row of output is staged at a time, so memory use stays at pixelWidth * 4 bytes
            // whatever the height.
            Byte[] tempBuffer = new Byte[4 * pixelWidth];

            for (Int32 columnIndex, rowIndex = 0; rowIndex < pixelHeight; rowIndex++)
            {
                // Recomputed at the start of each row as rowIndex * pixelWidth * 4, the first byte
                // of that row.
                offset = (rowIndex * 4) * pixelWidth;

                for (columnIndex = 0; columnIndex < pixelWidth; columnIndex++)
                {
                    // Swaps blue and red so the stream receives R, G, B, A.
                    tempBuffer[4 * columnIndex] = _buffer[offset + 2];
                    tempBuffer[4 * columnIndex + 1] = _buffer[offset + 1];
                    tempBuffer[4 * columnIndex + 2] = _buffer[offset];
                    tempBuffer[4 * columnIndex + 3] = _buffer[offset + 3];
                    offset += 4;
                }
                // Each write emits exactly pixelWidth * 4 bytes, giving pixelHeight writes in all;
                // a zero-width surface writes empty rows.
                stream.Write(tempBuffer, 0, tempBuffer.Length);
            }
        }

        internal override RgbaPixelStream GetRgbaStream()
        {
            return new BgraByteToRgbaStream(this);
        }

        internal override SurfacePixelStream GetEncoderStream()
        {
            return new BgraByteToRgbaStream(this);
        }

        internal override Boolean CanHold(int width, int height)
        {
            // A 5 by 2 request needs 40 bytes; any larger array already held also passes.
            return (width * height * 4) <= this._buffer.Length;
        }

        internal override void SetBitmap(Object buffer)
        {
            // Width, height and Bounds are not updated, so the new array must fit the existing
            // layout.
            _buffer = (Byte[])buffer;
        }
    }
}
