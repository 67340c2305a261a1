using System;
using System.IO;
using Mivoza.Pdf.Rendering.Core;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Render.NetStandard;
using System.ComponentModel;

namespace Mivoza.Pdf.Rendering.RenderingSurfaces
{
	/// <exclude />
	/// <summary>
	/// Implementation of a multi channel image, basicly bitmap, although supports 1 channel as well.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
    public class NChannelRenderingSurface : PdfRenderingSurface, IByteBitmapSurface
    {
		byte[] strm; 

		/// <summary>
		/// Creates image bitmap with the supplied width, height and number of color components per pixel.
		/// </summary>
		/// <param name="width">Width of the image.</param>
		/// <param name="height">Height of the image.</param>
		/// <param name="channelCount">Number of color components (channels).</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public NChannelRenderingSurface(int width, int height, int channelCount) : this(0, 0, width, height, channelCount)
        {
        }

		/// <summary>
		/// Creates image bitmap with the supplied offset, width, height and number of color components per pixel.
		/// </summary>
		/// <param name="x">X offset of the image.</param>
		/// <param name="y">Y offset of the image.</param>
		/// <param name="width">Width of the image.</param>
		/// <param name="height">Height of the image.</param>
		/// <param name="channelCount">Number of color components (channels).</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public NChannelRenderingSurface(int x, int y, int width, int height, int channelCount)
		{
			this.pixelWidth = width;
			this.pixelHeight = height;
			// Bytes are stored row by row with interleaved channels. For example, 10 x 5 pixels
			// with 4 channels is 200 bytes.
			this.strm = new byte[width * height * channelCount];
			this.channelCount = channelCount;
			// Five channels are treated as CMYK and two as grey, each with a trailing channel.
			// Other counts leave the colour space unset.
			if (channelCount == 5)
				this.colorSpace = new PdfCmykColorSpace();
			if (channelCount == 2)
				this.colorSpace = new PdfGrayColorSpace();

            // Bounds are in page coordinates. Pixel accessors index from 0, so callers pass
            // coordinates relative to the surface.
            this.Bounds = new BoundingBox(x, y, x + this.pixelWidth, y + this.pixelHeight);
		}

		/// <summary>
		/// Gets the raw image bitmap bytes.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public byte[] Bitmap
		{
			get
			{
				return this.strm;
			}
		}

		/// <exclude/>
		internal override PdfRenderingSurface CreateSurfaceSharingBitmap()
		{
			// The result shares this byte array rather than copying it. Its size fields describe a
			// 0 x 1 surface with one channel, which do not match the data.
			return new NChannelRenderingSurface(0, 0, 1) { strm = this.strm };
		}

		/// <exclude/>
		/// <summary>
		/// Create a surface compatible with the current one.
		/// </summary>
		/// <param name="x">X offset in the page.</param>
		/// <param name="y">Y offset in the page.</param>
		/// <param name="width">New surface width.</param>
		/// <param name="height">New surface height.</param>
		/// <param name="copyData">Copy data from input for the new width and height.</param>
		/// <returns>Returns the newly created surface.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public override PdfRenderingSurface CreateCompatibleSurface(int x, int y, int width, int height, bool copyData)
		{
			NChannelRenderingSurface nchannelSurface = new NChannelRenderingSurface(x, y, width, height, this.channelCount);

			if (copyData)
			{
                for (int i = 0; i < height; i++)
                {
                    // Copies one row per pass from the matching region of this surface. For
                    // example, with a width of 100, 3 channels and an offset of (10, 20) from the
                    // bounds, the first row starts at (20*100+10)*3 = 6030.
                    Array.Copy(this.strm, ((y - this.Bounds.Y1 + i) * this.pixelWidth + (x - this.Bounds.X1)) * this.channelCount, nchannelSurface.strm, i * width * this.channelCount, width * this.channelCount);
                }
			}

			return nchannelSurface;
		}

		/// <exclude/>
		/// <summary>
		/// Sets the whole surface to the supplied color.
		/// </summary>
		/// <param name="color">Color to set, ARGB.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public override void Clear(int color)
		{
			// Only the low byte of the colour is written to every channel. For example, -1 makes
			// every byte 255.
			for (int i = 0; i < this.strm.Length; i++)
			{
				this.strm[i] = (byte) color;
			}
		}

		/// <exclude/>
		/// <summary>
		/// Gets the color of pixel at the supplied coordinates.
		/// </summary>
		/// <param name="x">X offset in the page.</param>
		/// <param name="y">Y offset in the page.</param>
		/// <param name="color">Output color array.</param>
		/// <param name="colorOffset">Color array initial index.</param>
		/// <returns>Pixel format for color.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public override int GetPixel(int x, int y, byte[] color, int colorOffset)
		{
			// There are no bounds checks. Coordinates outside the surface either read the wrong
			// pixel or throw from Array.Copy.
			int offset = (y * this.pixelWidth + x) * this.channelCount;
			Array.Copy(this.strm, offset, color, colorOffset, this.channelCount);

			return channelCount;
		}

		/// <exclude/>
		/// <summary>
		/// Sets the color of pixel at the supplied coordinates.
		/// </summary>
		/// <param name="x">X offset in the page.</param>
		/// <param name="y">Y offset in the page.</param>
		/// <param name="color">Color array.</param>
		/// <param name="colorOffset">Color array initial index.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetPixel(int x, int y, byte[] color, int colorOffset)
		{
			int offset = (y * this.pixelWidth + x) * this.channelCount;
			Array.Copy(color, colorOffset, this.strm, offset, this.channelCount);
		}

		/// <exclude/>
		/// <summary>
		/// Gets the pixel color at the supplied coordinates and span width.
		/// </summary>
		/// <param name="x">X offset in the page.</param>
		/// <param name="y">Y offset in the page.</param>
		/// <param name="width">Width of the surface.</param>
		/// <param name="span">Output color span.</param>
		/// <param name="spanOffset">Output color span initial index.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public override void GetSpan(int x, int y, int width, byte[] span, int spanOffset)
		{
			int offset = (y * this.pixelWidth + x) * this.channelCount;
			Array.Copy(this.strm, offset, span, spanOffset, width * this.channelCount);
		}

		/// <exclude/>
		/// <summary>
		/// Sets the pixel color at the supplied coordinates and span width.
		/// </summary>
		/// <param name="x">X offset in the page.</param>
		/// <param name="y">Y offset in the page.</param>
		/// <param name="width">Width of the surface.</param>
		/// <param name="span">Input color span.</param>
		/// <param name="spanOffset">Input color span initial index.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public override void SetSpan(int x, int y, int width, byte[] span, int spanOffset)
		{
			int offset = (y * this.pixelWidth + x) * this.channelCount;
			Array.Copy(span, spanOffset, this.strm, offset, width * this.channelCount);
		}

		/// <exclude/>
		internal override void WriteBitmap(Stream stream)
		{
			stream.Write(this.strm, 0, this.strm.Length);
		}

		/// <exclude/>
		internal override bool CanHold(int x1, int y1)
		{
			// Reports whether a bitmap of x1 by y1 pixels fits in the existing buffer, so the
			// buffer can be reused.
			return (x1 * y1 * this.channelCount <= this.strm.Length);
		}

        internal override void SetBitmap(object newBitmap)
        {
            // The size fields are not updated here, so the caller must supply an array that
            // matches them.
            this.strm = (byte[]) newBitmap;
        }
    }
}
