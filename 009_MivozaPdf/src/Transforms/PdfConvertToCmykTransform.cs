/*
 * Rewrites a page's content stream so that its colors and images come out in DeviceCMYK. The base
 * class feeds operators one at a time to TransformOperator, which appends the replacement
 * operators to the output list. Stroke and fill color spaces are tracked on two parallel stacks
 * that follow q and Q, so that later color operators can be resolved through whichever space is
 * current. Named color spaces are resolved against the current container's resources and cached
 * per container. Inline images and image XObjects are decoded and re-encoded with CMYK samples
 * through ConvertImageStream, CreateCmykImageStream and ConvertMatte, which all share colorBuffer
 * as scratch space.
 */
namespace Mivoza.Pdf.Transforms
{
	using Core;
	using Core.Cos;
	using Graphics;
	using Graphics.Operators;
	using System;
	using System.Collections.Generic;
	using Imaging;
	using Content;
	using NetStandard;

	/// <summary>
	/// Convert to Cmyk Transformation
	/// </summary>
	public class PdfConvertToCmykTransform : PdfPageTransform
    {
		/* strokeColorSpaces and fillColorSpaces always have the same number of items, 1 for the initial graphics state */
		List<PdfColorSpace> strokeColorSpaces;
		/// <summary>
		/// The top item of each list is the space in force for the current graphics state. Both
		/// lists start with gray because the initial PDF graphics state paints in DeviceGray.
		/// </summary>
		List<PdfColorSpace> fillColorSpaces;

		/* Buffer for the converted color components */
		double[] colorBuffer;
		/// <summary>
		/// Keyed by the current Context, because a color space name is looked up in that
		/// container's Resources, so the same name can stand for different spaces in different
		/// containers.
		/// </summary>
		Dictionary<PdfContentStreamContainer, Dictionary<PdfCosName, PdfColorSpace>> colorSpaceCache;
		/// <summary>
		/// Set in the constructor and cleared after the CMYK prologue is written, so the prologue
		/// is emitted once per instance.
		/// </summary>
		bool isFirstOperator;

		/// <summary>
		/// Constructor
		/// </summary>
		public PdfConvertToCmykTransform()
		{
			this.strokeColorSpaces = new List<PdfColorSpace>();
			strokeColorSpaces.Add(new PdfGrayColorSpace());
			fillColorSpaces = new List<PdfColorSpace>();
			fillColorSpaces.Add(new PdfGrayColorSpace());

			this.colorSpaceCache = new Dictionary<PdfContentStreamContainer, Dictionary<PdfCosName, PdfColorSpace>>();

			// ConvertToProcessColor results are written here and read back straight away, so the
			// buffer holds nothing between calls.
			colorBuffer = new double[8];
			isFirstOperator = true;
		}

