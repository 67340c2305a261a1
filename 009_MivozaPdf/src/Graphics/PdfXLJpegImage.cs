/*
 * Wraps JPEG data from a caller's stream as a PDF image, keeping that stream as the data source of
 * a PdfCosSourceStream. The headers are read once to fill in the image dictionary. At save time
 * the OnStreamWrite handler hands the bytes to the document's security handler. disposeStream is
 * passed through to PdfCosSourceStream.
 */
using System;
using System.IO;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics
{
    public class PdfXLJpegImage : PdfImage
    {
        public PdfXLJpegImage(Stream stream)
            : this(stream, false)
        {
        }

        public PdfXLJpegImage(Stream stream, bool disposeStream)
        {
            if (stream == null) throw new ArgumentNullException(nameof(stream));
            LoadImage(stream, disposeStream);
        }

        private void LoadImage(Stream stream, bool disposeStream)
        {
            // The start position is saved because JpegDecoder reads from the same stream.
            // Restoring it afterwards leaves the stream where the image data begins, ready for the
            // later save.
            long position = stream.Position;
            PdfCosSourceStream pdfStream = new PdfCosSourceStream(stream, disposeStream);
            pdfStream.WriteData += OnStreamWrite;
            CosStream = pdfStream;
            CosStream[PdfNames.Subtype] = PdfNames.Image;
            CosStream[PdfNames.Filter] = PdfNames.DCTDecode;
            JpegDecoder window = new JpegDecoder(stream);
            bool value = window.ReadHeaders();
            stream.Position = position;
            int value2 = 0;
            int value3 = 1;
            // Same Decode rule as for in-memory JPEGs: Adobe four-component files get [1 0] per
            // channel to invert CMYK, and all others get [0 1].
            if (window.HasAdobeMarker && window.ComponentCount == 4)
            {
                value2 = 1;
                value3 = 0;
            }
            PdfCosArray pdfCosArray = new PdfCosArray();
            for (int i = 0; i < window.ComponentCount; i++)
            {
                pdfCosArray.Add(new PdfCosNumber(value2));
                pdfCosArray.Add(new PdfCosNumber(value3));
            }
            CosStream[PdfNames.Decode] = pdfCosArray;
            Rotation = (ExifOrientation)window.Orientation;
            // These go through the setters, so a zero width or height in the header throws
            // ArgumentOutOfRangeException.
            Width = window.Width;
            Height = window.Height;
            CosStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8.0);
            // Any other component count leaves ColorSpace unset here.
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

        /// <summary>
        /// Handles WriteData from the source stream. It passes the given output stream, the save
        /// context's stream and the length to the security handler's CopyEncrypted, so the image
        /// bytes go through the document's security handler at save time.
        /// </summary>
        private void OnStreamWrite(Stream output, SaveContext layout, long length)
        {
            layout.SecurityHandler.CopyEncrypted(output, layout.Stream, (int)length, 0);
        }
    }
}
