/*
 * Rewrites a page's content stream so that colours and images come out in gray. TransformOperator
 * is called once per operator and keeps two stacks, for stroke and fill colour spaces, in step
 * with q/Q, so that later colour operands are read in the right space. Colour-space operators
 * switch to DeviceGray. Colour values are mapped to process colour and then to one luminance with
 * weights 0.21, 0.72 and 0.07. Inline and XObject images go through ConvertImageToGray, which
 * either rewrites an Indexed palette in place or builds a new 8-bit DeviceGray stream from the
 * decoded samples.
 */
using System;
using System.Collections.Generic;
using Mivoza.Pdf.Graphics.Operators;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Content;
using Mivoza.Pdf.NetStandard;
using Mivoza.Pdf.Imaging;

namespace Mivoza.Pdf.Transforms
{
	/// <summary>
	/// Works as a PdfPageTransform: each operator it gets is added to output, either unchanged or
	/// replaced by a gray equivalent.
	/// </summary>
	public class PdfConvertToGrayTransform : PdfPageTransform
	{
		/// <summary>
		/// Stack of current stroke colour spaces, top at the end. It starts with one gray entry and
		/// never drops below one, so the top can always be read.
		/// </summary>
		List<PdfColorSpace> strokeColorSpaces;
		/// <summary>
		/// Fill counterpart of strokeColorSpaces, kept by the same push and pop rules.
		/// </summary>
		List<PdfColorSpace> fillColorSpaces;
        /// <summary>
        /// Scratch buffer for ConvertToProcessColor, reused by every conversion in this class. Each
        /// result is read right after the call that filled it, before the next call overwrites it.
        /// </summary>
        double[] colorBuffer;


		/// <summary>
		/// Colour spaces already resolved, kept per content stream container and keyed by resource
		/// name, so each name is parsed once per container.
		/// </summary>
		Dictionary<PdfContentStreamContainer, Dictionary<PdfCosName, PdfColorSpace>> colorSpaceCache;

		/// <summary>
		/// Both stacks start as DeviceGray, the initial colour space of a content stream.
		/// </summary>
		public PdfConvertToGrayTransform()
		{
			strokeColorSpaces = new List<PdfColorSpace>();
			strokeColorSpaces.Add(new PdfGrayColorSpace());
			fillColorSpaces = new List<PdfColorSpace>();
			fillColorSpaces.Add(new PdfGrayColorSpace());
			colorSpaceCache = new Dictionary<PdfContentStreamContainer, Dictionary<PdfCosName, PdfColorSpace>>();
			colorBuffer = new double[8];
		}

