using System;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics
{
    ///<summary>
    /// Represents a 1-bit image stencil mask.
    ///</summary>
    public class PdfStencilMask : PdfImageMask
    {
        ///<summary>
        ///Internal use only.
        ///</summary>
        protected PdfCosStream maskObject;

        ///<summary>
        ///Internal use only.
        ///</summary>
        protected PdfStencilMask()
        {
        }

        /// <summary>
        /// Creates instance of PdfStencilMask class.
        /// </summary>
        /// <param name="sourceImage">The image from which the mask is created.</param> 
        public PdfStencilMask(PdfImage sourceImage)
        {
            if (sourceImage == null)
                throw new ArgumentNullException("Source image cannot be null.");

            if (sourceImage.ColorSpace == null)
                throw new ArgumentNullException("Source image colorspace cannot be null.");

            if ((sourceImage.BitsPerComponent * sourceImage.ColorSpace.ColorComponentCount) != 1)
                throw new ArgumentOutOfRangeException("image", "Stencil masks can be created only from 1bpp images.");

            sourceImage.ColorSpace = new PdfGrayColorSpace();
            // Marks the caller's stream as an image mask, so the source image changes too.
            sourceImage.CosStream[PdfNames.ImageMask] = new PdfCosBoolean(true);

            maskObject = sourceImage.CosStream;
        }

        internal override PdfCosObject ToPdfCosObject()
        {
            return maskObject;
        }
    }
}
