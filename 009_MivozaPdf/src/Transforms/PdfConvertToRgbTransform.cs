/*
 * Rewrites colour operators in a content stream into DeviceRGB equivalents and converts the images
 * it shows to RGB where it can. Two lists track the input's stroke and fill colour spaces for each
 * graphics-state level; q and Q push and pop them, and colour-space operators update their top
 * entries. Colour operators are then converted from the tracked space into three RGB operands.
 * Colour spaces resolved by name are cached per container. Image XObjects are replaced in the
 * container's resource dictionary, and inline images are converted inside their own operator.
 */
using System;
using System.Collections.Generic;
using Mivoza.Pdf.Content;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.Operators;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Imaging;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Transforms
{
    public class PdfConvertToRgbTransform : PdfPageTransform
    {
        /// <summary>
        /// The top entry is the colour space the input stream has set for stroking at the current
        /// q/Q depth; it starts as gray, the PDF initial colour space. The list is never emptied,
        /// so the [Count - 1] lookups below always find an entry.
        /// </summary>
        private List<PdfColorSpace> strokeColorSpaces;
        private List<PdfColorSpace> fillColorSpaces;
        /// <summary>
        /// Keyed first by container, then by colour space name, so a name resolved once through a
        /// container's resources is reused. The same name can mean different spaces in different
        /// containers.
        /// </summary>
        private Dictionary<PdfContentStreamContainer, Dictionary<PdfCosName, PdfColorSpace>> colorSpaceCache;
        /// <summary>
        /// Set to false after the first operator of the first run on this instance; nested runs do
        /// not reset it.
        /// </summary>
        private bool isFirstOperator;

        public PdfConvertToRgbTransform()
        {
            strokeColorSpaces = new List<PdfColorSpace>();
            strokeColorSpaces.Add(new PdfGrayColorSpace());
            fillColorSpaces = new List<PdfColorSpace>();
            fillColorSpaces.Add(new PdfGrayColorSpace());
            colorSpaceCache = new Dictionary<PdfContentStreamContainer, Dictionary<PdfCosName, PdfColorSpace>>();
            isFirstOperator = true;
        }

        protected override void TransformOperator(PdfContentStreamOperator input, List<PdfContentStreamOperator> output)
        {
            // Before the first operator, both stroke and fill are set to DeviceRGB black (three
            // zero components), so the three-component SC/sc operators produced later are valid in
            // the output. The tracked lists still hold gray, which is what the input has in
            // effect.
            if (isFirstOperator)
            {
                PdfSetStrokeColorSpaceOperator setStrokeColorSpaceOperator = new PdfSetStrokeColorSpaceOperator(PdfNames.DeviceRGB);
                output.Add(setStrokeColorSpaceOperator);
                PdfSetStrokeColorOperator setStrokeColorOperator = new PdfSetStrokeColorOperator(new double[3]);
                output.Add(setStrokeColorOperator);

                PdfSetFillColorSpaceOperator setFillColorSpaceOperator = new PdfSetFillColorSpaceOperator(PdfNames.DeviceRGB);
                output.Add(setFillColorSpaceOperator);
                PdfSetFillColorOperator setFillColorOperator = new PdfSetFillColorOperator(new double[3]);
                output.Add(setFillColorOperator);
                isFirstOperator = false;
            }
            if (input.Type == PdfContentStreamOperatorType.SaveGraphicsState)
            {
                // q copies the current space onto a new level, so a change made inside q...Q is
                // undone by the matching Q.
                strokeColorSpaces.Add(strokeColorSpaces[strokeColorSpaces.Count - 1]);
                fillColorSpaces.Add(fillColorSpaces[fillColorSpaces.Count - 1]);
            }
            else if (input.Type == PdfContentStreamOperatorType.RestoreGraphicsState)
            {
                // An unbalanced Q cannot remove the base level, which keeps whatever space was
                // last set at that depth.
                if (strokeColorSpaces.Count > 1)
                {
                    strokeColorSpaces.RemoveAt(strokeColorSpaces.Count - 1);
                }
                if (fillColorSpaces.Count > 1)
                {
                    fillColorSpaces.RemoveAt(fillColorSpaces.Count - 1);
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.SetStrokeColorSpace || input.Type == PdfContentStreamOperatorType.SetFillColorSpace)
            {
                PdfColorSpace colorSpace = null;
                PdfCosName colorSpaceID = null;
                PdfSetStrokeColorSpaceOperator strokeColorSpaceOp = input as PdfSetStrokeColorSpaceOperator;
                if (strokeColorSpaceOp != null)
                {
                    colorSpaceID = strokeColorSpaceOp.ColorSpaceID;
                }
                else
                {
                    PdfSetFillColorSpaceOperator fillColorSpaceOp = input as PdfSetFillColorSpaceOperator;
                    colorSpaceID = fillColorSpaceOp.ColorSpaceID;
                }
                // Context is the container being parsed, which changes during nested form and
                // pattern runs.
                if (!colorSpaceCache.ContainsKey(Context))
                {
                    colorSpaceCache[Context] = new Dictionary<PdfCosName, PdfColorSpace>();
                }
                Dictionary<PdfCosName, PdfColorSpace> specialColorSpaces = colorSpaceCache[Context];
                if (specialColorSpaces.ContainsKey(colorSpaceID))
                {
                    colorSpace = specialColorSpaces[colorSpaceID];
                }
                else if (colorSpaceID.Value == "/DeviceRGB" || colorSpaceID.Value == "/DeviceCMYK" || colorSpaceID.Value == "/DeviceGray" || colorSpaceID.Value == "/Pattern")
                {
                    colorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpaceID);
                }
                else
                {
                    PdfCosDictionary resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
                    if (resources != null)
                    {
                        PdfCosDictionary colorSpaceDict = resources[PdfNames.ColorSpace] as PdfCosDictionary;
                        if (colorSpaceDict != null)
                        {
                            PdfCosObject colorSpaceObj = colorSpaceDict[colorSpaceID];
                            if (colorSpaceObj != null)
                            {
                                colorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpaceObj);
                            }
                        }
                    }
                }
                if (colorSpace != null)
                {
                    // Indexed spaces are initialised here, before the colour operators call
                    // ConvertToRgb on them.
                    if (colorSpace.Type == PdfColorSpaceType.Indexed)
                    {
                        colorSpace.Init();
                    }
                    if (input.Type == PdfContentStreamOperatorType.SetStrokeColorSpace)
                    {
                        strokeColorSpaces[strokeColorSpaces.Count - 1] = colorSpace;
                        // A Pattern space keeps its original operator, so a following SCN that
                        // names a pattern still refers to a valid pattern space. Every other space
                        // is replaced by DeviceRGB in the output.
                        if (colorSpace.Type != PdfColorSpaceType.Pattern)
                        {
                            input = new PdfSetStrokeColorSpaceOperator(PdfNames.DeviceRGB);
                        }
                    }
                    else
                    {
                        fillColorSpaces[fillColorSpaces.Count - 1] = colorSpace;
                        if (colorSpace.Type != PdfColorSpaceType.Pattern)
                        {
                            input = new PdfSetFillColorSpaceOperator(PdfNames.DeviceRGB);
                        }
                    }
                    // The cache is written only after a successful resolve, so an unresolved name
                    // is looked up again the next time it appears.
                    specialColorSpaces[colorSpaceID] = colorSpace;
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.SetStrokeColor)
            {
                // SC operands are in the tracked space unless that space is RGB. ConvertToRgb
                // writes 0-255 bytes into workBuffer, which are scaled back to 0-1 operands; for
                // example, a byte of 255 becomes 1.0 and 51 becomes 0.2.
                if (strokeColorSpaces[strokeColorSpaces.Count - 1].Type != PdfColorSpaceType.Rgb)
                {
                    PdfSetStrokeColorOperator setStrokeColorOp = input as PdfSetStrokeColorOperator;
                    strokeColorSpaces[strokeColorSpaces.Count - 1].ConvertToRgb(setStrokeColorOp.ColorComponents, 0, workBuffer, 0);
                    double[] colorComponents = new double[3];
                    for (int i = 0; i < 3; i++)
                    {
                        colorComponents[i] = workBuffer[i] / 255.0;
                    }
                    input = new PdfSetStrokeColorOperator(colorComponents);
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.SetFillColor)
            {
                if (fillColorSpaces[fillColorSpaces.Count - 1].Type != PdfColorSpaceType.Rgb)
                {
                    PdfSetFillColorOperator setFillColorOp = input as PdfSetFillColorOperator;
                    fillColorSpaces[fillColorSpaces.Count - 1].ConvertToRgb(setFillColorOp.ColorComponents, 0, workBuffer, 0);
                    double[] colorComponents = new double[3];
                    for (int i = 0; i < 3; i++)
                    {
                        colorComponents[i] = workBuffer[i] / 255.0;
                    }
                    input = new PdfSetFillColorOperator(colorComponents);
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                if (strokeColorSpaces[strokeColorSpaces.Count - 1].Type != PdfColorSpaceType.Rgb)
                {
                    // SCN in a Pattern space names a pattern and is passed through unchanged, so
                    // ProcessOperator sees the same instance in the output and can rewrite a
                    // tiling pattern's content. Otherwise the operator becomes a plain SC with
                    // three components.
                    if (strokeColorSpaces[strokeColorSpaces.Count - 1].Type != PdfColorSpaceType.Pattern)
                    {
                        PdfSetStrokeColorNOperator setStrokeColorNOp = input as PdfSetStrokeColorNOperator;
                        strokeColorSpaces[strokeColorSpaces.Count - 1].ConvertToRgb(setStrokeColorNOp.ColorComponents, 0, workBuffer, 0);
                        double[] colorComponents = new double[3];
                        for (int i = 0; i < 3; i++)
                        {
                            colorComponents[i] = workBuffer[i] / 255.0;
                        }
                        input = new PdfSetStrokeColorOperator(colorComponents);
                    }
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.SetFillColorN)
            {
                // Same as the stroke case, with the two tests in the opposite order.
                if (fillColorSpaces[fillColorSpaces.Count - 1].Type != PdfColorSpaceType.Pattern)
                {
                    if (fillColorSpaces[fillColorSpaces.Count - 1].Type != PdfColorSpaceType.Rgb)
                    {
                        PdfSetFillColorNOperator setFillColorNOp = input as PdfSetFillColorNOperator;
                        fillColorSpaces[fillColorSpaces.Count - 1].ConvertToRgb(setFillColorNOp.ColorComponents, 0, workBuffer, 0);
                        double[] colorComponents = new double[3];
                        for (int i = 0; i < 3; i++)
                        {
                            colorComponents[i] = workBuffer[i] / 255.0;
                        }
                        input = new PdfSetFillColorOperator(colorComponents);
                    }
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.SetGrayStroke)
            {
                // Gray becomes three equal RGB components, for example 0.3 G becoming 0.3 0.3 0.3
                // RG. The tracked lists are not changed by this branch.
                PdfSetGrayStrokeOperator setGrayStrOp = input as PdfSetGrayStrokeOperator;
                input = new PdfSetRgbStrokeOperator(setGrayStrOp.G, setGrayStrOp.G, setGrayStrOp.G);
            }
            else if (input.Type == PdfContentStreamOperatorType.SetGrayFill)
            {
                PdfSetGrayFillOperator setGrayStrFil = input as PdfSetGrayFillOperator;
                input = new PdfSetRgbFillOperator(setGrayStrFil.G, setGrayStrFil.G, setGrayStrFil.G);
            }
            else if (input.Type == PdfContentStreamOperatorType.SetCmykStroke)
            {
                PdfSetCmykStrokeOperator setCmykStrokeOp = input as PdfSetCmykStrokeOperator;
                double[] colorComponents = new double[] { setCmykStrokeOp.C, setCmykStrokeOp.M, setCmykStrokeOp.Y, setCmykStrokeOp.K };
                // A fresh CMYK space converts the four operands, and its byte output is scaled
                // back to 0-1 as in the SC case.
                new PdfCmykColorSpace().ConvertToRgb(colorComponents, 0, workBuffer, 0);
                double[] rgbColors = new double[3];
                for (int i = 0; i < 3; i++)
                {
                    rgbColors[i] = workBuffer[i] / 255.0;
                }
                input = new PdfSetRgbStrokeOperator(rgbColors[0], rgbColors[1], rgbColors[2]);
            }
            else if (input.Type == PdfContentStreamOperatorType.SetCmykFill)
            {
                PdfSetCmykFillOperator setCmykFillOp = input as PdfSetCmykFillOperator;
                double[] colorComponents = new double[] { setCmykFillOp.C, setCmykFillOp.M, setCmykFillOp.Y, setCmykFillOp.K };
                new PdfCmykColorSpace().ConvertToRgb(colorComponents, 0, workBuffer, 0);
                double[] rgbColors = new double[3];
                for (int i = 0; i < 3; i++)
                {
                    rgbColors[i] = workBuffer[i] / 255.0;
                }
                input = new PdfSetRgbFillOperator(rgbColors[0], rgbColors[1], rgbColors[2]);
            }
            else if (input.Type == PdfContentStreamOperatorType.BeginImageData)
            {
                PdfBeginImageDataOperator beginImageDataOp = input as PdfBeginImageDataOperator;
                // The inline dictionary's colour space decides the work: gray images are left as
                // they are, and an image with no data is skipped. Unlike the XObject branch, RGB
                // inline images are not skipped here, so they also go through ConvertImageToRgb.
                PdfColorSpace imageColorSpace = PdfColorSpace.CreateFromCosColorSpace(beginImageDataOp.ImageDictionary[PdfNames.ColorSpace]);
                if (imageColorSpace != null)
                {
                    if (imageColorSpace.Type != PdfColorSpaceType.Gray)
                    {
                        if (beginImageDataOp.ImageData != null)
                        {
                            // The raw bytes are copied into a temporary stream built from the
                            // inline dictionary, so ConvertImageToRgb can treat them like an
                            // XObject. compress is false, so the result stays unfiltered.
                            PdfCosStream theStream = new PdfCosStream(beginImageDataOp.ImageDictionary.QuoteIcon);
                            theStream.InternalStream = new PdfBlockStream();
                            theStream.InternalStream.Write(beginImageDataOp.ImageData, 0, beginImageDataOp.ImageData.Length);
                            PdfCosStream newStream = ConvertImageToRgb(theStream, imageColorSpace, false);
                            // The decoded bytes and colour space of the returned stream are
                            // written back into the operator, which is then emitted like any
                            // other.
                            beginImageDataOp.ImageData = (newStream.DecodedStream as PdfBlockStream).ResolveDisk();
                            beginImageDataOp.ImageDictionary[PdfNames.ColorSpace] = newStream[PdfNames.ColorSpace];
                            // The data is written back decoded, so the filter entries are dropped.
                            beginImageDataOp.ImageDictionary[PdfNames.Filter] = null;
                            beginImageDataOp.ImageDictionary[PdfNames.DecodeParms] = null;
                        }
                    }
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.DisplayXObject)
            {
                // Only image XObjects are handled here. Form display operators fail the cast and
                // pass through unchanged, and ProcessOperator then recurses into them.
                PdfDisplayImageXObjectOperator displayXObjectOp = input as PdfDisplayImageXObjectOperator;
                if (displayXObjectOp != null)
                {
                    // The image is looked up by name in this container's /Resources /XObject; gray
                    // and RGB images are left as they are.
                    PdfCosDictionary resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
                    if (resources != null)
                    {
                        PdfCosDictionary xObjects = resources[PdfNames.XObject] as PdfCosDictionary;
                        if (xObjects != null)
                        {
                            PdfCosStream imageStream = xObjects[displayXObjectOp.ImageID] as PdfCosStream;
                            if (imageStream != null)
                            {
                                PdfColorSpace imageColorSpace = PdfColorSpace.CreateFromCosColorSpace(imageStream[PdfNames.ColorSpace]);
                                if (imageColorSpace != null)
                                {
                                    if (imageColorSpace.Type != PdfColorSpaceType.Gray)
                                    {
                                        if (imageColorSpace.Type != PdfColorSpaceType.Rgb)
                                        {
                                            PdfCosStream rgbImageStream = ConvertImageToRgb(imageStream, imageColorSpace, false);
                                            // Replacing the resource entry means every later
                                            // display of this name in the container reads the
                                            // converted stream.
                                            xObjects[displayXObjectOp.ImageID] = rgbImageStream;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // After any setup operators on the first call, exactly one operator is emitted per
            // input: the original or its replacement.
            output.Add(input);
        }

        protected override void CleanUp()
        {
            PdfCosDictionary resources = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
        }

        /// <summary>
        /// CalGray and CalRgb images are only relabelled as DeviceGray and DeviceRGB, with their
        /// data untouched. Indexed images with a base other than gray or RGB get an RGB lookup
        /// table, while their pixel indices stay the same. In these cases the same stream object is
        /// returned, modified in place. Indexed images whose base is gray or RGB are returned
        /// unchanged.
        /// </summary>
        private PdfCosStream ConvertImageToRgb(PdfCosStream imageStream, PdfColorSpace imageColorSpace, bool compress)
        {
            if (imageColorSpace.Type == PdfColorSpaceType.CalGray)
            {
                imageStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
            }
            else if (imageColorSpace.Type == PdfColorSpaceType.CalRgb)
            {
                imageStream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
            }
            else if (imageColorSpace.Type == PdfColorSpaceType.Indexed)
            {
                PdfIndexedColorSpace iColorSpace = imageColorSpace as PdfIndexedColorSpace;
                if (iColorSpace.BaseColorSpace.Type != PdfColorSpaceType.Gray)
                {
                    if (iColorSpace.BaseColorSpace.Type != PdfColorSpaceType.Rgb)
                    {
                        // The RGB table is read before BaseColorSpace is switched to RGB, and is
                        // then installed as the new ColorTable.
                        iColorSpace.Init();
                        byte[] rgbColorTable = iColorSpace.RgbColorTable;
                        iColorSpace.BaseColorSpace = new PdfRgbColorSpace();
                        iColorSpace.ColorTable = rgbColorTable;
                    }
                }
            }
            else
            {
                // Every other space is decoded and resampled into a new 8-bit RGB image; images of
                // another depth are kept as they are.
                PdfVisualImage image = PdfImageDecoder.Decode(imageStream, true);
                if (image.BitsPerComponent == 8)
                {
                    imageStream = CreateRgbImage(image, compress);
                }
            }
            return imageStream;
        }

        /// <summary>
        /// Builds an 8-bit DeviceRGB image one pixel at a time: ColorComponentCount bytes are read,
        /// scaled to 0-1, converted, and written as three bytes. With four components, every 4
        /// input bytes become 3 output bytes, so a 10 x 10 image of 400 bytes becomes 300.
        /// </summary>
        private PdfCosStream CreateRgbImage(PdfVisualImage image, bool compress)
        {
            PdfBlockStream newImageData = new PdfBlockStream();
            int colorComponents = image.ColorSpace.ColorComponentCount;
            if (image.BitsPerComponent == 8)
            {
                double[] inputColors = new double[colorComponents];
                // The loop ends at the first read shorter than a full pixel, so any trailing
                // partial data is dropped.
                while (image.ImageStream.Read(workBuffer, 0, colorComponents) == colorComponents)
                {
                    for (int i = 0; i < colorComponents; i++)
                    {
                        // Components are copied out of workBuffer first, because ConvertToRgb
                        // writes its output over the start of the same buffer.
                        inputColors[i] = workBuffer[i] / 255.0;
                    }
                    image.ColorSpace.ConvertToRgb(inputColors, 0, workBuffer, 0);
                    newImageData.Write(workBuffer, 0, 3);
                }
            }
            // Rewound so the data is read from the start when it is encoded or stored.
            newImageData.Position = 0;
            // Only these entries are set; nothing else from the source image dictionary is carried
            // over.
            PdfCosStream newImageContainer = new PdfCosStream();
            newImageContainer[PdfNames.Type] = PdfNames.XObject;
            newImageContainer[PdfNames.Subtype] = PdfNames.Image;
            newImageContainer[PdfNames.Width] = new PdfCosNumber(image.Width);
            newImageContainer[PdfNames.Height] = new PdfCosNumber(image.Height);
            newImageContainer[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
            newImageContainer[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
            // With compress set, the data is Flate-encoded and /Filter is set to match; otherwise
            // it is stored raw with no /Filter.
            if (compress)
            {
                newImageContainer[PdfNames.Filter] = PdfNames.FlateDecode;
                newImageContainer.InternalStream = StreamFilters.FlateEncode(newImageData);
            }
            else
            {
                newImageContainer.InternalStream = newImageData;
            }
            return newImageContainer;
        }
    }
}
