using System;
using System.ComponentModel;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Rendering.RenderingSurfaces;

namespace Mivoza.Pdf.Rendering.Core
{
    /// <summary>
    /// An image on its way to a surface: the pixels, in the image's colour components followed by
    /// alpha (a mask has a single channel).
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class GraphicImage
    {
        private PdfRenderingSurface image;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public GraphicImage(PdfRenderingSurface image)
        {
            this.image = image;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfRenderingSurface Image
        {
            get { return this.image; }
            set { this.image = value; }
        }

        /// <summary>
        /// Replaces the pixels by the same pixels in the given colour space: gray and alpha for a
        /// gray space, else R, G, B and alpha.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ConvertToColorSpace(PdfColorSpace colorSpace)
        {
            PdfColorSpace source = this.image.ColorSpace;
            int width = this.image.Width;
            int height = this.image.Height;
            int channels = this.image.ChannelCount;
            int components = source.ColorComponentCount;
            bool toGray = colorSpace.Type == PdfColorSpaceType.Gray;
            // An indexed pixel holds the palette index itself, every other component 0 to 255.
            bool isIndexed = source.Type == PdfColorSpaceType.Indexed;
            NChannelRenderingSurface result = new NChannelRenderingSurface(width, height, toGray ? 2 : 4);
            result.ColorSpace = colorSpace;

            byte[] pixel = new byte[Math.Max(channels, 5)];
            double[] values = new double[components];
            byte[] rgb = new byte[4];
            // An indexed space builds its colour table in Init before ConvertToRgb can read it.
            source.Init();
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    this.image.GetPixel(x, y, pixel, 0);
                    for (int i = 0; i < components; i++)
                    {
                        values[i] = isIndexed ? pixel[i] : pixel[i] / 255.0;
                    }

                    source.ConvertToRgb(values, 0, rgb, 0);
                    byte alpha = channels > components ? pixel[components] : (byte)255;
                    if (toGray)
                    {
                        rgb[0] = (byte)((rgb[0] * 77 + rgb[1] * 150 + rgb[2] * 29) >> 8);
                        rgb[1] = alpha;
                    }
                    else
                    {
                        rgb[3] = alpha;
                    }

                    result.SetPixel(x, y, rgb, 0);
                }
            }

            this.image = result;
        }

        /// <summary>
        /// Returns the image scaled down to width by height pixels, each one the mean of the source
        /// pixels it covers. The matrix and the offset stay with the caller, who still maps the
        /// unit square to the page.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public GraphicImage TransformImage(PdfMatrix matrix, int x, int y, int width, int height)
        {
            int sourceWidth = this.image.Width;
            int sourceHeight = this.image.Height;
            int channels = this.image.ChannelCount;
            NChannelRenderingSurface result = new NChannelRenderingSurface(width, height, channels);
            result.ColorSpace = this.image.ColorSpace;

            byte[] pixel = new byte[Math.Max(channels, 5)];
            int[] sum = new int[channels];
            for (int j = 0; j < height; j++)
            {
                int y0 = j * sourceHeight / height;
                int y1 = Math.Max(y0 + 1, (j + 1) * sourceHeight / height);
                for (int i = 0; i < width; i++)
                {
                    int x0 = i * sourceWidth / width;
                    int x1 = Math.Max(x0 + 1, (i + 1) * sourceWidth / width);
                    Array.Clear(sum, 0, channels);
                    for (int v = y0; v < y1; v++)
                    {
                        for (int u = x0; u < x1; u++)
                        {
                            this.image.GetPixel(u, v, pixel, 0);
                            for (int c = 0; c < channels; c++)
                            {
                                sum[c] += pixel[c];
                            }
                        }
                    }

                    int count = (x1 - x0) * (y1 - y0);
                    for (int c = 0; c < channels; c++)
                    {
                        pixel[c] = (byte)(sum[c] / count);
                    }

                    result.SetPixel(i, j, pixel, 0);
                }
            }

            return new GraphicImage(result);
        }
    }
}