		/// <summary>
		/// Dispatches on the operator type. Only the last branch that assigns input decides what is
		/// written, and an operator that is not handled passes through as it came.
		/// </summary>
		protected override void TransformOperator(PdfContentStreamOperator input, List<PdfContentStreamOperator> output)
		{
			// q duplicates the top entry so that changes made inside the q/Q pair are undone by
			// the matching Q.
			if (input.Type == PdfContentStreamOperatorType.SaveGraphicsState)
			{
				strokeColorSpaces.Add(strokeColorSpaces[strokeColorSpaces.Count - 1]);
				fillColorSpaces.Add(fillColorSpaces[fillColorSpaces.Count - 1]);
			}
			else if (input.Type == PdfContentStreamOperatorType.RestoreGraphicsState)
			{
				// An unbalanced Q never pops the base entry, so the top stays readable.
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
                // CS/cs: resolve the named space, record it on the matching stack and emit a
                // DeviceGray selection in its place.
                PdfColorSpace colorSpace = null;
                PdfCosName name = null;
                PdfSetStrokeColorSpaceOperator scsOP = input as PdfSetStrokeColorSpaceOperator;
                if (scsOP != null)
                {
                    name = scsOP.ColorSpaceID;
                }
                else
                {
                    name = (input as PdfSetFillColorSpaceOperator).ColorSpaceID;
                }
                // Entries are kept per container, since the same name can mean different spaces in
                // different resource dictionaries.
                if (!colorSpaceCache.ContainsKey(Context))
                {
                    colorSpaceCache[Context] = new Dictionary<PdfCosName, PdfColorSpace>();
                }
                Dictionary<PdfCosName, PdfColorSpace> dictionary = colorSpaceCache[Context];
                if (dictionary.ContainsKey(name))
                {
                    colorSpace = dictionary[name];
                }
                else if (name.Value == "/DeviceRGB" || name.Value == "/DeviceCMYK" || name.Value == "/DeviceGray" || name.Value == "/Pattern")
                {
                    colorSpace = PdfColorSpace.CreateFromCosColorSpace(name);
                }
                else
                {
                    PdfCosDictionary resources_dic = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
                    if (resources_dic != null)
                    {
                        PdfCosDictionary cs_dic = resources_dic[PdfNames.ColorSpace] as PdfCosDictionary;
                        if (cs_dic != null)
                        {
                            PdfCosObject cs = cs_dic[name];
                            if (cs != null)
                            {
                                colorSpace = PdfColorSpace.CreateFromCosColorSpace(cs);
                            }
                        }
                    }
                }
                // An unresolved name leaves both the stack and the operator unchanged.
                if (colorSpace != null)
                {
                    // Indexed spaces are initialised here so that later colour conversions can
                    // read the palette.
                    if (colorSpace.Type == PdfColorSpaceType.Indexed)
                    {
                        colorSpace.Init();
                    }
                    if (input.Type == PdfContentStreamOperatorType.SetStrokeColorSpace)
                    {
                        strokeColorSpaces[strokeColorSpaces.Count - 1] = colorSpace;
                        // A Pattern space keeps its original operator, and the SCN/scn branches
                        // leave pattern colours alone, so a pattern stays usable.
                        if (colorSpace.Type != PdfColorSpaceType.Pattern)
                        {
                            input = new PdfSetStrokeColorSpaceOperator(PdfNames.DeviceGray);
                        }
                    }
                    else
                    {
                        fillColorSpaces[fillColorSpaces.Count - 1] = colorSpace;
                        if (colorSpace.Type != PdfColorSpaceType.Pattern)
                        {
                            input = new PdfSetFillColorSpaceOperator(PdfNames.DeviceGray);
                        }
                    }
                    dictionary[name] = colorSpace;
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.SetStrokeColor)
            {
                PdfSetStrokeColorOperator ssOp = input as PdfSetStrokeColorOperator;
                // SC reads its operands in the space on top of the stroke stack. Example: for
                // DeviceRGB with 1 0 0, the gray value is 0.21 × 1 = 0.21.
                PdfColorSpace colorSpace = strokeColorSpaces[strokeColorSpaces.Count - 1];
                // Components are mapped into the shared eight-slot buffer in the space named by
                // ProcessColorSpaceType; only the first three or four slots are read below.
                colorSpace.ConvertToProcessColor(ssOp.ColorComponents, 0, colorBuffer, 0);
                double[] buff = new double[1];
                // If ProcessColorSpaceType is none of RGB, CMYK or gray, the gray value stays 0 and the
                // colour becomes black.
                if (colorSpace.ProcessColorSpaceType == PdfColorSpaceType.Rgb)
                {
                    buff[0] = 0.21 * colorBuffer[0] + 0.72 * colorBuffer[1] + 0.07 * colorBuffer[2];
                }
                else if (colorSpace.ProcessColorSpaceType == PdfColorSpaceType.Cmyk)
                {
                    double r = 0, g = 0, b = 0;
                    PdfColorUtility.ConvertCmykToRgb(colorBuffer, 0, ref r, ref g, ref b);
                    buff[0] = 0.21 * r + 0.72 * g + 0.07 * b;
                }
                else if (colorSpace.ProcessColorSpaceType == PdfColorSpaceType.Gray)
                {
                    buff[0] = colorBuffer[0];
                }
                // The current space is now DeviceGray, so one operand is all the replacement
                // needs.
                input = new PdfSetStrokeColorOperator(buff);
            }
            else if (input.Type == PdfContentStreamOperatorType.SetFillColor)
            {
                // Fill counterpart of the SC branch, using the fill stack.
                PdfSetFillColorOperator sfOp = input as PdfSetFillColorOperator;
                PdfColorSpace colorSpace = fillColorSpaces[fillColorSpaces.Count - 1];
                colorSpace.ConvertToProcessColor(sfOp.ColorComponents, 0, colorBuffer, 0);
                double[] buff = new double[1];
                if (colorSpace.ProcessColorSpaceType == PdfColorSpaceType.Rgb)
                {
                    buff[0] = 0.21 * colorBuffer[0] + 0.72 * colorBuffer[1] + 0.07 * colorBuffer[2];
                }
                else if (colorSpace.ProcessColorSpaceType == PdfColorSpaceType.Cmyk)
                {
                    double r = 0, g = 0, b = 0;
                    PdfColorUtility.ConvertCmykToRgb(colorBuffer, 0, ref r, ref g, ref b);
                    buff[0] = 0.21 * r + 0.72 * g + 0.07 * b;
                }
                else if (colorSpace.ProcessColorSpaceType == PdfColorSpaceType.Gray)
                {
                    buff[0] = colorBuffer[0];
                }
                input = new PdfSetFillColorOperator(buff);
            }
            else if (input.Type == PdfContentStreamOperatorType.SetStrokeColorN)
            {
                // SCN: when the current space is not a Pattern, the operands are converted as for
                // SC and the operator becomes a one-operand SC.
                PdfSetStrokeColorNOperator SsnOp = input as PdfSetStrokeColorNOperator;
                PdfColorSpace colorSpace = strokeColorSpaces[strokeColorSpaces.Count - 1];
                if (colorSpace.Type != PdfColorSpaceType.Pattern)
                {
                    colorSpace.ConvertToProcessColor(SsnOp.ColorComponents, 0, colorBuffer, 0);
                    double[] buff = new double[1];
                    if (colorSpace.ProcessColorSpaceType == PdfColorSpaceType.Rgb)
                    {
                        buff[0] = 0.21 * colorBuffer[0] + 0.72 * colorBuffer[1] + 0.07 * colorBuffer[2];
                    }
                    else if (colorSpace.ProcessColorSpaceType == PdfColorSpaceType.Cmyk)
                    {
                        double r = 0, g = 0, b = 0;
                        PdfColorUtility.ConvertCmykToRgb(colorBuffer, 0, ref r, ref g, ref b);
                        buff[0] = 0.21 * r + 0.72 * g + 0.07 * b;
                    }
                    else if (colorSpace.ProcessColorSpaceType == PdfColorSpaceType.Gray)
                    {
                        buff[0] = colorBuffer[0];
                    }
                    input = new PdfSetStrokeColorOperator(buff);
                }


            }
            else if (input.Type == PdfContentStreamOperatorType.SetFillColorN)
            {
                // Fill counterpart of the SCN branch. Pattern fills pass through unchanged.
                PdfSetFillColorNOperator sfnOp = input as PdfSetFillColorNOperator;
                PdfColorSpace colorSpace = fillColorSpaces[fillColorSpaces.Count - 1];
                if (colorSpace.Type != PdfColorSpaceType.Pattern)
                {
                    colorSpace.ConvertToProcessColor(sfnOp.ColorComponents, 0, colorBuffer, 0);
                    double[] buff = new double[1];
                    if (colorSpace.ProcessColorSpaceType == PdfColorSpaceType.Rgb)
                    {
                        buff[0] = 0.21 * colorBuffer[0] + 0.72 * colorBuffer[1] + 0.07 * colorBuffer[2];
                    }
                    else if (colorSpace.ProcessColorSpaceType == PdfColorSpaceType.Cmyk)
                    {
                        double r = 0, g = 0, b = 0;
                        PdfColorUtility.ConvertCmykToRgb(colorBuffer, 0, ref r, ref g, ref b);
                        buff[0] = 0.21 * r + 0.72 * g + 0.07 * b;
                    }
                    else if (colorSpace.ProcessColorSpaceType == PdfColorSpaceType.Gray)
                    {
                        buff[0] = colorBuffer[0];
                    }
                    input = new PdfSetFillColorOperator(buff);
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.SetCmykStroke)
            {
                // K is replaced by G. CMYK goes through RGB first so that gray follows the same
                // luminance weights as the other paths.
                PdfSetCmykStrokeOperator scsOp = input as PdfSetCmykStrokeOperator;
                double[] comps = new double[] { scsOp.C, scsOp.M, scsOp.Y, scsOp.K };
                double r = 0, g = 0, b = 0;
                PdfColorUtility.ConvertCmykToRgb(comps, 0, ref r, ref g, ref b);
                input = new PdfSetGrayStrokeOperator(0.21 * r + 0.72 * g + 0.07 * b);
            }
            else if (input.Type == PdfContentStreamOperatorType.SetCmykFill)
            {
                // Example: 0 0 0 1 k is pure black, so whatever RGB the utility gives for full K
                // is weighted down to one value for g.
                PdfSetCmykFillOperator sfOp = input as PdfSetCmykFillOperator;
                double[] comps = new double[] { sfOp.C, sfOp.M, sfOp.Y, sfOp.K };
                double r = 0, g = 0, b = 0;
                PdfColorUtility.ConvertCmykToRgb(comps, 0, ref r, ref g, ref b);
                input = new PdfSetGrayFillOperator((0.21 * r + 0.72 * g + 0.07 * b));
            }
            else if (input.Type == PdfContentStreamOperatorType.SetRgbStroke)
            {
                // RG becomes G directly. Example: 0 1 0 gives 0.72, and 1 1 1 gives 1.0, because
                // the weights add up to 1.
                PdfSetRgbStrokeOperator ssOp = input as PdfSetRgbStrokeOperator;
                input = new PdfSetGrayStrokeOperator(0.21 * ssOp.R + 0.72 * ssOp.G + 0.07 * ssOp.B);
            }
            else if (input.Type == PdfContentStreamOperatorType.SetRgbFill)
            {
                PdfSetRgbFillOperator rfOp = input as PdfSetRgbFillOperator;
                input = new PdfSetGrayFillOperator(0.21 * rfOp.R + 0.72 * rfOp.G + 0.07 * rfOp.B);
            }
            else if (input.Type == PdfContentStreamOperatorType.BeginImageData)
            {
                // Inline image: the image is converted only when its colour space resolves and is
                // not already gray.
                PdfBeginImageDataOperator biOp = input as PdfBeginImageDataOperator;
                PdfColorSpace colorSpace = PdfColorSpace.CreateFromCosColorSpace(biOp.ImageDictionary[PdfNames.ColorSpace]);
                if (colorSpace != null && colorSpace.Type != PdfColorSpaceType.Gray)
                {
                    if (biOp.ImageData != null)
                    {
                        // The inline data is wrapped in a temporary stream built from the image
                        // dictionary, so it can go through the same path as an XObject. compress
                        // is false because the data goes back into the operator uncompressed.
                        PdfCosStream image = new PdfCosStream(biOp.ImageDictionary.QuoteIcon);
                        image.InternalStream = new PdfBlockStream();
                        image.InternalStream.Write(biOp.ImageData, 0, biOp.ImageData.Length);
                        PdfCosStream gray_image = ConvertImageToGray(image, colorSpace, false);
                        biOp.ImageData = (gray_image.DecodedStream as PdfBlockStream).ResolveDisk();
                        biOp.ImageDictionary[PdfNames.ColorSpace] = gray_image[PdfNames.ColorSpace];
                        // The data is written back decoded, so the filter entries are dropped, and
                        // /Decode goes with a converted image, whose samples already have it applied.
                        biOp.ImageDictionary[PdfNames.Filter] = null;
                        biOp.ImageDictionary[PdfNames.DecodeParms] = null;
                        biOp.ImageDictionary[PdfNames.Decode] = gray_image[PdfNames.Decode];
                    }
                }
            }
            else if (input.Type == PdfContentStreamOperatorType.DisplayXObject)
            {
                // Only image XObjects are cast here; any other Do gets null from the cast and
                // passes through unchanged.
                PdfDisplayImageXObjectOperator diOp = input as PdfDisplayImageXObjectOperator;
                if (diOp != null)
                {
                    PdfCosDictionary resources_dic = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
                    if (resources_dic != null)
                    {
                        PdfCosDictionary xobject_dic = resources_dic[PdfNames.XObject] as PdfCosDictionary;
                        if (xobject_dic != null)
                        {
                            // The gray image takes the place of the entry in the XObject resources
                            // dictionary, so every later Do that uses the same name draws the gray
                            // version.
                            PdfCosStream image = xobject_dic[diOp.ImageID] as PdfCosStream;
                            if (image != null)
                            {
                                PdfColorSpace colorSpace = PdfColorSpace.CreateFromCosColorSpace(image[PdfNames.ColorSpace]);
                                if (colorSpace != null)
                                {
                                    if (colorSpace.Type != PdfColorSpaceType.Gray)
                                    {
                                        // XObjects are Flate-compressed, because they are stored
                                        // as separate streams.
                                        PdfCosStream gray_image = ConvertImageToGray(image, colorSpace, true);
                                        xobject_dic[diOp.ImageID] = gray_image;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            output.Add(input);
        }

		/// <summary>
		/// Reads the current container's /Resources and makes no change to it.
		/// </summary>
		protected override void CleanUp()
        {
            PdfCosDictionary resources_dic = Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
        }

        /// <summary>
        /// Returns the stream to draw: the same stream with its palette changed for Indexed images,
        /// a new gray stream for 8-bit images, and otherwise the original unchanged.
        /// </summary>
        private PdfCosStream ConvertImageToGray(PdfCosStream image, PdfColorSpace colorSpace, bool compress)
        {
            // Only the palette of an Indexed image is rewritten, and the sample indices stay as
            // they are. A palette whose base is already gray is left alone.
            if (colorSpace.Type == PdfColorSpaceType.Indexed)
            {
                PdfIndexedColorSpace icsp = colorSpace as PdfIndexedColorSpace;
                if (icsp.BaseColorSpace.ProcessColorSpaceType != PdfColorSpaceType.Gray)
                {
                    icsp.Init();
                    byte[] colorTable = icsp.RgbColorTable;
                    // RgbColorTable is read as three bytes per entry. Example: a 768-byte table
                    // gives 256 gray entries.
                    int componentCount = colorTable.Length / 3;
                    byte[] buff = new byte[componentCount];
                    for (int i = 0; i < componentCount; i++)
                    {
                        // Adding 0.5 rounds to the nearest value. Example: entry 255 0 0 gives
                        // 0.21 × 255 + 0.5 = 54.05, stored as 54.
                        buff[i] = (byte)(0.21 * colorTable[3 * i] + 0.72 * colorTable[3 * i + 1] + 0.07 * colorTable[3 * i + 2] + 0.5);
                    }
                    icsp.BaseColorSpace = new PdfGrayColorSpace();
                    icsp.ColorTable = buff;
                }
            }
            else
            {
                // Non-indexed images are decoded to samples, and only 8-bit data is rebuilt. For
                // other depths the original stream is returned as it is.
                PdfVisualImage visualImage = PdfImageDecoder.Decode(image, true);
                if (visualImage.BitsPerComponent == 8)
                {
                    // The new stream gets the soft mask and the stencil /Mask again; a colour-key
                    // /Mask array, whose ranges fit only the source space, becomes a stencil mask.
                    // /Decode is left out, as the decoder has already applied it to the samples.
                    PdfCosDictionary softMask = image[PdfNames.SMask] as PdfCosDictionary;
                    PdfCosObject mask = visualImage.ChromaKeyMask != null ? CreateColorKeyMask(visualImage) : image[PdfNames.Mask];
                    image = CreateGrayImage(visualImage, compress);
                    image[PdfNames.SMask] = softMask;
                    image[PdfNames.Mask] = mask;
                    // The soft mask's Matte colour is converted to gray as well; one already
                    // converted for another image using the same mask is left.
                    PdfCosArray matte = softMask == null ? null : softMask[PdfNames.Matte] as PdfCosArray;
                    // The length check matches only a Matte with one value per source component,
                    // so a Matte already reduced to one gray value is not matched again.
                    if (matte != null && matte.Length == colorSpace.ColorComponentCount)
                    {
                        colorSpace.ConvertToProcessColor(matte.CheckImage(), 0, colorBuffer, 0);
                        // For RGB the first three buffer slots are used as they are. The CMYK and
                        // gray branches replace them.
                        double r = colorBuffer[0], g = colorBuffer[1], b = colorBuffer[2];
                        if (colorSpace.ProcessColorSpaceType == PdfColorSpaceType.Cmyk)
                        {
                            PdfColorUtility.ConvertCmykToRgb(colorBuffer, 0, ref r, ref g, ref b);
                        }
                        else if (colorSpace.ProcessColorSpaceType == PdfColorSpaceType.Gray)
                        {
                            r = g = b = colorBuffer[0];
                        }
                        softMask[PdfNames.Matte] = new PdfCosArray(0.21 * r + 0.72 * g + 0.07 * b);
                    }
                }
            }
            return image;
        }

        /// <summary>
        /// Builds a stencil mask (1 leaves a pixel unpainted) of the pixels whose 8-bit samples,
        /// as stored before any /Decode, all lie in the image's colour-key ranges.
        /// </summary>
        internal static PdfCosStream CreateColorKeyMask(PdfVisualImage image)
        {
            // Each mask row is padded to a whole byte. Example: width 10 gives rowLength 2 and 20
            // bytes for 10 rows.
            int count = image.ColorSpace.ColorComponentCount, rowLength = (image.Width + 7) / 8;
            // The key is read as one min/max pair per component: key[2k] and key[2k+1].
            int[] key = image.ChromaKeyMask;
            byte[] pixel = new byte[count];
            byte[] mask = new byte[rowLength * image.Height];
            PdfStream samples = image.CosStream.DecodedStream;
            // One byte is read per component, which matches the 8-bit-only caller. A short read
            // ends the loop, and the pixels not yet read keep bit 0, so they are painted.
            for (int i = 0; i < image.Width * image.Height && samples.Read(pixel, 0, count) == count; i++)
            {
                bool keyed = true;
                for (int k = 0; k < count; k++)
                {
                    // A pixel is keyed only when every component lies inside its own range, bounds
                    // included.
                    keyed &= pixel[k] >= key[2 * k] && pixel[k] <= key[2 * k + 1];
                }
                if (keyed)
                {
                    // Bits are packed from the high bit down. Example: width 10 and i = 9 give row
                    // 0, byte 1, bit 0x80 >> 1 = 0x40.
                    mask[i / image.Width * rowLength + i % image.Width / 8] |= (byte)(0x80 >> (i % image.Width % 8));
                }
            }

            PdfCosStream maskStream = new PdfCosStream();
            maskStream[PdfNames.Type] = PdfNames.XObject;
            maskStream[PdfNames.Subtype] = PdfNames.Image;
            maskStream[PdfNames.Width] = new PdfCosNumber(image.Width);
            maskStream[PdfNames.Height] = new PdfCosNumber(image.Height);
            maskStream[PdfNames.ImageMask] = new PdfCosBoolean(true);
            // The mask is stored uncompressed, with no /Filter, and with the default of one bit
            // per component that /ImageMask implies.
            maskStream.InternalStream = new PdfBlockStream();
            maskStream.InternalStream.Write(mask, 0, mask.Length);
            return maskStream;
        }

        /// <summary>
        /// Builds an 8-bit DeviceGray image with one byte per pixel, read row by row from the
        /// decoded samples. If the guard below fails, no samples are written.
        /// </summary>
        private PdfCosStream CreateGrayImage(PdfVisualImage sourceImage, bool compress)
        {
            PdfBlockStream imageStream = new PdfBlockStream();
            int i, j, k;
            int componentCount = sourceImage.ColorSpace.ColorComponentCount;
            int width = sourceImage.Width, height = sourceImage.Height;
            bool isSourceRgb = sourceImage.ColorSpace.Type == PdfColorSpaceType.Rgb;

            // The long cast keeps width × componentCount from overflowing int when the row buffer
            // is sized.
            if (sourceImage.BitsPerComponent == 8 && width > 0 && height > 0 && componentCount > 0 && (long)width * componentCount <= int.MaxValue)
            {
                double[] array1 = new double[componentCount];
                double r = 0, g = 0, b = 0, buff = 0;

                byte[] line = new byte[width * componentCount];
                for (i = 0; i < height; i++)
                {
                    int readCount = sourceImage.ImageStream.Read(line, 0, line.Length);
                    // When the source stream runs out, the loop stops and no further rows are
                    // written.
                    if (readCount <= 0)
                    {
                        break;
                    }
                    for (j = 0; j < width; j++)
                    {
                        // RGB samples are weighted as raw bytes. Example: 0 255 0 gives 183.6, and
                        // with 0.5 added it is stored as 184.
                        if (isSourceRgb)
                        {
                            buff = 0.21 * line[j * 3] + 0.72 * line[j * 3 + 1] + 0.07 * line[j * 3 + 2];
                            imageStream.WriteByte((byte)(buff + 0.5));
                        }
                        else
                        {
                            for (k = 0; k < componentCount; k++)
                            {
                                // Other spaces are scaled to 0..1 for ConvertToProcessColor, and
                                // the result is scaled back to a byte below.
                                array1[k] = line[j * componentCount + k] / 255.0;
                            }
                            sourceImage.ColorSpace.ConvertToProcessColor(array1, 0, colorBuffer, 0);
                            if (sourceImage.ColorSpace.ProcessColorSpaceType == PdfColorSpaceType.Rgb)
                            {
                                buff = 0.21 * colorBuffer[0] + 0.72 * colorBuffer[1] + 0.07 * colorBuffer[2];
                            }
                            else if (sourceImage.ColorSpace.ProcessColorSpaceType == PdfColorSpaceType.Cmyk)
                            {
                                PdfColorUtility.ConvertCmykToRgb(colorBuffer, 0, ref r, ref g, ref b);
                                buff = 0.21 * r + 0.72 * g + 0.07 * b;
                            }
                            else if (sourceImage.ColorSpace.ProcessColorSpaceType == PdfColorSpaceType.Gray)
                            {
                                buff = colorBuffer[0];
                            }
                            imageStream.WriteByte((byte)(buff * 255 + 0.5));
                        }
                    }
                }
            }

            // The position is reset so that FlateEncode or a later reader starts from the first
            // byte.
            imageStream.Position = 0;
            PdfCosStream image = new PdfCosStream();
            image[PdfNames.Type] = PdfNames.XObject;
            image[PdfNames.Subtype] = PdfNames.Image;
            image[PdfNames.Width] = new PdfCosNumber(sourceImage.Width);
            image[PdfNames.Height] = new PdfCosNumber(sourceImage.Height);
            image[PdfNames.ColorSpace] = PdfNames.DeviceGray;
            image[PdfNames.BitsPerComponent] = new PdfCosNumber(8);

            // Uncompressed output suits inline images, whose dictionary has had its filters
            // removed. XObjects ask for Flate.
            if (compress)
            {
                image[PdfNames.Filter] = PdfNames.FlateDecode;
                image.InternalStream = StreamFilters.FlateEncode(imageStream);
            }
            else
            {
                image.InternalStream = imageStream;
            }
            return image;
        }
	}
}
