using System.ComponentModel;
using Mivoza.Pdf.Content;

namespace Mivoza.Pdf.Rendering.Core.PixelProviders
{
    /// <summary>
    /// Reads the pixels of a decoded image: each pixel as its colour components scaled to 0-255
    /// (an indexed pixel keeps its palette index) followed by an opaque alpha byte; a mask gives
    /// one coverage byte, 255 where the mask paints.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PixelProvider
    {
        private PdfVisualImage image;
        private bool isMask;
        private byte[] samples;
        private int components;
        private int bitsPerComponent;
        private int stride;
        private int maxValue;
        private bool isIndexed;

        private PixelProvider(PdfVisualImage image, bool isMask)
        {
            this.image = image;
            this.isMask = isMask;
            this.components = (isMask || image.ColorSpace == null) ? 1 : image.ColorSpace.ColorComponentCount;
            this.bitsPerComponent = image.BitsPerComponent > 0 ? image.BitsPerComponent : 1;
            this.stride = (image.Width * this.components * this.bitsPerComponent + 7) / 8;
            this.maxValue = (1 << this.bitsPerComponent) - 1;
            this.isIndexed = !isMask && image.ColorSpace != null && image.ColorSpace.Type == Graphics.PdfColorSpaceType.Indexed;

            System.IO.MemoryStream data = new System.IO.MemoryStream();
            if (image.ImageStream != null)
            {
                image.ImageStream.WriteTo(data);
            }

            this.samples = data.ToArray();
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfVisualImage Image
        {
            get { return this.image; }
        }

        /// <summary>
        /// Gets whether the pixels are read as a mask.
        /// </summary>
        internal bool IsMask
        {
            get { return this.isMask; }
        }

        internal static PixelProvider Create(PdfVisualImage image, bool isMask)
        {
            return new PixelProvider(image, isMask);
        }

        /// <summary>
        /// Writes the pixel at (x, y) to color; samples past the end of the data read as 0.
        /// </summary>
        internal void GetPixel(int x, int y, byte[] color, int colorOffset)
        {
            for (int i = 0; i < this.components; i++)
            {
                int value = this.ReadSample(y * this.stride, x * this.components + i);
                if (this.isMask)
                {
                    // A stencil mask paints where its sample is 0; a soft mask gives its value.
                    value = this.image.IsImageMask ? (value == 0 ? 255 : 0) : value * 255 / this.maxValue;
                }
                else if (!this.isIndexed)
                {
                    value = value * 255 / this.maxValue;
                }

                color[colorOffset + i] = (byte)value;
            }

            if (!this.isMask)
            {
                color[colorOffset + this.components] = 255;
            }
        }

        internal void GetSpan(int x, int y, int width, byte[] span, int spanOffset)
        {
            int channels = this.isMask ? 1 : this.components + 1;
            for (int i = 0; i < width; i++)
            {
                this.GetPixel(x + i, y, span, spanOffset);
                spanOffset += channels;
            }
        }

        private int ReadSample(int rowOffset, int sampleIndex)
        {
            int bitOffset = sampleIndex * this.bitsPerComponent;
            int index = rowOffset + (bitOffset >> 3);
            if (index >= this.samples.Length)
            {
                return 0;
            }

            switch (this.bitsPerComponent)
            {
                case 8:
                    return this.samples[index];
                case 16:
                    return index + 1 < this.samples.Length ? ((this.samples[index] << 8) | this.samples[index + 1]) : 0;
                default:
                    int shift = 8 - (bitOffset & 7) - this.bitsPerComponent;
                    return (this.samples[index] >> shift) & this.maxValue;
            }
        }
    }
}
