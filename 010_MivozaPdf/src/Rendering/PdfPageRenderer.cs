using System;
using System.Collections.Generic;
using System.IO;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Imaging.Png;
using Mivoza.Pdf.Render.NetStandard;
using Mivoza.Pdf.Rendering.Core;
using Mivoza.Pdf.Rendering.RenderingSurfaces;

namespace Mivoza.Pdf.Rendering
{
    /// <summary>
    /// Renders one PDF page into an image.
    /// </summary>
    public class PdfPageRenderer
    {
        private PdfPage page;

        public PdfPageRenderer(PdfPage page)
        {
            if (page == null)
            {
                throw new ArgumentNullException("page");
            }

            this.page = page;
        }

        /// <summary>
        /// Gets the size in pixels of the page's visible box (crop box, else media box) at the
        /// given resolution, with width and height swapped for a page turned by 90 or 270 degrees.
        /// </summary>
        public PdfSize GetPageImageSize(double dpiX, double dpiY)
        {
            PdfStandardRectangle box = this.VisibleBox;
            double width = box.URX - box.LLX;
            double height = box.URY - box.LLY;
            if (Math.Abs(this.page.Rotation % 180) == 90)
            {
                double temp = width;
                width = height;
                height = temp;
            }

            return new PdfSize(Math.Ceiling(width * dpiX / 72), Math.Ceiling(height * dpiY / 72));
        }

        /// <summary>
        /// Creates a surface of the given kind with the page's size at the given resolution.
        /// </summary>
        public T CreateRenderingSurface<T>(double dpiX, double dpiY) where T : PdfRenderingSurface, new()
        {
            PdfSize size = this.GetPageImageSize(dpiX, dpiY);
            T surface = new T();
            surface.SetSize((int)size.Width, (int)size.Height);
            return surface;
        }

        /// <summary>
        /// Renders the page on settings.RenderingSurface, or on a new RGB byte surface when none is
        /// set, and returns that surface. A black-and-white surface is drawn as grayscale first and
        /// then binarized with its filter.
        /// </summary>
        public PdfRenderingSurface ConvertPageToImage(PdfRendererSettings settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }

            PdfRenderingSurface surface = settings.RenderingSurface;
            if (surface == null)
            {
                surface = this.CreateRenderingSurface<PdfRgbByteRenderingSurface>(settings.DpiX, settings.DpiY);
            }

            PdfBlackWhiteByteRenderingSurface blackWhiteSurface = surface as PdfBlackWhiteByteRenderingSurface;
            if (blackWhiteSurface != null)
            {
                surface = new PdfGrayscaleByteRenderingSurface(blackWhiteSurface.Width, blackWhiteSurface.Height);
            }

            PdfStandardRectangle box = this.VisibleBox;
            // The page's turn moves its box left of or above the origin (a quarter turn puts the
            // left edge on top); the surface is placed over the turned box.
            int width = (int)Math.Ceiling((box.URX - box.LLX) * settings.DpiX / 72);
            int height = (int)Math.Ceiling((box.URY - box.LLY) * settings.DpiY / 72);
            switch (((this.page.Rotation % 360) + 360) % 360)
            {
                case 90:
                    surface.SetLocation(-(int)Math.Ceiling((box.URY - box.LLY) * settings.DpiX / 72), 0);
                    break;
                case 180:
                    surface.SetLocation(-width, -height);
                    break;
                case 270:
                    surface.SetLocation(0, -(int)Math.Ceiling((box.URX - box.LLX) * settings.DpiY / 72));
                    break;
                default:
                    surface.SetLocation(0, 0);
                    break;
            }

            PdfTileRenderer tileRenderer = new PdfTileRenderer();
            tileRenderer.Init(surface, surface.Bounds, box, box, settings, this.page.Rotation);
            new PageContentRenderer(this.page).BuildRenderList(tileRenderer, surface.Width, surface.Height, settings, new Dictionary<string, string>());
            tileRenderer.Release();

            if (blackWhiteSurface != null)
            {
                blackWhiteSurface.Clear(0);
                blackWhiteSurface.BinarizationFilter.Binarize(surface as PdfGrayscaleByteRenderingSurface, blackWhiteSurface);
                surface = blackWhiteSurface;
            }

            return surface;
        }

        /// <summary>
        /// Records the page's drawing commands once, for PdfTileRenderer to draw any tile of the
        /// page from; the list carries the page rotation.
        /// </summary>
        public PdfRenderList CreateRenderList(PdfRendererSettings settings)
        {
            if (settings == null)
            {
                throw new ArgumentNullException("settings");
            }

            PdfSize size = this.GetPageImageSize(72, 72);
            PdfRenderNode root = new PageContentRenderer(this.page).BuildRenderList(null, size.Width, size.Height, settings, new Dictionary<string, string>());
            PdfRenderList renderList = new PdfRenderList(root);
            renderList.Rotation = this.page.Rotation;
            return renderList;
        }

        /// <summary>
        /// Renders the page as ConvertPageToImage(settings) does and writes the image to the
        /// stream as PNG.
        /// </summary>
        public void ConvertPageToImage(Stream stream, PdfRendererSettings settings)
        {
            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            PdfRenderingSurface surface = this.ConvertPageToImage(settings);
            PngEncoder encoder = new PngEncoder(surface.Width, surface.Height, surface.GetEncoderStream());
            if (surface.Type == PdfRenderingSurfaceType.BlackWhiteByte)
            {
                encoder.BitsPerComponent = 1;
            }

            encoder.Encode(stream);
        }

        private PdfStandardRectangle VisibleBox
        {
            get
            {
                return this.page.CropBox != null ? this.page.CropBox : this.page.MediaBox;
            }
        }
    }
}
