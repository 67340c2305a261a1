/*
 * Turns DCT (JPEG) encoded stream data into decoded output by passing the bytes to JpegDecoder.
 * The constructor decides once from the parameter dictionary whether the image is CMYK and stores
 * the answer in isCmyk, so Decode only hands that stored flag to BeginDecode before DecodeTo
 * writes the result.
 */
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using System.IO;

namespace Mivoza.Pdf.NetStandard
{
    internal class DctDecodeFilter
    {
        PdfCosDictionary decodeParameters;
        bool isCmyk;
        bool deployAspect;

        internal DctDecodeFilter(PdfCosDictionary decodeParameters)
        {
            this.decodeParameters = decodeParameters;
            // With null parameters isCmyk keeps its default false.
            if (this.decodeParameters != null)
            {
                this.decodeParameters.CleanPath("/ColorSpace", "");
                isCmyk = IsCmykColorSpace(this.decodeParameters);
            }
        }

        internal bool ExtractOnly { get { return deployAspect; } set { deployAspect = value; } }

        /// <summary>
        /// A name counts as CMYK when it is /DeviceCMYK or /CMYK. An array counts only when its
        /// first element is /ICCBased and its second is a stream whose /N, read through EditMenu
        /// with 0 as the second argument, equals 4. Anything else yields false.
        /// </summary>
        private bool IsCmykColorSpace(PdfCosDictionary parameters)
        {
            bool result = false;
            PdfCosName name = parameters[PdfNames.ColorSpace] as PdfCosName;
            if (name != null)
            {
                result = name.Value == "/DeviceCMYK" || name.Value == "/CMYK";
            }
            else
            {
                PdfCosArray colorSpace = parameters[PdfNames.ColorSpace] as PdfCosArray;
                if (colorSpace != null)
                {
                    if (colorSpace.Length > 0)
                    {
                        name = colorSpace[0] as PdfCosName;
                        if (name != null)
                        {
                            if (name.Value == "/ICCBased")
                            {
                                PdfCosStream iccStream = colorSpace[1] as PdfCosStream;
                                if (iccStream != null)
                                {
                                    result = iccStream.EditMenu(PdfNames.N, 0) == 4;
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        internal void Decode(Stream input, PdfStream output, bool flag)
        {
            // BeginDecode runs before DecodeTo and takes the flag fixed at construction; flag
            // reaches DecodeTo unchanged.
            JpegDecoder decoder = new JpegDecoder(input);
            decoder.BeginDecode(this.isCmyk);
            decoder.DecodeTo(output, flag);
        }
    }
}
