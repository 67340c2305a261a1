using System;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics
{
    ///<summary>
    /// Represents a soft image mask.
    ///</summary>
    public class PdfSoftMask : PdfStencilMask
    {
        /// <summary>
        ///  Represents a soft image mask with specified maskObject stream.
        /// </summary>
        /// <param name="sourceImage">The image from which the mask is created.</param> 
        public PdfSoftMask(PdfImage sourceImage)
        {
            if (sourceImage == null)
                throw new ArgumentNullException("Source image cannot be null.");

            if (sourceImage.ColorSpace == null)
                throw new ArgumentNullException("Source image colorspace cannot be null.");

            if (sourceImage.BitsPerComponent != 8 || sourceImage.ColorSpace.ColorComponentCount != 1)
                throw new ArgumentOutOfRangeException("sourceImage", "Soft masks can be created only from 8bpp images.");

            // Changes the color space of the caller's image, not a copy.
            sourceImage.ColorSpace = new PdfGrayColorSpace();
            maskObject = sourceImage.CosStream;
        }
    }
}
