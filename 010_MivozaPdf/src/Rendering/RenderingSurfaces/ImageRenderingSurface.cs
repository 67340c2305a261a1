using System;
using Mivoza.Pdf.Content;
using Mivoza.Pdf.Graphics;
using System.IO;
using Mivoza.Pdf.Rendering.Core;
using Mivoza.Pdf.Rendering.Core.PixelProviders;
using System.ComponentModel;

namespace Mivoza.Pdf.Rendering.RenderingSurfaces
{
	/// @exclude
	/// <summary>
	/// Wraps input PdfImage in an iterator class for access to the image data.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
    public class ImageRenderingSurface : PdfRenderingSurface
	{
        bool isMask; 
        PixelProvider pixelProvider; 

        bool interpolate; 

		/// <summary>
		/// Creates new instance of ImageRenderingSurface using the supplied PdfVisualImage object.
		/// </summary>
		/// <param name="image">PdfVisualImage which pixels are accessed.</param>
		/// <param name="isMask">Is it a mask channel.</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public ImageRenderingSurface(PdfVisualImage image, bool isMask)
		{
			this.isMask = isMask;
			// An ICC colour space is replaced by its alternate, so the channel count comes from a
			// device space.
			this.colorSpace = image.ColorSpace;

			if (image.ColorSpace != null)
			{
				if (image.ColorSpace.Type == PdfColorSpaceType.IccBased)
				{
					this.colorSpace = (image.ColorSpace as PdfIccColorSpace).AlternateColorSpace;
				}
			}

            pixelWidth = image.Width;
            pixelHeight = image.Height;
			// Without a colour space one channel is assumed. Non-mask images get one extra
			// channel, for example RGB gives 3 + 1 = 4.
			this.channelCount = (this.colorSpace != null) ? this.colorSpace.ColorComponentCount : 1;
			if (!isMask)
			{
				this.channelCount++;
			}
			
			this.Bounds = new BoundingBox(0, 0, pixelWidth, pixelHeight);

			this.interpolate = image.Interpolate;
            this.pixelProvider = PixelProvider.Create(image, isMask);
		}

		/// <summary>
		/// Gets the pixel data provider for this surface.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public PixelProvider PixelProvider
		{
			get
			{
				return pixelProvider;
			}
		}

		/// <summary>
		/// Gets if the input image should be interpolated.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public bool Interpolate
		{
			get
			{
				return this.interpolate;
			}
		}

		/// <exclude/>
		internal override PdfRenderingSurface CreateSurfaceSharingBitmap()
		{
            // The result wraps the same source image again, so pixels are re-read from the image
            // rather than copied from this surface.
            return new ImageRenderingSurface(pixelProvider.Image, isMask);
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
			// Grey or mask images get one channel and CMYK gets its own channel count. Everything
			// else falls back to 32-bit ARGB. copyData is ignored here, so new surfaces always start
			// empty.
			if (this.colorSpace == null || this.channelCount == 1)
			{
				return new SingleChannelRenderingSurface(x, y, width, height);
			}
			else if (this.colorSpace.Type == PdfColorSpaceType.Cmyk)
			{
				return new NChannelRenderingSurface(x, y, width, height, this.channelCount);
			}

			return new PdfArgbIntRenderingSurface(x, y, width, height);
		}

		/// <exclude/>
		/// <summary>
		/// Get the value of pixel at the given coordinates.
		/// </summary>
		/// <param name="x">X coordinate in the page.</param>
		/// <param name="y">Y coordinate in the page.</param>
		/// <param name="color">Output array for the resulting color.</param>
		/// <param name="colorOffset">Offset in output array.</param>
		/// <returns>Pixel format of the returned color.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public override int GetPixel(int x, int y, byte[] color, int colorOffset)
		{
			// Reading is delegated to the pixel provider. The return value is the channel count,
			// which includes the added alpha channel for non-masks.
			pixelProvider.GetPixel(x, y, color, colorOffset);
			return this.channelCount;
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
			pixelProvider.GetSpan(x, y, width, span, spanOffset);
		}

		/// <exclude/>
		internal override void WriteBitmap(Stream stream)
		{
			pixelProvider.Image.ImageStream.WriteTo(stream);
		}
		
		/// <exclude/>
		/// <summary>
		/// Returns a copy of this surface.
		/// </summary>
		/// <returns></returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public ImageRenderingSurface Copy()
		{
			// IsMask is passed where the constructor expects the mask flag.
			return new ImageRenderingSurface(new PdfVisualImage(this.pixelProvider.Image), this.pixelProvider.IsMask);
		}
	}
}
