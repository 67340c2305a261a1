/*
 * Stores image bytes as a PDF image stream by Flate-compressing the whole input and declaring
 * FlateDecode so readers inflate it back. LoadImage writes only the data and the filter, and does
 * not write Width, Height or the other image entries.
 */
using System;
using System.IO;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics
{
    public class PdfRawImage : PdfImage
    {
        public PdfRawImage(Stream stream)
        {
            LoadImage(stream);
        }

        private void LoadImage(Stream stream)
        {
            CosStream.InternalStream = StreamFilters.FlateEncode(stream);
            // The filter entry must name the same compression applied above, or a reader would
            // treat the compressed bytes as raw samples.
            CosStream[PdfNames.Filter] = PdfNames.FlateDecode;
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
