/*
 * Turns a PDF image XObject stream into a PdfVisualImage that carries its pixel data, size, bit
 * depth, colour space and masks. Decode reads the dictionary and builds the decode and chroma-key
 * ranges. It then takes one of two paths. On the rendering path, 8-bit RGB or CMYK DCT images go
 * straight to an ARGB stream through DecodeDctToArgb. Otherwise ApplyFilters runs the filter
 * chain, and the raw samples are padded, inverted for image masks, and remapped by
 * DecodeIndexedSamples or DecodeSamples, in place in the stream's UpdateBuilder blocks. A soft or
 * stencil mask stream is decoded recursively, with no mask of its own.
 */
using System;
using System.ComponentModel;
using System.IO;
using Mivoza.Pdf.Content;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core.Filters;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Imaging
{
	/// <summary>
	/// Hides the decoder from editor member lists, as it does for the public Decode overload.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class PdfImageDecoder
	{
		/// <summary>
		/// Shorthand for decoding without the attached mask and without a reuse buffer or rendering
		/// context.
		/// </summary>
		internal static PdfVisualImage Decode(PdfCosStream imageObject, bool forceJpegDecoding)
		{
			return Decode(imageObject, forceJpegDecoding, decodeMask: false, null);
		}

		/// <summary>
		/// Decodes PdfCosStream image to PdfVisualImage.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static PdfVisualImage Decode(PdfCosStream imageObject, bool forceJpegDecoding, bool decodeMask, PdfImageDecoderContext context)
		{
			int num = imageObject.EditMenu(PdfNames.Width, 0);
			int num2 = imageObject.EditMenu(PdfNames.Height, 0);
			int num3 = imageObject.EditMenu(PdfNames.BitsPerComponent, 8);
			// Zero is let through, so an empty image gives zero-length rows instead of an
			// exception.
			if (num < 0 || num2 < 0 || num3 < 0)
			{
				throw new InvalidDataException("Image dimensions or bit depth are out of range.");
			}

			// One component is the fallback when there is no ColorSpace entry and for stencil
			// masks, which ignore ColorSpace because of the check below.
			int num4 = 1;
			bool keyValueAsBool = imageObject.GetKeyValueAsBool(PdfNames.ImageMask, false);
			if (keyValueAsBool)
			{
				// Stencil masks are one bit per sample whatever BitsPerComponent says.
				num3 = 1;
			}

			PdfColorSpace pdfColorSpace = null;
			if ((imageObject[PdfNames.ColorSpace] != null) && !keyValueAsBool)
			{
				pdfColorSpace = PdfColorSpace.CreateFromCosColorSpace(imageObject[PdfNames.ColorSpace]);
				num4 = pdfColorSpace.ColorComponentCount;
			}

			double[] decodeArray = GetDecodeArray(imageObject, pdfColorSpace, num4, num3);
			int[] array = GetChromaKeyMask(imageObject, num4);
			PdfVisualImageFormat imageFormat = PdfVisualImageFormat.Raw;
			PdfBlockStream pdfBlockStream = null;
			PdfArgbStream imageStream = null;
			// Only a rendering context takes this shortcut, and then pdfBlockStream stays null and
			// imageFormat stays Raw.
			if (context != null && context.DecodeForRendering && IsRgbOrCmykDctImage(imageObject))
			{
				imageStream = DecodeDctToArgb(imageObject, num, num2);
			}
			else
			{
				// Bytes per row round up to whole bytes: width 10, 3 components at 8 bits gives
				// (240+7)/8 = 30, while width 10 at 1 bit gives 2. At height 5 the first case
				// expects 150 bytes in all, and checked arithmetic throws on overflow.
				int num5 = checked((num * num4 * num3 + 7) / 8);
				int num7 = checked(num2 * num5);
				// With forceJpegDecoding the stream's DecodedStream is used as is, and the format
				// stays Raw, so even DCT data is treated as decoded samples.
				pdfBlockStream = (forceJpegDecoding ? (imageObject.DecodedStream as PdfBlockStream) : ApplyFilters(imageObject, ref imageFormat));
				if (pdfBlockStream != null && pdfBlockStream.Length == 0L)
				{
					pdfBlockStream = null;
				}

				// JPX data with no colour space, or an Indexed one, has its colour space guessed
				// from the decoded length. A 100×50 image of 15000 bytes becomes RGB, and one of
				// 20000 bytes becomes CMYK.
				if (pdfBlockStream != null && imageObject.CleanPath("/Filter", "").IndexOf("/JPX") != -1 && (pdfColorSpace == null || pdfColorSpace.Type == PdfColorSpaceType.Indexed))
				{
					if (pdfBlockStream.Length == (long)num * num2 * 3)
					{
						pdfColorSpace = new PdfRgbColorSpace();
					}

					if (pdfBlockStream.Length == (long)num * num2 * 4)
					{
						pdfColorSpace = new PdfCmykColorSpace();
					}

					// Rebuilt so the decode ranges follow the guessed colour space; num4 is left
					// unchanged.
					decodeArray = GetDecodeArray(imageObject, pdfColorSpace, num4, num3);
				}

				if (imageFormat == PdfVisualImageFormat.Raw && pdfBlockStream != null)
				{
					// When ApplyFilters hands back the object's own stored data, with no filters
					// for example, it shares UpdateBuilder with InternalStream. The expected byte
					// count is copied into a new stream, so the in-place inversion and remapping
					// below leave the stored image untouched.
					if (pdfBlockStream.UpdateBuilder == (imageObject.InternalStream as PdfBlockStream).UpdateBuilder)
					{
						PdfBlockStream pdfBlockStream2 = new PdfBlockStream();
						byte[] array2 = new byte[num7];
						pdfBlockStream.Read(array2, 0, array2.Length);
						pdfBlockStream2.Write(array2, 0, array2.Length);
						pdfBlockStream = pdfBlockStream2;
						pdfBlockStream.Position = 0L;
					}

					// Short data is extended to the full expected size so readers can index every
					// row.
					if (pdfBlockStream.Length < num7)
					{
						pdfBlockStream.SetLength(num7);
					}

					if (keyValueAsBool)
					{
						// Every byte in each block is bit-inverted, so each mask bit flips.
						for (int i = 0; i < pdfBlockStream.UpdateBuilder.Count; i++)
						{
							for (int j = 0; j < pdfBlockStream.UpdateBuilder[i].Length; j++)
							{
								pdfBlockStream.UpdateBuilder[i][j] = (byte)(~pdfBlockStream.UpdateBuilder[i][j]);
							}
						}
					}

					if (pdfColorSpace != null && pdfColorSpace.Type == PdfColorSpaceType.Indexed)
					{
						// The largest index is 2^bits − 1, for example 255 at 8 bits per
						// component.
						DecodeIndexedSamples(pdfBlockStream, decodeArray, (1 << num3) - 1);
					}
					else
					{
						DecodeSamples(pdfBlockStream, decodeArray, num4);
					}
				}
			}

			PdfVisualImage pdfVisualImage = new PdfVisualImage();
			pdfVisualImage.CosStream = imageObject;
			pdfVisualImage.ImageFormat = imageFormat;
			if (pdfBlockStream != null)
			{
				bool flag = context != null && context.UseBuffer;
				// A context buffer is reused only when UseBuffer is set; otherwise the stream's
				// ResolveDisk array is used.
				byte[] array3 = (flag ? context.Buffer : pdfBlockStream.ResolveDisk());
				// A reuse buffer too small for the data is replaced by the stream's array, and
				// that array is stored back into the context for later calls.
				if (array3.Length < pdfBlockStream.Length)
				{
					array3 = pdfBlockStream.ResolveDisk();
					context.Buffer = array3;
				}
				else if (flag)
				{
					pdfBlockStream.RegisterOptions(array3);
				}

				// The buffer may be longer than the decoded data, and the whole array is wrapped.
				pdfVisualImage.ImageStream = new PdfMemoryStream(array3);
			}

			pdfVisualImage.BitsPerComponent = num3;
			pdfVisualImage.ColorSpace = pdfColorSpace;
			pdfVisualImage.Width = num;
			pdfVisualImage.Height = num2;
			pdfVisualImage.IsImageMask = keyValueAsBool;
			pdfVisualImage.ChromaKeyMask = array;
			if (imageStream != null)
			{
				// The ARGB result from the rendering path replaces any raw stream and is always
				// labelled RGB, even for a CMYK source.
				pdfVisualImage.ImageStream = imageStream;
				pdfVisualImage.ColorSpace = new PdfRgbColorSpace();
			}

			if (decodeMask)
			{
				// A /Mask stream wins over /SMask; an array-valued /Mask was already taken as the
				// chroma key.
				PdfCosStream pdfCosStream = imageObject[PdfNames.Mask] as PdfCosStream;
				if (pdfCosStream == null)
				{
					pdfCosStream = imageObject[PdfNames.SMask] as PdfCosStream;
				}

				if (pdfCosStream != null)
				{
					// The mask is decoded from its DecodedStream with no rendering context and no
					// nested mask, so the recursion is one level deep.
					pdfVisualImage.Mask = Decode(pdfCosStream, forceJpegDecoding: true, decodeMask: false, null);
				}
			}

			return pdfVisualImage;
		}

        /// <summary>
        /// Apply any stream filters specified in the dictionary.
        /// </summary>
        /// <param name="imageObject"></param>
        /// <param name="imageFormat"></param>
        /// <returns></returns>
        private static PdfBlockStream ApplyFilters(PdfCosStream imageObject, ref PdfVisualImageFormat imageFormat)
        {
            // Set after each recognised filter, so that the next filter first swaps its input and
            // output buffers; unknown filter names clear it and are passed over.
            bool useNew = false;
            PdfCosArray pdfCosArray = imageObject[PdfNames.Filter] as PdfCosArray;
            // A single filter name, or no filter at all, is turned into an array so the loop
            // handles both cases alike.
            if (pdfCosArray == null)
            {
                pdfCosArray = new PdfCosArray();
                PdfCosName pdfCosName = imageObject[PdfNames.Filter] as PdfCosName;
                if (pdfCosName != null)
                {
                    pdfCosArray.Add(pdfCosName);
                }
            }

            PdfCosArray pdfCosArray2 = imageObject[PdfNames.DecodeParms] as PdfCosArray;
            if (pdfCosArray2 == null)
            {
                PdfCosDictionary pdfCosDictionary = imageObject[PdfNames.DecodeParms] as PdfCosDictionary;
                if (pdfCosDictionary != null)
                {
                    pdfCosArray2 = new PdfCosArray();
                    pdfCosArray2.Add(pdfCosDictionary);
                }
            }

            // Without DecodeParms, one null entry is added per filter, so pdfCosArray2[j] lines up
            // with each filter index.
            if (pdfCosArray2 == null)
            {
                pdfCosArray2 = new PdfCosArray();
                for (int i = 0; i < pdfCosArray.Length; i++)
                {
                    pdfCosArray2.Add(PdfCosNull.Instance);
                }
            }

            // pdfBlockStream starts as the object's own stream and pdfBlockStream2 as an empty
            // scratch buffer; each filter reads the first and writes the second.
            PdfStream pdfStream = imageObject.InternalStream;
            pdfStream.Position = 0L;
            PdfBlockStream pdfBlockStream = pdfStream as PdfBlockStream;
            PdfBlockStream pdfBlockStream2 = new PdfBlockStream();
            for (int j = 0; j < pdfCosArray.Length; j++)
            {
                if (j > 0)
                {
                    if (useNew)
                    {
                        // The original stream is never made a scratch buffer, because SetLength(0)
                        // on it would wipe the object's data; a new stream takes its place first.
                        if (pdfBlockStream == pdfStream)
                        {
                            pdfBlockStream = new PdfBlockStream();
                        }

                        PdfBlockStream pdfBlockStream3 = pdfBlockStream;
                        pdfBlockStream = pdfBlockStream2;
                        pdfBlockStream2 = pdfBlockStream3;
                        pdfBlockStream2.SetLength(0L, false);
                    }
                }

                useNew = true;
                switch (pdfCosArray[j].ToString())
                {
                    default:
                        useNew = false;
                        break;
                    case "/Fl":
                    case "/FlateDecode":
                        {
                            // Flate output is read back through the predictor only when its
                            // parameters are a dictionary, which costs one more buffer swap.
                            StreamFilters.FlateDecode(pdfBlockStream, pdfBlockStream2);
                            if (!(pdfCosArray2[j] is PdfCosDictionary decodeParms))
                            {
                                break;
                            }

                            if (pdfBlockStream == pdfStream)
                            {
                                pdfBlockStream = new PdfBlockStream();
                            }

                            PdfBlockStream pdfBlockStream4 = pdfBlockStream;
                            pdfBlockStream = pdfBlockStream2;
                            pdfBlockStream2 = pdfBlockStream4;
                            pdfBlockStream2.SetLength(0L, false);
                            StreamFilters.DecodePredictor(pdfBlockStream, decodeParms, pdfBlockStream2);
                            break;
                        }
                    case "/AHx":
                    case "/ASCIIHexDecode":
                        {
                            StreamFilters.DecodeAsciiHex(pdfBlockStream, pdfBlockStream2);
                            break;
                        }
                    case "/A85":
                    case "/ASCII85Decode":
                        {
                            StreamFilters.DecodeAscii85(pdfBlockStream, pdfBlockStream2);
                            break;
                        }
                    case "/RL":
                    case "/RunLengthDecode":
                        {
                            StreamFilters.DecodeRunLength(pdfBlockStream, pdfBlockStream2);
                            break;
                        }
                    case "/CCF":
                    case "/CCITTFaxDecode":
                        {
                            CcittDecoder ccittDecoder = new CcittDecoder(pdfCosArray2[j] as PdfCosDictionary);
                            ccittDecoder.Decode(pdfBlockStream, pdfBlockStream2);
                            break;
                        }
                    case "/JBIG2":
                    case "/JBIG2Decode":
                        {
                            Jbig2Decoder jbig2Decoder = new Jbig2Decoder(pdfCosArray2[j] as PdfCosDictionary);
                            jbig2Decoder.Decode(pdfBlockStream, pdfBlockStream2);
                            break;
                        }
                    case "/DCT":
                    case "/DCTDecode":
                        // DCT and JPX data is not decoded here: the output is the input itself,
                        // and only the format is recorded for later decoding.
                        pdfBlockStream2 = pdfBlockStream;
                        imageFormat = PdfVisualImageFormat.Jpeg;
                        break;
                    case "/JPX":
                    case "/JPXDecode":
                        pdfBlockStream2 = pdfBlockStream;
                        imageFormat = PdfVisualImageFormat.Jpeg2000;
                        break;
                    case "/LZW":
                    case "/LZWDecode":
                        {
                            LzwDecoder lzwDecoder = new LzwDecoder(pdfCosArray2[j] as PdfCosDictionary);
                            // Reset comes before Decode, and each LZW filter gets its own decoder.
                            lzwDecoder.Reset();
                            lzwDecoder.Decode(pdfBlockStream, pdfBlockStream2);
                            break;
                        }
                }
            }

            // The last output buffer is returned once any swap has happened, or when there was
            // exactly one filter. With no filters, the object's own stream comes back, which is
            // what the UpdateBuilder check in Decode looks for.
            if (pdfBlockStream != pdfStream || pdfCosArray.Length == 1)
            {
                pdfStream = pdfBlockStream2;
            }

            pdfStream.Position = 0L;
            return pdfStream as PdfBlockStream;
        }

        private static double[] GetDecodeArray(PdfCosStream imageObject, PdfColorSpace colorSpace, int componentCount, int bitsPerComponent)
        {
            // A fixed 64-slot array is returned, holding a low and a high value for each component
            // in turn; unused slots stay zero.
            double[] array = new double[64];
            PdfCosArray pdfCosArray = imageObject[PdfNames.Decode] as PdfCosArray;
            if (pdfCosArray != null)
            {
                double[] array2 = pdfCosArray.CheckImage();
                // Extra entries past two per component are ignored, and missing ones stay zero.
                int num = Math.Min(componentCount * 2, array2.Length);
                for (int i = 0; i < num; i++)
                {
                    array[i] = array2[i];
                }
            }
            else
            {
                double num2 ;
                if (colorSpace == null || colorSpace.Type != PdfColorSpaceType.Indexed)
                {
                    num2 = 1.0;
                }
                else
                {
                    // Indexed images map onto index values, so 8 bits gives [0 255], while other
                    // spaces default to [0 1] for each component, as in [0 1 0 1 0 1] for RGB.
                    num2 = (1 << bitsPerComponent) - 1;
                }

                for (int j = 0; j < componentCount * 2; j++)
                {
                    array[j] = ((j & 1) == 1) ? num2 : 0.0;
                }
            }

            return array;
        }

        /// <summary>
        /// Null means no colour-key masking. Otherwise the result is one int pair per component,
        /// zero-padded or cut short: with 3 components, Mask [10 20 30] gives [10 20 30 0 0 0].
        /// </summary>
        private static int[] GetChromaKeyMask(PdfCosStream imageObject, int componentCount)
        {
            int[] array = null;
            PdfCosArray pdfCosArray = imageObject[PdfNames.Mask] as PdfCosArray;
            if (pdfCosArray != null)
            {
                int[] array2 = pdfCosArray.ChangeImage();
                int num = Math.Min(array2.Length, componentCount * 2);
                array = new int[componentCount * 2];
                for (int i = 0; i < num; i++)
                {
                    array[i] = array2[i];
                }
            }

            return array;
        }

        private static void DecodeIndexedSamples(PdfBlockStream stream, double[] decodeArray, int maxIndex)
        {
            int num = 0;
            int num2 = 0;
            // Each bound is truncated to an int and then scaled to 8.8 fixed point.
            int num3 = (int)decodeArray[0] * 256;
            int num4 = (int)decodeArray[1] * 256;
            num = num3;
            num2 = (num4 - num3) / maxIndex;
            // The default [0 max] range leaves bytes unchanged, so the work is skipped. Decode
            // [255 0] with max 255 gives a start of 65280 and a step of −256, which maps each byte
            // b to 255 − b.
            if (num3 != 0 || num4 != maxIndex * 256)
            {
                for (int i = 0; i < stream.UpdateBuilder.Count; i++)
                {
                    for (int j = 0; j < stream.UpdateBuilder[i].Length; j++)
                    {
                        stream.UpdateBuilder[i][j] = (byte)(num + ((stream.UpdateBuilder[i][j] << 8) * num2 >> 8) >> 8);
                    }
                }
            }
        }

        private static void DecodeSamples(PdfBlockStream stream, double[] decodeArray, int componentCount)
        {
            int[] array = new int[32];
            int[] array2 = new int[32];
            bool flag = false;
            for (int i = 0; i < componentCount; i++)
            {
                // Bounds are scaled to 0–255. Each component keeps its start and its span (high −
                // low), so [1 0] becomes a start of 255 and a span of −255.
                int num = (int)(decodeArray[i * 2] *  255.0);
                int num2 = (int)(decodeArray[i * 2 + 1] *  255.0);
                array[i] = num;
                array2[i] = num2 - num;
                // Remapping runs only when some component differs from the default [0 1].
                flag = (flag || num != 0 || num2 != 255);
            }

            if (flag)
            {
                int num3 = 0;
                // The position is saved here and restored after the pass, so the caller's reading
                // starts where it did before.
                long position = stream.Position;
                while (stream.Peek() != -1)
                {
                    for (int j = 0; j < componentCount; j++)
                    {
                        num3 = stream.Peek();
                        // Each byte becomes the start plus the span scaled by
                        // PdfMath.MultiplyNormalized.
                        num3 = array[j] + PdfMath.MultiplyNormalized(num3, array2[j]);
                        stream.WriteByte((byte)num3);
                    }
                }

                stream.Position = position;
            }
        }

        private static PdfArgbStream DecodeDctToArgb(PdfCosStream imageObject, int width, int height)
        {
            // One ARGB entry per pixel is set aside, and checked arithmetic throws if width ×
            // height overflows.
            PdfArgbStream pdfArgbStream = new PdfArgbStream(checked(width * height));
            // Rewound so the DCT filter reads the encoded data from its first byte.
            imageObject.InternalStream.Position = 0L;

            DctDecodeFilter dctFilter = new DctDecodeFilter(imageObject) { ExtractOnly = false };
            dctFilter.Decode(imageObject.InternalStream, pdfArgbStream, true);
            return pdfArgbStream;
        }

        private static bool IsRgbOrCmykDctImage(PdfCosStream imageObject)
        {
            // The default is 0 here, so an image without BitsPerComponent never qualifies.
            int num = imageObject.EditMenu(PdfNames.BitsPerComponent, 0);
            string keyValueAsString = imageObject.GetKeyValueAsString(PdfNames.ColorSpace, "");
            PdfCosArray pdfCosArray = imageObject[PdfNames.Filter] as PdfCosArray;
            bool flag = false;
            if (pdfCosArray == null && imageObject[PdfNames.Filter] is PdfCosName pdfCosName)
            {
                pdfCosArray = new PdfCosArray { pdfCosName };
            }

            if (pdfCosArray != null && pdfCosArray.Length == 1)
            {
                // Exactly one filter, named /DCTDecode in full, is needed; the /DCT short form and
                // filter chains take the general path in Decode.
                flag = ((pdfCosArray[0] as PdfCosName).Value == "/DCTDecode");
            }

            // The colour space must be a plain /DeviceRGB or /DeviceCMYK name, so ICC-based or
            // array colour spaces are excluded.
            return num == 8 && (keyValueAsString == "/DeviceRGB" || keyValueAsString == "/DeviceCMYK") && flag;
        }
    }
}
