/*
 * Wraps JPEG data as a PDF image without re-encoding it. The bytes become the stream data under
 * the DCTDecode filter, and JpegDecoder reads only the headers to fill in the Decode array,
 * orientation, size, bits per component and color space. A PdfBlockStream input is used as is, and
 * any other stream is copied first. The decoder runs after the data is in place because it reads
 * from CosStream's internal stream.
 */
using System;
using System.IO;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics
{
    public class PdfJpegImage : PdfImage
    {
        public PdfJpegImage(Stream stream)
        {
            LoadImage(stream);
        }

        private void LoadImage(Stream stream)
        {
            CosStream = new PdfCosStream();
            CosStream[PdfNames.Subtype] = PdfNames.Image;
            PdfBlockStream pdfBlockStream = stream as PdfBlockStream;
            if (pdfBlockStream != null)
            {
                CosStream.InternalStream = pdfBlockStream;
            }
            else
            {
                byte[] buffer = new byte[65536];
                CosStream.InternalStream = new PdfBlockStream();
                int read = stream.Read(buffer, 0, buffer.Length);
                while (read > 0)
                {
                    CosStream.InternalStream.Write(buffer, 0, read);
                    read = stream.Read(buffer, 0, buffer.Length);
                }
                // Rewinds the copy so JpegDecoder reads the headers from the first byte rather
                // than from the end of the written data.
                CosStream.InternalStream.Position = 0L;
            }
            CosStream[PdfNames.Filter] = PdfNames.DCTDecode;
            JpegDecoder window = new JpegDecoder(CosStream.InternalStream);
            window.ReadHeaders();
            // Decode defaults to [0 1] per component, while Adobe JPEGs with four components get
            // [1 0], which inverts each CMYK channel. For example, three components give [0 1 0 1
            // 0 1] and an Adobe CMYK file gives [1 0 1 0 1 0 1 0].
            int value = 0;
            int value2 = 1;
            if (window.HasAdobeMarker && window.ComponentCount == 4)
            {
                value = 1;
                value2 = 0;
            }
            PdfCosArray pdfCosArray = new PdfCosArray();
            int windowType = 0;
            while (windowType < window.ComponentCount)
            {
                pdfCosArray.Add(new PdfCosNumber(value));
                pdfCosArray.Add(new PdfCosNumber(value2));
                windowType++;
            }
            CosStream[PdfNames.Decode] = pdfCosArray;
            Rotation = (ExifOrientation)window.Orientation;
            // These go through the setters below, so a header reporting a width or height of 0
            // makes construction throw ArgumentOutOfRangeException.
            Width = window.Width;
            Height = window.Height;
            CosStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8.0);
            // A component count other than 1, 3 or 4 leaves ColorSpace unset by this method.
            switch (window.ComponentCount)
            {
                case 1:
                    ColorSpace = new PdfGrayColorSpace();
                    break;
                case 3:
                    ColorSpace = new PdfRgbColorSpace();
                    break;
                case 4:
                    ColorSpace = new PdfCmykColorSpace();
                    break;
            }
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
