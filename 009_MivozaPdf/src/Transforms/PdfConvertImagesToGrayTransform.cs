/*
 * Rewrites the images drawn by a page's content stream so they use gray color. For each
 * image-drawing operator, TransformOperator finds the image by name in the XObject resources of
 * the current container. If its color space is set and is not DeviceGray, it decodes the image and
 * swaps in a Flate-compressed stream built by ConvertToGray. RGB and generic images become one
 * 8-bit luminance byte per pixel, while indexed images keep their samples and get a gray palette.
 * Every operator is passed through unchanged, so only the resources differ.
 */
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Content;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Imaging;
using Mivoza.Pdf.Graphics.Operators;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Transforms
{
    /// <summary>
    /// Represents a transformation which converts color images to gray color space.
    /// </summary>
    public class PdfConvertImagesToGrayTransform : PdfPageTransform
    {
        /// <summary>
        /// Inializes new instance of the <see cref="PdfConvertImagesToGrayTransform"/> class.
        /// </summary>
        public PdfConvertImagesToGrayTransform()
        {
        }
 
        protected override void TransformOperator(PdfContentStreamOperator input, System.Collections.Generic.List<PdfContentStreamOperator> output)
        {
            PdfDisplayImageXObjectOperator iaop = input as PdfDisplayImageXObjectOperator;

            if (iaop != null)
            {
                // A missing Resources dictionary, XObject dictionary or stream entry makes the
                // operator pass through untouched.
                PdfCosDictionary resourceSet = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;

                if (resourceSet != null)
                {
                    PdfCosDictionary xObjects = resourceSet[PdfNames.XObject] as PdfCosDictionary;

                    if (xObjects != null)
                    {
                        PdfCosStream image = xObjects[iaop.ImageID] as PdfCosStream;

                        if (image != null)
                        {
                            // Images with no ColorSpace entry yield the supplied default and are
                            // skipped. Once an image is replaced by a DeviceGray stream, later
                            // operators drawing the same name skip it too.
                            var cs = image.CleanPath("/ColorSpace", "");

                            if (cs != "" && cs != "/DeviceGray")
                            {
                                PdfVisualImage pdfimg = PdfImageDecoder.Decode(image, true);
                                PdfCosStream newImage = ConvertToGray(pdfimg);

                                // A null result, returned for unsupported bit depths, leaves the
                                // original image in place.
                                if (newImage != null)
                                {
                                    xObjects[iaop.ImageID] = newImage;
                                }
                            }
                        }
                    }
                }
            }

            // The operator still names the same resource key, which now points at the converted
            // stream.
            output.Add(input);
        }

        /// <summary>
        /// Dispatches on color space type: RGB and CalRGB are converted per pixel, CalGray is only
        /// relabeled, Indexed gets its palette converted, and any other type goes through the color
        /// space's own RGB conversion.
        /// </summary>
        private PdfCosStream ConvertToGray(PdfVisualImage image)
        {
            PdfCosStream grayImage = null;

            if (image.ColorSpace.Type == PdfColorSpaceType.Rgb || image.ColorSpace.Type == PdfColorSpaceType.CalRgb)
            {
                grayImage = ConvertRgbToGray(image);
            }
            else if (image.ColorSpace.Type == PdfColorSpaceType.CalGray)
            {
                // CalGray samples are already gray, so the decoded data is recompressed and
                // relabeled DeviceGray with no per-pixel work.
                grayImage = new PdfCosStream(image.CosStream.QuoteIcon);
                grayImage[PdfNames.Filter] = PdfNames.FlateDecode;
                // The data is freshly Flate-encoded, so decode parameters from the source filter
                // no longer apply.
                grayImage[PdfNames.DecodeParms] = null;
                grayImage[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                grayImage.InternalStream = StreamFilters.FlateEncode(image.ImageStream);
            }
            else if (image.ColorSpace.Type == PdfColorSpaceType.Indexed)
            {
                grayImage = ConvertIndexedToGray(image);
            }
            else
            {
                grayImage = ConvertOtherToGray(image);
            }

            return grayImage;
        }

        private PdfCosStream ConvertRgbToGray(PdfVisualImage image)
        {
            PdfBlockStream workStream = new PdfBlockStream();

            if (image.BitsPerComponent == 8)
            {
                byte[] rgb = new byte[3];

                // Reads one RGB triple per pass and stops at the first short read, so a trailing
                // partial pixel is dropped.
                while (image.ImageStream.Read(rgb, 0, 3) == 3)
                {
                    // The weights sum to 1.00, so the result stays within 0..255 and the 0.5
                    // rounds. Pure red gives 54.05, stored as 54, pure green gives 184 and white
                    // gives 255.
                    byte gray = (byte)(0.21 * rgb[0] + 0.72 * rgb[1] + 0.07 * rgb[2] + 0.5);
                    workStream.WriteByte(gray);
                }
            }
            else if (image.BitsPerComponent == 4)
            {
                // Each pair of pixels takes three bytes: the first pixel reads two and the second
                // one more, with tbyte carried between them. The variable first is reset at each
                // row start.
                bool first = true;
                byte tbyte = 0, rr = 0, gg = 0, bb = 0;

                for (int i = 0; i < image.Height; i++)
                {
                    first = true;
                    for (int j = 0; j < image.Width; j++)
                    {
                        if (first)
                        {
                            byte r = (byte)image.ImageStream.ReadByte();
                            tbyte = (byte)image.ImageStream.ReadByte();

                            // Each nibble moves into the high half and the low half is filled with
                            // ones. For bytes 0xAB, 0xCD, 0xEF, the first pixel gets 0xAF, 0xBF,
                            // 0xCF and the second gets 0xDF, 0xEF, 0xFF.
                            rr = (byte)(r | 15);
                            gg = (byte)(r << 4 | 15);
                            bb = (byte)(tbyte | 15);
                        }
                        else
                        {
                            byte b = (byte)image.ImageStream.ReadByte();

                            rr = (byte)(tbyte << 4 | 15);
                            gg = (byte)(b | 15);
                            bb = (byte)(b << 4 | 15);
                        }

                        byte gray = (byte)(0.21 * rr + 0.72 * gg + 0.07 * bb + 0.5);
                        workStream.WriteByte(gray);

                        first = !first;
                    }
                }
            }
            else
            {
                return null;
            }

            // Rewound so FlateEncode reads the gray bytes from the start.
            workStream.Position = 0;

            // BitsPerComponent is set to 8 because one byte is written per pixel even when the
            // source had 4 bits.
            PdfCosStream newStream = new PdfCosStream(image.CosStream.QuoteIcon)
                {
                    [PdfNames.Filter] = PdfNames.FlateDecode,
                    [PdfNames.DecodeParms] = null,
                    [PdfNames.ColorSpace] = PdfNames.DeviceGray,
                    [PdfNames.BitsPerComponent] = new PdfCosNumber(8d),
                    InternalStream = StreamFilters.FlateEncode(workStream)
                };

            return newStream;
        }

        private PdfCosStream ConvertIndexedToGray(PdfVisualImage image)
        {
            (image.ColorSpace as PdfIndexedColorSpace).Init();
            // The palette holds three bytes per entry, so a 768-byte table gives 256 gray entries,
            // weighted like the RGB path.
            byte[] coded = ((image.ColorSpace as PdfIndexedColorSpace)).RgbColorTable;

            byte[] gray = new byte[coded.Length / 3];

            for (int i = 0; i < gray.Length; i++)
            {
                gray[i] = (byte)(0.21 * coded[3*i] + 0.72 * coded[3 * i+1] + 0.07 * coded[3 * i+2] + 0.5);
            }

            // The samples are copied unchanged, so each index now selects its gray entry.
            PdfIndexedColorSpace indexcs = new PdfIndexedColorSpace();
            indexcs.BaseColorSpace = new PdfGrayColorSpace();
            indexcs.ColorCount = gray.Length;
            indexcs.ColorTable = gray;

            PdfCosStream newStream = new PdfCosStream(image.CosStream.QuoteIcon)
            {
                [PdfNames.Filter] = PdfNames.FlateDecode,
                [PdfNames.DecodeParms] = null,
                [PdfNames.ColorSpace] = indexcs.CosObject,
                InternalStream = StreamFilters.FlateEncode(image.ImageStream)
            };

            return newStream;
        }

        private PdfCosStream ConvertOtherToGray(PdfVisualImage image)
        {
            PdfBlockStream workStream = new PdfBlockStream();
            // The component count sets how many bytes form one pixel, for example 4 for a
            // four-component space.
            int cc = image.ColorSpace.ColorComponentCount;

            if (image.BitsPerComponent == 8)
            {
                double[] src = new double[cc];
                // workBuffer holds the raw pixel bytes, and after ConvertToRgb its first three
                // slots hold the RGB result.
                while (image.ImageStream.Read(workBuffer, 0, cc) == cc)
                {
                    for (int i = 0; i < cc; i++)
                    {
                        // Scales each byte into 0..1 before conversion, so 128 becomes about
                        // 0.502.
                        src[i] = (double)workBuffer[i] / 255d;
                    }

                    image.ColorSpace.ConvertToRgb(src, 0, workBuffer, 0);
                    byte gray = (byte)(0.21 * workBuffer[0] + 0.72 * workBuffer[1] + 0.07 * workBuffer[2] + 0.5);
                    workStream.WriteByte(gray);
                }
            }
            else
            {
                // Only 8-bit samples are handled here.
                return null;
            }

            workStream.Position = 0;

            PdfCosStream newStream = new PdfCosStream(image.CosStream.QuoteIcon)
            {
                [PdfNames.Filter] = PdfNames.FlateDecode,
                [PdfNames.DecodeParms] = null,
                [PdfNames.ColorSpace] = PdfNames.DeviceGray,
                [PdfNames.BitsPerComponent] = new PdfCosNumber(8d),
                InternalStream = StreamFilters.FlateEncode(workStream)
            };

            return newStream;
        }
    }
}