		/// <summary>
		/// Handles one input operator: it may write the CMYK prologue, update the color space
		/// stacks, or swap the operator for a CMYK one. Exactly one operator, converted or as
		/// given, is appended at the end.
		/// </summary>
		protected override void TransformOperator(PdfContentStreamOperator input, List<PdfContentStreamOperator> output)
		{
			if (isFirstOperator == true)
			{
				// Sets both stroke and fill to DeviceCMYK black (0, 0, 0, 1) before the first real
				// operator. This matches the default gray black, so content that never sets a
				// color still renders black in CMYK.
				PdfSetStrokeColorSpaceOperator setStrokeColorSpaceOperator = new PdfSetStrokeColorSpaceOperator(PdfNames.DeviceCMYK);
				output.Add(setStrokeColorSpaceOperator);
				PdfSetStrokeColorOperator setStrokeColorOperator = new PdfSetStrokeColorOperator(new double[] { 0, 0, 0, 1 });
				output.Add(setStrokeColorOperator);
				PdfSetFillColorSpaceOperator setFillColorSpaceOperator = new PdfSetFillColorSpaceOperator(PdfNames.DeviceCMYK);
				output.Add(setFillColorSpaceOperator);
				PdfSetFillColorOperator setFillColorOperator = new PdfSetFillColorOperator(new double[] { 0, 0, 0, 1 });
				output.Add(setFillColorOperator);

				isFirstOperator = false;
			}

			// The if/else chain is keyed on input.Type, so exactly one branch runs for each
			// operator. Types that no branch matches reach the final Add unchanged.
			if (input.Type == PdfContentStreamOperatorType.SaveGraphicsState)
			{
				// q pushes a copy of the current top reference onto each stack, so a later CS or
				// cs replaces only the new top and the saved state stays intact.
				strokeColorSpaces.Add(strokeColorSpaces[strokeColorSpaces.Count - 1]);
				fillColorSpaces.Add(fillColorSpaces[fillColorSpaces.Count - 1]);
			}
			else if (input.Type == PdfContentStreamOperatorType.RestoreGraphicsState)
			{
				/* The initial graphics state is never removed; an unmatched Q is ignored */
				if (strokeColorSpaces.Count > 1 && fillColorSpaces.Count > 1)
				{
					// Both lists are popped together, which keeps them the same length.
					strokeColorSpaces.RemoveAt(strokeColorSpaces.Count - 1);
					fillColorSpaces.RemoveAt(fillColorSpaces.Count - 1);
				}
			}
			else if (input.Type == PdfContentStreamOperatorType.SetStrokeColorSpace || input.Type == PdfContentStreamOperatorType.SetFillColorSpace)
			{
				PdfColorSpace colorSpace = null;
				PdfCosName  colorSpaceID = null;
				PdfSetStrokeColorSpaceOperator setStrokeColorSpaceOperator = input as PdfSetStrokeColorSpaceOperator;
				if (setStrokeColorSpaceOperator != null)
				{
					/* Input is CS operator */
					colorSpaceID = setStrokeColorSpaceOperator.ColorSpaceID;
				}
				else
				{
					/* Input is cs operator */
					colorSpaceID = ((PdfSetFillColorSpaceOperator)input).ColorSpaceID;
				}

				// The inner dictionary for a container is created the first time that container
				// sets a color space.
				if (!this.colorSpaceCache.ContainsKey(this.Context))
				{
					this.colorSpaceCache[this.Context] = new Dictionary<PdfCosName, PdfColorSpace>();
				}

				Dictionary<PdfCosName, PdfColorSpace> cachedColorSpaces = this.colorSpaceCache[this.Context];

				/* Check if it is already cached or not */
				if (cachedColorSpaces.ContainsKey(colorSpaceID))
				{
					// On a cache hit the stored space object is reused, so resource lookup and
					// CreateFromCosColorSpace run once per name and container.
					colorSpace = cachedColorSpaces[colorSpaceID];
				}
				else
				{
					// Device names and Pattern are built straight from the name. Any other name is
					// looked up under Resources then ColorSpace of the current container. If a level is
					// missing or the key is absent, colorSpace stays null, and the operator passes
					// through unchanged with the stacks left as they were.
					if (colorSpaceID.Value == "/DeviceRGB" || colorSpaceID.Value == "/DeviceCMYK" || colorSpaceID.Value == "/DeviceGray" || colorSpaceID.Value == "/Pattern")
					{
						// All four names are handed to CreateFromCosColorSpace directly, without
						// looking at the container's resources.
						colorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpaceID);
					}
					else
					{
						/* inside resources dictionary, Let's find the key */
						PdfCosDictionary resource = this.Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
						if (resource != null)
						{
							PdfCosDictionary colorSpaceDictionary = resource[PdfNames.ColorSpace] as PdfCosDictionary;
							if (colorSpaceDictionary != null)
							{
								// colorSpaceID is the name from the operator, used here as the key
								// into the ColorSpace resource dictionary.
								PdfCosObject colorSpaceDefinition = colorSpaceDictionary[colorSpaceID];
								if (colorSpaceDefinition != null)
								{
									colorSpace = PdfColorSpace.CreateFromCosColorSpace(colorSpaceDefinition);
								}
							}
						}
					}
				}

				if (colorSpace != null)
				{
					// Init runs on an Indexed space each time it is set, whether or not it came
					// from the cache.
					if (colorSpace.Type == PdfColorSpaceType.Indexed)
					{
						colorSpace.Init();
					}

					if (input.Type == PdfContentStreamOperatorType.SetStrokeColorSpace)
					{
						/* Replace current top */
						strokeColorSpaces[strokeColorSpaces.Count - 1] = colorSpace;

						// A Pattern space keeps its original operator, because SCN under a pattern
						// passes through untouched and still needs that space in the output.
						if (colorSpace.Type != PdfColorSpaceType.Pattern)
						{
							/* Force it to become DeviceCMYK since the colorSpace from resource may be ICC protected */
							input = new PdfSetStrokeColorSpaceOperator(PdfNames.DeviceCMYK);
						}
					}
					else
					{
						/* Replace current top */
						fillColorSpaces[fillColorSpaces.Count - 1] = colorSpace;

						/* Force it to become DeviceCMYK since the colorSpace from resource may be ICC protected */
						if (colorSpace.Type != PdfColorSpaceType.Pattern)
						{
							input = new PdfSetFillColorSpaceOperator(PdfNames.DeviceCMYK);
						}
					}

					/* keep buffered so we don't need to repeat the work */
					cachedColorSpaces[colorSpaceID] = colorSpace;
				}
			}
			else if (input.Type == PdfContentStreamOperatorType.SetStrokeColor)
			{
				// Components are resolved through the current stroke space into colorBuffer, then
				// turned into four CMYK values. If ProcessColorSpaceType is none of Rgb, Cmyk or Gray,
				// all four stay 0.
				double[] rsGroup = new double[4];
				PdfSetStrokeColorOperator setStrokeColorOperator = input as PdfSetStrokeColorOperator;
				// Components are read from index 0 of ColorComponents and the converted values are
				// written to colorBuffer from index 0. How many of them are meaningful depends on
				// ProcessColorSpaceType, as the branches below show.
				strokeColorSpaces[strokeColorSpaces.Count - 1].ConvertToProcessColor(setStrokeColorOperator.ColorComponents, 0, this.colorBuffer, 0);
				if (strokeColorSpaces[strokeColorSpaces.Count - 1].ProcessColorSpaceType == PdfColorSpaceType.Rgb)
				{
					PdfColorUtility.RgbToCmyk(this.colorBuffer[0], this.colorBuffer[1], this.colorBuffer[2], out rsGroup[0], out rsGroup[1], out rsGroup[2], out rsGroup[3]);
				}
				else if (strokeColorSpaces[strokeColorSpaces.Count - 1].ProcessColorSpaceType == PdfColorSpaceType.Cmyk)
				{
					for (int i = 0; i < rsGroup.Length; ++i)
					{
						rsGroup[i] = this.colorBuffer[i];
					}
				}
				else if (strokeColorSpaces[strokeColorSpaces.Count - 1].ProcessColorSpaceType == PdfColorSpaceType.Gray)
				{
					// Gray leaves C, M and Y at the array's default 0 and inverts the level into
					// K. For example, gray 0.25 gives (0, 0, 0, 0.75).
					rsGroup[3] = 1 - this.colorBuffer[0];
				}

				// SC is replaced by SC with four values. This matches the DeviceCMYK space that
				// the CS rewrite above, or the prologue, put in force.
				input = new PdfSetStrokeColorOperator(rsGroup);
			}
			else if (input.Type == PdfContentStreamOperatorType.SetFillColor)
			{
				// Fill counterpart of the SC branch. It reads the fill stack top and emits a
				// four-value sc.
				double[] rsGroup = new double[4];
				PdfSetFillColorOperator setFillColorOperator = input as PdfSetFillColorOperator;
				fillColorSpaces[fillColorSpaces.Count - 1].ConvertToProcessColor(setFillColorOperator.ColorComponents, 0, this.colorBuffer, 0);
				if (fillColorSpaces[fillColorSpaces.Count - 1].ProcessColorSpaceType == PdfColorSpaceType.Rgb)
				{
					PdfColorUtility.RgbToCmyk(this.colorBuffer[0], this.colorBuffer[1], this.colorBuffer[2], out rsGroup[0], out rsGroup[1], out rsGroup[2], out rsGroup[3]);
				}
				else if (fillColorSpaces[fillColorSpaces.Count - 1].ProcessColorSpaceType == PdfColorSpaceType.Cmyk)
				{
					for (int i = 0; i < rsGroup.Length; ++i)
					{
						rsGroup[i] = this.colorBuffer[i];
					}
				}
				else if (fillColorSpaces[fillColorSpaces.Count - 1].ProcessColorSpaceType == PdfColorSpaceType.Gray)
				{
					rsGroup[3] = 1 - this.colorBuffer[0];
				}

				input = new PdfSetFillColorOperator(rsGroup);
			}
			else if (input.Type == PdfContentStreamOperatorType.SetStrokeColorN)
			{
				double[] rsGroup = new double[4];
				PdfSetStrokeColorNOperator setStrokeColorNOperator = input as PdfSetStrokeColorNOperator;
				// When the current stroke space is a Pattern, the SCN operator, together with any
				// pattern name it carries, is left as it is.
				if (strokeColorSpaces[strokeColorSpaces.Count - 1].Type != PdfColorSpaceType.Pattern)
				{
					strokeColorSpaces[strokeColorSpaces.Count - 1].ConvertToProcessColor(setStrokeColorNOperator.ColorComponents, 0, this.colorBuffer, 0);
					if (strokeColorSpaces[strokeColorSpaces.Count - 1].ProcessColorSpaceType == PdfColorSpaceType.Rgb)
					{
						PdfColorUtility.RgbToCmyk(this.colorBuffer[0], this.colorBuffer[1], this.colorBuffer[2], out rsGroup[0], out rsGroup[1], out rsGroup[2], out rsGroup[3]);
					}
					else if (strokeColorSpaces[strokeColorSpaces.Count - 1].ProcessColorSpaceType == PdfColorSpaceType.Cmyk)
					{
						for (int i = 0; i < rsGroup.Length; ++i)
						{
							rsGroup[i] = this.colorBuffer[i];
						}
					}
					else if (strokeColorSpaces[strokeColorSpaces.Count - 1].ProcessColorSpaceType == PdfColorSpaceType.Gray)
					{
						rsGroup[3] = 1 - this.colorBuffer[0];
					}

					// A non-pattern SCN comes out as a plain SC with four CMYK values, because the
					// stroke space was already rewritten to DeviceCMYK.
					input = new PdfSetStrokeColorOperator(rsGroup);
				}
			}
			else if (input.Type == PdfContentStreamOperatorType.SetFillColorN)
			{
				double[] rsGroup = new double[4];
				PdfSetFillColorNOperator setFillColorNOperator = input as PdfSetFillColorNOperator;
				// Fill counterpart of the SCN branch. A Pattern fill space leaves the operator
				// untouched, and any other space produces an sc with four values.
				if (fillColorSpaces[fillColorSpaces.Count - 1].Type != PdfColorSpaceType.Pattern)
				{
					fillColorSpaces[fillColorSpaces.Count - 1].ConvertToProcessColor(setFillColorNOperator.ColorComponents, 0, this.colorBuffer, 0);
					if (fillColorSpaces[fillColorSpaces.Count - 1].ProcessColorSpaceType == PdfColorSpaceType.Rgb)
					{
						PdfColorUtility.RgbToCmyk(this.colorBuffer[0], this.colorBuffer[1], this.colorBuffer[2], out rsGroup[0], out rsGroup[1], out rsGroup[2], out rsGroup[3]);
					}
					else if (fillColorSpaces[fillColorSpaces.Count - 1].ProcessColorSpaceType == PdfColorSpaceType.Cmyk)
					{
						for (int i = 0; i < rsGroup.Length; ++i)
						{
							rsGroup[i] = this.colorBuffer[i];
						}
					}
					else if (fillColorSpaces[fillColorSpaces.Count - 1].ProcessColorSpaceType == PdfColorSpaceType.Gray)
					{
						rsGroup[3] = 1 - this.colorBuffer[0];
					}

					input = new PdfSetFillColorOperator(rsGroup);
				}
			}
			else if (input.Type == PdfContentStreamOperatorType.SetGrayStroke)
			{
				PdfSetGrayStrokeOperator setGrayStrokeOperator = input as PdfSetGrayStrokeOperator;
				// The G operator becomes K with no cyan, magenta or yellow. For example, G 0.3
				// becomes K 0.7.
				input = new PdfSetCmykStrokeOperator(0, 0, 0, 1 - setGrayStrokeOperator.G);
			}
			else if (input.Type == PdfContentStreamOperatorType.SetGrayFill)
			{
				PdfSetGrayFillOperator setGrayFillOperator = input as PdfSetGrayFillOperator;
				// The g operator is rewritten the same way, as a k operator with K = 1 - gray.
				input = new PdfSetCmykFillOperator(0, 0, 0, 1 - setGrayFillOperator.G);
			}
			else if (input.Type == PdfContentStreamOperatorType.SetRgbStroke)
			{
				PdfSetRgbStrokeOperator setRgbStrokeOperator = input as PdfSetRgbStrokeOperator;
				// The three operands are passed to RgbToCmyk, and its four outputs become the
				// operands of K.
				double[] rgbGroup = new double[] { setRgbStrokeOperator.R, setRgbStrokeOperator.G, setRgbStrokeOperator.B };
				double[] rsGroup = new double[4];
				PdfColorUtility.RgbToCmyk(rgbGroup[0], rgbGroup[1], rgbGroup[2], out rsGroup[0], out rsGroup[1], out rsGroup[2], out rsGroup[3]);
				input = new PdfSetCmykStrokeOperator(rsGroup[0], rsGroup[1], rsGroup[2], rsGroup[3]);
			}
			else if (input.Type == PdfContentStreamOperatorType.SetRgbFill)
			{
				PdfSetRgbFillOperator setRgbFillOperator = input as PdfSetRgbFillOperator;
				// Fill counterpart of the RG branch. It produces a k operator.
				double[] rgbGroup = new double[] { setRgbFillOperator.R, setRgbFillOperator.G, setRgbFillOperator.B};
				double[] rsGroup = new double[4];
				PdfColorUtility.RgbToCmyk(rgbGroup[0], rgbGroup[1], rgbGroup[2], out rsGroup[0], out rsGroup[1], out rsGroup[2], out rsGroup[3]);
				input = new PdfSetCmykFillOperator(rsGroup[0], rsGroup[1], rsGroup[2], rsGroup[3]);
			}
			else if (input.Type == PdfContentStreamOperatorType.BeginImageData)
			{
				PdfBeginImageDataOperator beginImageDataOperator = input as PdfBeginImageDataOperator;
				/* colorspace must exist for any inline image */
				PdfColorSpace colorSpace = PdfColorSpace.CreateFromCosColorSpace(beginImageDataOperator.ImageDictionary[PdfNames.ColorSpace]);
				if (colorSpace != null)
				{
					// Inline images are converted unless their space is Gray or there is no data.
					// Unlike the XObject path below, this check does not skip a Cmyk space.
					if (colorSpace.Type != PdfColorSpaceType.Gray && beginImageDataOperator.ImageData != null)
					{
						// The raw inline bytes are copied into a fresh stream whose dictionary
						// comes from ImageDictionary.QuoteIcon. ConvertImageStream then gets the
						// same kind of input for inline and XObject images.
						PdfCosStream imageData = new PdfCosStream(beginImageDataOperator.ImageDictionary.QuoteIcon);
						imageData.InternalStream = new PdfBlockStream();
						imageData.InternalStream.Write(beginImageDataOperator.ImageData, 0, beginImageDataOperator.ImageData.Length);
						// useFlate is false because the result is written back into the content
						// stream as decoded bytes, not stored as a separate compressed object.
						PdfCosStream convertedImage = this.ConvertImageStream(imageData, colorSpace, false);

						/* Update the dictionary resource */
						beginImageDataOperator.ImageData = ((PdfBlockStream)convertedImage.DecodedStream).ResolveDisk();
						beginImageDataOperator.ImageDictionary[PdfNames.ColorSpace] = convertedImage[PdfNames.ColorSpace];
						// The data is written back decoded, so the filter entries are dropped, and
						// /Decode goes with a converted image, whose samples already have it applied.
						beginImageDataOperator.ImageDictionary[PdfNames.Filter] = null;
						beginImageDataOperator.ImageDictionary[PdfNames.DecodeParms] = null;
						// Whatever Decode entry the converted stream holds replaces the old one,
						// including no entry at all.
						beginImageDataOperator.ImageDictionary[PdfNames.Decode] = convertedImage[PdfNames.Decode];
					}
				}
			}
			else if (input.Type == PdfContentStreamOperatorType.DisplayXObject)
			{
				PdfDisplayImageXObjectOperator imageXObject = input as PdfDisplayImageXObjectOperator;
				if (imageXObject != null)
				{
					// The image is looked up through Resources, then XObject, then the operator's
					// ImageID. If any level is missing or the entry is not a stream, the Do passes
					// through unchanged.
					PdfCosDictionary resourceDictionary = this.Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
					if (resourceDictionary != null)
					{
						PdfCosDictionary xobjectDictionary = resourceDictionary[PdfNames.XObject] as PdfCosDictionary;
						if (xobjectDictionary != null)
						{
							PdfCosStream imageResource = xobjectDictionary[imageXObject.ImageID] as PdfCosStream;
							if (imageResource != null)
							{
								PdfColorSpace colorSpace = PdfColorSpace.CreateFromCosColorSpace(imageResource[PdfNames.ColorSpace]);
								if (colorSpace != null)
								{
									// Gray and Cmyk images are left as they are. Every other
									// space, Indexed included, goes through ConvertImageStream.
									if (colorSpace.Type != PdfColorSpaceType.Gray && colorSpace.Type != PdfColorSpaceType.Cmyk)
									{
										PdfCosStream convertedImage = this.ConvertImageStream(imageResource, colorSpace, true);
										// The converted stream replaces the resource under the
										// same name, so this Do and any later Do of that name in
										// this container draw the CMYK image.
										xobjectDictionary[imageXObject.ImageID] = convertedImage;
									}
								}
							}
						}
					}
				}
			}

