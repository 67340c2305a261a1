using System;
using System.IO;
using System.ComponentModel;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Rendering.Core;
using Mivoza.Pdf.Render.NetStandard;

namespace Mivoza.Pdf.Rendering.RenderingSurfaces
{
	/// <exclude />
	/// <summary>
	/// Implementation of an argb (alpha, r, g, b) byte-based rendering surface.
	/// </summary>
	public class PdfArgbByteRenderingSurface : PdfRenderingSurface, IByteBitmapSurface
    {
		byte[] strm; 

        /// <summary>
        /// Creates image bitmap with the supplied width and height (ARGB).
        /// </summary>
        /// <param name="width">Width of the image.</param>
        /// <param name="height">Height of the image.</param>
        public PdfArgbByteRenderingSurface(int width, int height) : this(0, 0, width, height)
        {
        }

        /// <summary>
        /// Creates an empty image bitmap (ARGB).
        /// </summary>
        public PdfArgbByteRenderingSurface()
        {
            // An empty surface still has its format fields set, so it can be resized later through
            // Initialize.
            Initialize(0, 0, 0, 0);
        }

		/// <exclude/>
		internal PdfArgbByteRenderingSurface(int x, int y, int width, int height)
		{
			Initialize(x, y, width, height);
		}

		/// <exclude/>
		internal override void Initialize(int x, int y, int width, int height)
		{
			this.hasAlphaChannel = true;
			this.pixelWidth = width;
			this.pixelHeight = height;
			// Four bytes per pixel, stored in memory as A, R, G, B.
			this.strm = new byte[width * height * 4];
			this.channelCount = 4;
			this.colorSpace = new PdfRgbColorSpace();
			this.type = PdfRenderingSurfaceType.ArgbByte;

            this.Bounds = new BoundingBox(x, y, x + this.pixelWidth, y + this.pixelHeight);
		}

		/// <summary>
		/// Gets the raw image bitmap bytes.
		/// </summary>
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
            // The result shares this array while reporting a size of zero.
            return new PdfArgbByteRenderingSurface(0, 0, 0, 0) { strm = this.strm };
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
			PdfArgbByteRenderingSurface argbSurface = new PdfArgbByteRenderingSurface(x, y, width, height);

			if (copyData)
			{
                for (int i = 0; i < height; i++)
                {
                    // Same row copy as the multi-channel surface, with the pixel size fixed at 4.
                    System.Array.Copy(this.strm, ((y - this.Bounds.Y1 + i) * this.pixelWidth + (x - this.Bounds.X1)) * 4, argbSurface.strm, i * width * 4, width * 4);
                }
			}

			return argbSurface;
		}

		/// <exclude/>
		/// <summary>
		/// Sets the whole surface to the supplied color.
		/// </summary>
		/// <param name="color">Color to set, ARGB.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Clear(int color)
		{
			// Splits an int in ARGB form into its bytes. For example, 0xFF102030 gives A=255,
			// R=16, G=32, B=48.
			byte a = (byte) ((color >> 24) & 0xFF);
			byte r = (byte) ((color >> 16) & 0xFF);
			byte g = (byte) ((color >> 8) & 0xFF);
			byte b = (byte) (color & 0xFF);

			for (int i = 0; i < this.strm.Length; i += 4)
			{
				this.strm[i] = a;
				this.strm[i + 1] = r;
				this.strm[i + 2] = g;
				this.strm[i + 3] = b;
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
			int strmOffset = 4 * ((y * this.pixelWidth) + x);
			// Callers see RGBA order while storage is ARGB, so alpha moves from index 0 to index
			// 3. SetPixel and the span methods reverse this.
			color[colorOffset] = this.strm[strmOffset + 1];
			color[colorOffset + 1] = this.strm[strmOffset + 2];
			color[colorOffset + 2] = this.strm[strmOffset + 3];
			color[colorOffset + 3] = this.strm[strmOffset];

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
			int strmOffset = 4 * ((y * this.pixelWidth) + x);
			this.strm[strmOffset] = color[colorOffset + 3];
			this.strm[strmOffset + 1] = color[colorOffset];
			this.strm[strmOffset + 2] = color[colorOffset + 1];
			this.strm[strmOffset + 3] = color[colorOffset + 2];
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
			int strmOffset = 4 * ((y * this.pixelWidth) + x);
			// Copies width pixels from one row with no wrap check. A span past the row end
			// continues into the next row.
			while (width-- > 0)
			{
				span[spanOffset] = this.strm[strmOffset + 1];
				span[spanOffset + 1] = this.strm[strmOffset + 2];
				span[spanOffset + 2] = this.strm[strmOffset + 3];
				span[spanOffset + 3] = this.strm[strmOffset];
				spanOffset += 4;
				strmOffset += 4;
			}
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
			int strmOffset = 4 * ((y * this.pixelWidth) + x);
			while (width-- > 0)
			{
				this.strm[strmOffset] = span[spanOffset + 3];
				this.strm[strmOffset + 1] = span[spanOffset];
				this.strm[strmOffset + 2] = span[spanOffset + 1];
				this.strm[strmOffset + 3] = span[spanOffset + 2];
				spanOffset += 4;
				strmOffset += 4;
			}
		}

		/// <exclude/>
		internal override void WriteBitmap(Stream stream)
		{
            int pos = 0;
            // Rows are written out in RGBA order, one reused line buffer per row.
            byte[] currLine = new byte[this.pixelWidth * 4];
            for (int j = 0; j < this.pixelHeight; j++)
            {
                pos = j * this.pixelWidth * 4;
                for (int i = 0; i < this.pixelWidth; i++)
                {
                    currLine[i * 4] = this.strm[pos + 1];
                    currLine[i * 4 + 1] = this.strm[pos + 2];
                    currLine[i * 4 + 2] = this.strm[pos + 3];
                    currLine[i * 4 + 3] = this.strm[pos];
                    pos += 4;
                }
                stream.Write(currLine, 0, currLine.Length);					
            }
        }

        internal override RgbaPixelStream GetRgbaStream()
        {
            return new ArgbByteToRgbaStream(this);
        }

        internal override SurfacePixelStream GetEncoderStream()
        {
            return new ArgbByteToRgbaStream(this);
        }

        /// <exclude/>
        internal override bool CanHold(int x1, int y1)
        {
            // Reports whether an x1 by y1 ARGB bitmap fits in the current buffer.
            return (x1 * y1 * 4 <= this.strm.Length);
        }

        internal override void SetBitmap(object newBitmap)
        {
            this.strm = (byte[])newBitmap;
        }
    }
}
