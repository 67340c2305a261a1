/*
 * Loads a PNG through PngFileReader, which builds the image stream dictionary. The image is then
 * given a unique name, and its typed color space is taken from that dictionary's /ColorSpace
 * entry.
 */
using System;
using System.IO;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics
{
    public class PdfPngImage : PdfImage
    {
        public PdfPngImage(Stream stream)
        {
            LoadImage(stream);
        }

        private void LoadImage(Stream stream)
        {
            PngFileReader pngFileReader = new PngFileReader();
            pngFileReader.Read(stream);
            // CosStream is replaced here, so the name and color space have to be set after this
            // call and not before it.
            CosStream = pngFileReader.CreateImageStream();
            string guid = Guid.NewGuid().ToString("N").ToUpper();
            CosStream[PdfNames.Name] = new PdfCosName("/Image_" + guid);
            // The field is filled from the /ColorSpace entry the reader produced rather than built
            // here.
            colorSpace = PdfColorSpace.CreateFromCosColorSpace(CosStream[PdfNames.ColorSpace]);
        }

        public override int Width
        {
            get
            {
                return CosStream.EditMenu("/Width", 0);
            }
            set
            {
                // Values of zero or below are rejected before the dictionary is touched, so a
                // failed set leaves the old /Width in place.
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException(nameof(Width), "Width cannot be less than or equal to zero.");
                }
                CosStream[PdfNames.Width] = new PdfCosNumber(value);
            }
        }

        public override int Height
        {
            get
            {
                return CosStream.EditMenu("/Height", 0);
            }
            set
            {
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException(nameof(Height), "Height cannot be less than or equal to zero.");
                }
                CosStream[PdfNames.Height] = new PdfCosNumber(value);
            }
        }
    }
}