			// Every input ends here, converted or not, so the output keeps the operator count
			// apart from the four-operator prologue.
			output.Add(input);
		}

		protected override void CleanUp()
		{
			PdfCosDictionary resourceDictionary = this.Context.ContentStreamContainer[PdfNames.Resources] as PdfCosDictionary;
		}
		
		/// <summary>
		/// Converts an image stream to the CMYK color space
		/// </summary>
		/// <param name="imageStream">Image stream being converted</param>
		/// <param name="colorSpace">Color space of the image</param>
		/// <param name="useFlate">Whether the converted image data is flate compressed</param>
		/// <returns>The converted image stream</returns>
		private PdfCosStream ConvertImageStream(PdfCosStream imageStream, PdfColorSpace colorSpace, bool useFlate)
		{
			// The soft mask is read before imageStream may be replaced, so it can be reattached to
			// the new stream and its Matte converted below.
			PdfCosDictionary softMask = imageStream[PdfNames.SMask] as PdfCosDictionary;
			// An Indexed image keeps its index samples, and only its palette is rewritten. Any
			// other space has every pixel decoded and re-encoded.
			if (colorSpace.Type == PdfColorSpaceType.Indexed)
			{
				PdfIndexedColorSpace indexedColorSpace = colorSpace as PdfIndexedColorSpace;
				// A palette whose base resolves to Gray or Cmyk is left alone.
				if (indexedColorSpace.BaseColorSpace.ProcessColorSpaceType != PdfColorSpaceType.Gray)
				{
					if (indexedColorSpace.BaseColorSpace.ProcessColorSpaceType != PdfColorSpaceType.Cmyk)
					{
						indexedColorSpace.Init();
						double[] rgbGroup = indexedColorSpace.ProcessColorTable;
						// The process table is read as RGB triples. A table of 6 doubles holds 2
						// entries and produces an 8-byte CMYK table.
						int entryNum = rgbGroup.Length / 3;
						double[] rsGroup = new double[4];
						byte[] cmykGroup = new byte[entryNum * 4];
						for (int index = 0; index < entryNum; ++index)
						{
							PdfColorUtility.RgbToCmyk(rgbGroup[3 * index], rgbGroup[3 * index + 1], rgbGroup[3 * index + 2], out rsGroup[0], out rsGroup[1], out rsGroup[2], out rsGroup[3]);
							// Each value from 0 to 1 is scaled to a byte with rounding by +0.5 and
							// truncation. For example, 0.5 gives 128 and 1.0 gives 255.
							cmykGroup[4 * index] = (byte)((rsGroup[0] * 255) + 0.5);
							cmykGroup[4 * index + 1] = (byte)((rsGroup[1] * 255) + 0.5);
							cmykGroup[4 * index + 2] = (byte)((rsGroup[2] * 255) + 0.5);
							cmykGroup[4 * index + 3] = (byte)((rsGroup[3] * 255) + 0.5);
						}

						// The palette is changed in place on the indexed space object, and
						// imageStream itself is returned unchanged from this branch.
						indexedColorSpace.BaseColorSpace = new PdfCmykColorSpace();
						indexedColorSpace.ColorTable = cmykGroup;
					}
				}
			}
			else
			{
				/* decompress it first */
				PdfVisualImage visualImage = PdfImageDecoder.Decode(imageStream, true);
				// For example, a 1-bit image returns here as it was. This happens before the Matte
				// step, so its soft mask is not touched either.
				if (visualImage.BitsPerComponent != 8)
				{
					/* Only 8 bit per component images are converted; others are kept as they are */
					return imageStream;
				}

				// The /Mask is carried over too; a colour-key array, whose ranges fit only the
				// source space, becomes a stencil mask.
				PdfCosObject mask = visualImage.ChromaKeyMask != null ? PdfConvertToGrayTransform.CreateColorKeyMask(visualImage) : imageStream[PdfNames.Mask];
				// The new stream's dictionary holds only the entries CreateCmykImageStream writes,
				// so SMask and Mask have to be copied back, and other source entries are not
				// carried over.
				imageStream = CreateCmykImageStream(visualImage, useFlate);
				imageStream[PdfNames.SMask] = softMask;
				imageStream[PdfNames.Mask] = mask;
			}

			/* If it contains matte property, we need convert it too */
			if (softMask != null)
			{
				// Only a Matte given as an array is converted. Its components are in the source
				// image's space, so they need the same conversion as the pixels.
				PdfCosArray matte = softMask[PdfNames.Matte] as PdfCosArray;
				if (matte != null)
				{
					softMask[PdfNames.Matte] = this.ConvertMatte(matte, colorSpace);
				}
			}

			return imageStream;
		}

