/*
 * Builds a PDF image object from JPEG 2000 data. The whole input stream is copied into a block
 * stream held by CosStream, the JPXDecode filter is declared, and the image is given a random
 * name. Width and Height read and write the image dictionary directly.
 */
using System;
using System.IO;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics
{
    public class PdfJpeg2000Image : PdfImage
    {
        public PdfJpeg2000Image(Stream stream)
        {
            LoadImage(stream);
        }

        private void LoadImage(Stream stream)
        {
            // Copies in 64 KiB chunks until Read returns 0, so input of any length is taken whole,
            // including empty input.
            byte[] buffer = new byte[65536];
            CosStream.InternalStream = new PdfBlockStream();
            int read = stream.Read(buffer, 0, buffer.Length);
            while (read > 0)
            {
                CosStream.InternalStream.Write(buffer, 0, read);
                read = stream.Read(buffer, 0, buffer.Length);
            }
            CosStream[PdfNames.Filter] = PdfNames.JPXDecode;
            // Format "N" gives 32 hex digits with no hyphens, so the name is /Image_ followed by
            // 32 uppercase hex characters, distinct for each image.
            string guid = Guid.NewGuid().ToString("N").ToUpper();
            CosStream[PdfNames.Name] = new PdfCosName("/Image_" + guid);
        }

        public override int Width
        {
            get
            {
                return CosStream.EditMenu("/Width", 0);
            }
            set
            {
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
