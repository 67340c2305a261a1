/*
 * Holds a one-bit-per-pixel image packed into bytes, with each row rounded up to whole bytes,
 * together with a binarization filter that defaults to Floyd-Steinberg dithering. Pixel data
 * enters the buffer through Clear, SetBitmap or direct use of Bitmap, and leaves it through
 * WriteBitmap or the stream from GetEncoderStream. CreateCompatibleSurface hands out a separate
 * two-channel surface rather than a view of these bits.
 */
using System;
using System.ComponentModel;
using System.IO;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Render.NetStandard;
using Mivoza.Pdf.Rendering.Core;
using Mivoza.Pdf.Rendering.Imaging;

namespace Mivoza.Pdf.Rendering.RenderingSurfaces
{
    /// <summary>
    /// Represents a black &amp; white byte bitmap.
    /// </summary>
    public class PdfBlackWhiteByteRenderingSurface : PdfRenderingSurface, IByteBitmapSurface
    {
        /// <summary>
        /// Packed rows of (pixelWidth + 7) / 8 bytes each.
        /// </summary>
        private Byte[] _buffer;
        /// <summary>
        /// Never null: Initialize installs a default and the setter rejects null.
        /// </summary>
        private PdfBinarizationFilter _binarizationFilter;

        /// <summary>
        /// Initializes new PdfCcittFaxBitmap.
        /// </summary>
        /// <param name="width">Width of the holder.</param>
        /// <param name="height">Height of the holder.</param>
        public PdfBlackWhiteByteRenderingSurface(Int32 width, Int32 height)
            : this(0, 0, width, height)
        {
        }

        /// <summary>
        /// Initializes new PdfCcittFaxBitmap.
        /// </summary>
        public PdfBlackWhiteByteRenderingSurface()
        {
            Initialize(0, 0, 0, 0);
        }

        /// <summary>
        /// Initializes new PdfCcittFaxBitmap.
        /// </summary>
        internal PdfBlackWhiteByteRenderingSurface(Int32 x, Int32 y, Int32 width, Int32 height)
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
        /// Gets or sets the binarization filter for the black-white image.
        /// </summary>
        public PdfBinarizationFilter BinarizationFilter
        {
            get
            {
                return _binarizationFilter;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("BinarizationFilter");
                }

                _binarizationFilter = value;
            }
        }

        internal override void Initialize(int x, int y, int width, int height)
        {
            hasAlphaChannel = false;
            // Runs on every Initialize, so re-initializing replaces a filter set through the
            // property.
            _binarizationFilter = new PdfFloydSteinbergDitheringFilter();

            pixelWidth = width;
            pixelHeight = height;
            // Rounds each row up to whole bytes: width 10 gives 2 bytes per row, so height 3 needs
            // 6 bytes.
            _buffer = new Byte[((width + 7) / 8) * height];
            // One gray channel per pixel, matching the gray color space set below.
            channelCount = 1;
            colorSpace = new PdfGrayColorSpace();
            type = PdfRenderingSurfaceType.BlackWhiteByte;
            Bounds = new BoundingBox(x, y, x + pixelWidth, y + pixelHeight);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
        {
            // The result is a fresh two-channel surface whatever copyData says, so no pixels are
            // carried over from this bitmap.
            return new NChannelRenderingSurface(x, y, width, height, 2);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(Int32 color)
        {
            for (int i = 0; i < _buffer.Length; i++)
            {
                // Only the low 8 bits of color are kept and each byte covers eight pixels, so 0xFF
                // sets every bit and 0 clears every bit, row padding included.
                _buffer[i] = (Byte)color;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override int GetPixel(int x, int y, byte[] color, int colorOffset)
        {
            return 0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetPixel(int x, int y, byte[] color, int colorOffset)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void GetSpan(int x, int y, int width, byte[] span, int spanOffset)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetSpan(int x, int y, int width, byte[] span, int spanOffset)
        {
        }

        internal override void WriteBitmap(Stream stream)
        {
            // Writes the packed buffer as is, including the padding bits at the end of each row.
            stream.Write(_buffer, 0, _buffer.Length);
        }

        internal override RgbaPixelStream GetRgbaStream()
        {
            // Returns null, so callers must handle that case; GetEncoderStream is the only stream
            // this surface provides.
            return null;
        }

        internal override SurfacePixelStream GetEncoderStream()
        {
            return new BlackWhiteByteStream(this);
        }

        internal override Boolean CanHold(int width, int height)
        {
            // Uses the same rounding as Initialize and compares only against the current array
            // length.
            return (((width + 7) / 8) * height) <= this._buffer.Length;
        }

        internal override void SetBitmap(Object buffer)
        {
            // Takes the caller's array as the packed bits without checking its size against
            // pixelWidth or pixelHeight.
            _buffer = (Byte[])buffer;
        }
    }
}