		/// <summary>
		/// To produce the Convert to Cmyk Cos stream
		/// </summary>
		/// <param name="image">Picture</param>
		/// <param name="useFlate">if it uses flate</param>
		/// <returns>generated Cos stream</returns>
		private PdfCosStream CreateCmykImageStream(PdfVisualImage image, bool useFlate)
		{
			// rsGroup and workBuffer refer to the same array. Each pixel's input bytes are
			// overwritten by its four output bytes before the Write, so the array must have room
			// for both count bytes and four bytes.
			byte[] rsGroup = this.workBuffer;
			PdfBlockStream output = new PdfBlockStream();
			// count is the number of bytes in one pixel. For an RGB image, each loop reads 3 bytes
			// and writes 4.
			int count = image.ColorSpace.ColorComponentCount;

			/* Only 8 bit per component images are handled */
			if (image.BitsPerComponent == 8)
			{
				// Despite its name, this array holds the normalized components of whatever space
				// the image uses.
				double[] rgb = new double[count];
				double[] cmykg = new double[4];
				// The loop ends at the first short read, so a trailing partial pixel is dropped.
				while (image.ImageStream.Read(this.workBuffer, 0, count) == count)
				{
					for (int i = 0; i < count; ++i)
					{
						// Each byte is mapped to the range 0 to 1. For example, 255 gives 1.0 and
						// 51 gives 0.2.
						rgb[i] = ((double)rsGroup[i]) / 255;
					}

					image.ColorSpace.ConvertToProcessColor(rgb, 0, this.colorBuffer, 0);
					if (image.ColorSpace.ProcessColorSpaceType == PdfColorSpaceType.Rgb)
					{
						PdfColorUtility.RgbToCmyk(this.colorBuffer[0], this.colorBuffer[1], this.colorBuffer[2], out cmykg[0], out cmykg[1], out cmykg[2], out cmykg[3]);
					}
					else if (image.ColorSpace.ProcessColorSpaceType == PdfColorSpaceType.Cmyk)
					{
						for (int i = 0; i < cmykg.Length; ++i)
						{
							cmykg[i] = this.colorBuffer[i];
						}
					}
					else if (image.ColorSpace.ProcessColorSpaceType == PdfColorSpaceType.Gray)
					{
						// C, M and Y are zeroed explicitly here because cmykg is reused across
						// pixels, unlike the fresh arrays used for operators.
						cmykg[0] = cmykg[1] = cmykg[2] = 0;
						cmykg[3] = 1 - this.colorBuffer[0];
					}

					rsGroup[0] = (byte)((cmykg[0] * 255) + 0.5);
					rsGroup[1] = (byte)((cmykg[1] * 255) + 0.5);
					rsGroup[2] = (byte)((cmykg[2] * 255) + 0.5);
					rsGroup[3] = (byte)((cmykg[3] * 255) + 0.5);
					output.Write(this.workBuffer, 0, 4);
				}
			}

			// The stream is rewound so that FlateEncode, or any reader of the uncompressed stream,
			// starts at the first byte.
			output.Position = 0;

			PdfCosStream final = new PdfCosStream();
			final[PdfNames.Type] = PdfNames.XObject;
			final[PdfNames.Subtype] = PdfNames.Image;
			final[PdfNames.Width] = new PdfCosNumber(image.Width);
			final[PdfNames.Height] = new PdfCosNumber(image.Height);
			// The output is always 8-bit DeviceCMYK, with one 4-byte sample per pixel.
			final[PdfNames.ColorSpace] = PdfNames.DeviceCMYK;
			final[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
			// XObjects pass true and inline images pass false. Only the flate output gets a Filter
			// entry.
			if (useFlate)
			{
				final[PdfNames.Filter] = PdfNames.FlateDecode;
				final.InternalStream = StreamFilters.FlateEncode(output);
			}
			else
			{
				final.InternalStream = output;
			}

			return final;
		}

		/// <summary>
		/// Converts a matte color array to CMYK
		/// </summary>
		private PdfCosArray ConvertMatte(PdfCosArray matte, PdfColorSpace colorSpace)
		{
			double[] rsGroup = new double[4];
			// CheckImage supplies the matte values as the component array that is passed to
			// ConvertToProcessColor.
			double[] image = matte.CheckImage();
			colorSpace.ConvertToProcessColor(image, 0, this.colorBuffer, 0);
			if (colorSpace.ProcessColorSpaceType == PdfColorSpaceType.Rgb)
			{
				PdfColorUtility.RgbToCmyk(this.colorBuffer[0], this.colorBuffer[1], this.colorBuffer[2], out rsGroup[0], out rsGroup[1], out rsGroup[2], out rsGroup[3]);
			}
			else if (colorSpace.ProcessColorSpaceType == PdfColorSpaceType.Cmyk)
			{
				for (int i = 0; i < rsGroup.Length; ++i)
				{
					rsGroup[i] = this.colorBuffer[i];
				}
			}
			else if (colorSpace.ProcessColorSpaceType == PdfColorSpaceType.Gray)
			{
				rsGroup[0] = rsGroup[1] = rsGroup[2] = 0;
				rsGroup[3] = 1 - this.colorBuffer[0];
			}

			return new PdfCosArray(rsGroup);
		}
	}
}
