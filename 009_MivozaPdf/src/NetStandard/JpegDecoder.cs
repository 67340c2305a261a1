/*
 * Decodes a JPEG stream with 8-bit precision and one to four components into 8-bit samples that
 * callers pull one pixel or one sample at a time. BeginDecode reads marker segments up to the
 * first scan and then takes one of two paths. If the frame is progressive, or the first scan
 * leaves out some components, every scan is entropy-decoded into whole-image coefficient planes,
 * and QuoteIcon then turns all of them into samples in one pass. Otherwise only one strip, one MCU
 * tall, is kept, and InsertDisk decodes the next strip whenever the read cursor runs off the
 * current one. ReadPixel, FormatOutline, EditMenu and DecodeTo share the cursor fields, so
 * BeginDecode must run first. All bytes come through ReadByte on the one input stream.
 */
namespace Mivoza.Pdf.NetStandard {
	using System;
	using System.IO;
	using Mivoza.Pdf.Core;
	using Mivoza.Pdf.Graphics;
	using Mivoza.Pdf.Services;

	internal class JpegDecoder
	{
		/// <summary>
		/// Set false by the frame reader at markers 192 and 193 and true at marker 194; it picks
		/// the progressive block decoder. Together with variableMap it chooses between the
		/// whole-image path and the strip path.
		/// </summary>
		private bool firstWindow;

		/// <summary>
		/// True when the scan just read lists every frame component. If it is false on a
		/// non-progressive frame, the whole-image path is used.
		/// </summary>
		private bool variableMap;

		/// <summary>
		/// MCU width in pixels: the largest horizontal sampling factor times 8, so 8 to 32.
		/// </summary>
		private int idInitialized;

		/// <summary>
		/// MCU height in pixels, at most 32. This is why the constructor gives each component 32
		/// row slots in filterAvailable.
		/// </summary>
		private int propStoreSet;

		/// <summary>
		/// Image width rounded up to a whole number of MCUs. It is also the row stride of every
		/// plane in syncObjectID.
		/// </summary>
		private int windowDisposed;

		/// <summary>
		/// Image height rounded up to a whole number of MCUs, used only by the whole-image path.
		/// </summary>
		private int sessionHeader;

		/// <summary>
		/// -1 means no Adobe segment has been seen yet, and BeginDecode then picks 0 or 1. Any
		/// nonzero value turns on the colour conversion in InsertDisk and QuoteIcon.
		/// </summary>
		private int adobeTransform;

		private bool jfifMarker;

		private bool adobeMarker;

		/// <summary>
		/// Number of MCUs between restart markers; 0 turns restart checking off.
		/// </summary>
		private int restartInterval;

		/// <summary>
		/// Goes up only when a quantization table id equals its current value, so it counts tables
		/// defined in order from id 0.
		/// </summary>
		private int currentManager;

		/// <summary>
		/// One more than the highest DC Huffman table id defined so far.
		/// </summary>
		private int addressCollection;

		/// <summary>
		/// One more than the highest AC Huffman table id defined so far.
		/// </summary>
		private int firstVersion;

		/// <summary>
		/// Component index of the read cursor, used by FormatOutline and EditMenu.
		/// </summary>
		private int pathCollection;

		/// <summary>
		/// Column of the read cursor.
		/// </summary>
		private int activeOutput;

		/// <summary>
		/// Image row of the read cursor. Setting it to height marks the end of data, after which
		/// every read returns -1 or writes nothing.
		/// </summary>
		private int previousId;

		/// <summary>
		/// Row of the read cursor inside the current strip. Once it reaches propStoreSet, the next
		/// read decodes a new strip.
		/// </summary>
		private int messageHandle;

		/// <summary>
		/// Number of MCUs left before the next restart marker is expected. CleanPath reloads it
		/// from restartInterval.
		/// </summary>
		private int firstLog;

		/// <summary>
		/// Restart marker expected next. It cycles through 208 to 215 and wraps back to 208 after
		/// 215.
		/// </summary>
		private int variableDisposed;

		/// <summary>
		/// Number of blocks still covered by an end-of-band run in progressive AC scans. Each
		/// covered block only receives refinement bits.
		/// </summary>
		private int outputEnabled;

		/// <summary>
		/// Entropy-coded byte from which ReadBit takes its bits.
		/// </summary>
		private int colorAvailable;

		/// <summary>
		/// Number of bits of colorAvailable not yet used. When it is 0, ReadBit fetches a new byte.
		/// </summary>
		private int reasonHandle;

		private Stream input;

		/// <summary>
		/// Set by BeginDecode. It makes DecodeTo emit four channels for three-component images and
		/// route ARGB output through the CMYK to RGB conversion.
		/// </summary>
		private bool cmykOutput;

		/// <summary>
		/// These six constants are the fixed-point multipliers of the IDCT butterflies in
		/// DequantizeAndIdct. Each product is paired there with the rounding shift (&gt;&gt;8,
		/// &gt;&gt;10 or &gt;&gt;12) that matches its scale.
		/// </summary>
		private const int activeManager = 4017;

		private const int firstLock = 799;

		private const int parentData = 3406;

		private const int idToken = 2276;

		private const int containerInitialized = 1567;

		private const int managerEnabled = 3784;

		private const int lastCaption = 5793;

		private const int captionSet = 2896;

		/// <summary>
		/// These four constants are multipliers for the YCbCr to RGB conversion with 16 fractional
		/// bits. The formulas add 32768 and shift right by 16 to round back to integers.
		/// </summary>
		private const int wrapperList = 91881;

		private const int categoryCollection = -22553;

		private const int uriInstance = -46802;

		private const int parentFilter = 116130;

		/// <summary>
		/// Position of the value 0 in the clamp table uriHandle, so uriHandle[logLength + v] clamps
		/// v to 0..255.
		/// </summary>
		private const int logLength = 256;

		/// <summary>
		/// Always 0 when the constructor checks it, so the clamp table is filled once for each
		/// instance.
		/// </summary>
		private int logCollection;

		private int width;

		private int height;

		private int numComponents;

		private int orientation;

		private JpegComponent[] frameComponents = new JpegComponent[4];

		private JpegScan scan = new JpegScan();

		/// <summary>
		/// Four quantization tables of 64 entries. They are stored in the same in-block positions
		/// that uriCount gives the coefficients, so DequantizeAndIdct can multiply entry by entry.
		/// </summary>
		private short[][] quantizationTables = new short[4][];

		private JpegHuffmanTable[] dcTables = new JpegHuffmanTable[4];

		private JpegHuffmanTable[] acTables = new JpegHuffmanTable[4];

		/// <summary>
		/// Strip buffers indexed as [component][row within strip][x]. Rows are allocated by
		/// BeginDecode with windowDisposed entries on the strip path.
		/// </summary>
		private int[][][] filterAvailable = new int[4][][];

		/// <summary>
		/// Whole-image planes, one per component, of windowDisposed * sessionHeader ints. They hold
		/// coefficients during ExtractDatabase and samples after QuoteIcon.
		/// </summary>
		private int[][] syncObjectID = new int[4][];

		/// <summary>
		/// Clamp table of 768 entries: entries 0..255 hold 0, entries 256..511 hold 0..255, and
		/// entries 512..767 hold 255. For example, uriHandle[256 - 5] is 0 and uriHandle[256 + 300]
		/// is 255.
		/// </summary>
		private int[] uriHandle = new int[768];

		/// <summary>
		/// Maps the k-th coefficient in stream order to its row-major index in the 8x8 block. The
		/// block decoders and the quantization table reader both use it.
		/// </summary>
		private static int[] uriCount = new int[64]
		{
			0, 1, 8, 16, 9, 2, 3, 10, 17, 24,
			32, 25, 18, 11, 4, 5, 12, 19, 26, 33,
			40, 48, 41, 34, 27, 20, 13, 6, 7, 14,
			21, 28, 35, 42, 49, 56, 57, 50, 43, 36,
			29, 22, 15, 23, 30, 37, 44, 51, 58, 59,
			52, 45, 38, 31, 39, 46, 53, 60, 61, 54,
			47, 55, 62, 63
		};

		internal int Width => width;

		internal int Height => height;

		internal int ComponentCount => numComponents;

		internal int Orientation => orientation;

		internal bool HasAdobeMarker => adobeMarker;

		/// <summary>
		/// Keeps the stream and preallocates the fixed-size tables. Strip rows and image planes are
		/// sized later by BeginDecode, once the frame size is known.
		/// </summary>
		internal JpegDecoder(Stream firstWindow)
		{
			input = firstWindow;
			adobeTransform = -1;
			this.firstWindow = (variableMap = false);
			width = (height = 0);
			orientation = 1;
			idInitialized = (propStoreSet = 0);
			numComponents = 0;
			pathCollection = 0;
			activeOutput = (previousId = (messageHandle = 0));
			filterAvailable[0] = new int[32][];
			filterAvailable[1] = new int[32][];
			filterAvailable[2] = new int[32][];
			filterAvailable[3] = new int[32][];
			quantizationTables[0] = new short[64];
			quantizationTables[1] = new short[64];
			quantizationTables[2] = new short[64];
			quantizationTables[3] = new short[64];
			dcTables[0] = new JpegHuffmanTable();
			dcTables[1] = new JpegHuffmanTable();
			dcTables[2] = new JpegHuffmanTable();
			dcTables[3] = new JpegHuffmanTable();
			acTables[0] = new JpegHuffmanTable();
			acTables[1] = new JpegHuffmanTable();
			acTables[2] = new JpegHuffmanTable();
			acTables[3] = new JpegHuffmanTable();
			int i;
			for (i = 0; i < 4; i++)
			{
				for (int j = 0; j < 32; j++)
				{
					filterAvailable[i][j] = null;
				}
				syncObjectID[i] = null;
			}
			// Builds the clamp table in its three ranges. Indices are written as 256 + i so that i
			// reads as the value being clamped.
			if (logCollection == 0)
			{
				for (i = -256; i < 0; i++)
				{
					uriHandle[256 + i] = 0;
				}
				for (i = 0; i < 256; i++)
				{
					uriHandle[256 + i] = i;
				}
				for (i = 256; i < 512; i++)
				{
					uriHandle[256 + i] = 255;
				}
				logCollection = 1;
			}
		}

		/// <summary>
		/// Resets the frame state and reads headers up to the first scan, then sets up one of the
		/// two decode paths. If any header is bad, previousId is set to height so that every read
		/// that follows reports end of data.
		/// </summary>
		internal void BeginDecode(bool cmyk)
		{
			cmykOutput = cmyk;
			this.firstWindow = (variableMap = false);
			width = (height = 0);
			numComponents = 0;
			currentManager = 0;
			addressCollection = 0;
			firstVersion = 0;
			jfifMarker = false;
			adobeMarker = false;
			restartInterval = 0;
			if (!ReadHeaders())
			{
				previousId = height;
				return;
			}
			// Single-component images always use 1x1 sampling, whatever the frame header said, so
			// the MCU is a single 8x8 block.
			if (numComponents == 1)
			{
				frameComponents[0].HorizontalSampling = (frameComponents[0].VerticalSampling = 1);
			}
			// The MCU size comes from the largest sampling factors. For example, Y at 2x2 with Cb
			// and Cr at 1x1 gives idInitialized = propStoreSet = 16.
			idInitialized = frameComponents[0].HorizontalSampling;
			propStoreSet = frameComponents[0].VerticalSampling;
			for (int i = 1; i < numComponents; i++)
			{
				if (frameComponents[i].HorizontalSampling > idInitialized)
				{
					idInitialized = frameComponents[i].HorizontalSampling;
				}
				if (frameComponents[i].VerticalSampling > propStoreSet)
				{
					propStoreSet = frameComponents[i].VerticalSampling;
				}
			}
			idInitialized *= 8;
			propStoreSet *= 8;
			// With no Adobe segment, a three-component image is converted unless it has no JFIF
			// segment and its component ids are 82, 71 and 66. Images with one, two or four
			// components are not converted.
			if (adobeTransform == -1)
			{
				if (numComponents == 3)
				{
					if (jfifMarker)
					{
						adobeTransform = 1;
					}
					else if (frameComponents[0].Id == 82 && frameComponents[1].Id == 71 && frameComponents[2].Id == 66)
					{
						adobeTransform = 0;
					}
					else
					{
						adobeTransform = 1;
					}
				}
				else
				{
					adobeTransform = 0;
				}
			}
			if (this.firstWindow || !variableMap)
			{
				// Rounds up to whole MCUs. With width 100 and a 16-pixel MCU, (100 + 15) / 16 * 16
				// = 112.
				windowDisposed = (width + idInitialized - 1) / idInitialized * idInitialized;
				sessionHeader = (height + propStoreSet - 1) / propStoreSet * propStoreSet;
				for (int i = 0; i < numComponents; i++)
				{
					syncObjectID[i] = new int[windowDisposed * sessionHeader];
				}
				// Each pass decodes one scan; ReadHeaders then reads up to the next scan header.
				// The loop ends when ReadHeaders returns false, which happens at the end-of-image
				// marker, at end of stream or on a bad segment. Only then are the planes turned
				// into samples.
				do
				{
					variableDisposed = 208;
					CleanPath();
					ExtractDatabase();
				}
				while (ReadHeaders());
				QuoteIcon();
				// The cursor starts at component 0 of pixel (0, 0).
				pathCollection = (activeOutput = (previousId = 0));
				return;
			}
			// Streaming path: it allocates one strip of propStoreSet rows of padded width for each
			// component.
			windowDisposed = (width + idInitialized - 1) / idInitialized * idInitialized;
			for (int i = 0; i < numComponents; i++)
			{
				for (int j = 0; j < propStoreSet; j++)
				{
					filterAvailable[i][j] = new int[windowDisposed];
				}
			}
			pathCollection = (activeOutput = (previousId = 0));
			// Setting the strip row to propStoreSet makes the first read call InsertDisk to decode
			// strip 0.
			messageHandle = propStoreSet;
			variableDisposed = 208;
			CleanPath();
		}

		/// <summary>
		/// Pulls width * height pixels through ReadPixel. In ARGB mode it writes into the buffer of
		/// a PdfArgbStream; otherwise it writes interleaved component bytes one image row at a
		/// time.
		/// </summary>
		internal void DecodeTo(Stream output, bool toArgb)
		{
			// Three-component images gain a fourth channel when CMYK output was requested.
			// ReadPixel fills only numComponents bytes, so that fourth byte keeps whatever the
			// buffer held.
			int componentCount = ((numComponents == 3 && cmykOutput) ? 4 : numComponents);
			if (toArgb)
			{
				byte[] pixel = new byte[componentCount];
				int[] buffer = ((object)output as PdfArgbStream).Buffer;
				if (cmykOutput)
				{
					// Each sample is scaled to 0..1 for PdfColorUtility.ConvertCmykToRgb. The RGB
					// result is scaled back to bytes with +0.5 rounding.
					double red = 0.0;
					double green = 0.0;
					double blue = 0.0;
					double[] cmyk = new double[4];
					for (int i = 0; i < width * height; i++)
					{
						ReadPixel(pixel, 0);
						cmyk[0] = pixel[0] / 255.0;
						cmyk[1] = pixel[1] / 255.0;
						cmyk[2] = pixel[2] / 255.0;
						cmyk[3] = pixel[3] / 255.0;
						PdfColorUtility.ConvertCmykToRgb(cmyk, 0, ref red, ref green, ref blue);
						byte r = (byte)(red * 255.0 + 0.5);
						byte g = (byte)(green * 255.0 + 0.5);
						byte b = (byte)(blue * 255.0 + 0.5);
						// -16777216 supplies an alpha byte of 255; the channels are packed into
						// bits 16, 8 and 0.
						buffer[i] = -16777216 + (r << 16) + (g << 8) + b;
					}
					return;
				}
				for (int i = 0; i < width * height; i++)
				{
					ReadPixel(pixel, 0);
					buffer[i] = -16777216 + (pixel[0] << 16) + (pixel[1] << 8) + pixel[2];
				}
				return;
			}
			byte[] row = new byte[componentCount * width];
			for (int y = 0; y < height; y++)
			{
				int offset = 0;
				for (int x = 0; x < width; x++)
				{
					ReadPixel(row, offset);
					offset += componentCount;
				}
				output.Write(row, 0, row.Length);
			}
		}

		/// <summary>
		/// Drops the references to all strip rows and whole-image planes. Any read afterwards would
		/// find those arrays null.
		/// </summary>
		internal void CheckDirectory()
		{
			for (int i = 0; i < 4; i++)
			{
				for (int j = 0; j < 32; j++)
				{
					filterAvailable[i][j] = null;
				}
				syncObjectID[i] = null;
			}
		}

		/// <summary>
		/// Returns one component sample and moves the cursor on, going through components, then
		/// columns, then rows. For a 3-component image, three calls return R, G and B of one pixel
		/// before the column advances. It returns -1 once every row has been read or a strip fails
		/// to decode.
		/// </summary>
		internal int FormatOutline()
		{
			if (previousId >= height)
			{
				return -1;
			}
			int value;
			if (firstWindow || !variableMap)
			{
				value = syncObjectID[pathCollection][previousId * windowDisposed + activeOutput];
				if (++pathCollection == numComponents)
				{
					pathCollection = 0;
					if (++activeOutput == width)
					{
						activeOutput = 0;
						previousId++;
					}
				}
			}
			else
			{
				// The strip path refills at strip boundaries. A decode failure ends the image by
				// moving previousId to height.
				if (messageHandle >= propStoreSet)
				{
					if (!InsertDisk())
					{
						previousId = height;
						return -1;
					}
					pathCollection = 0;
					activeOutput = 0;
					messageHandle = 0;
				}
				value = filterAvailable[pathCollection][messageHandle][activeOutput];
				if (++pathCollection == numComponents)
				{
					pathCollection = 0;
					if (++activeOutput == width)
					{
						activeOutput = 0;
						previousId++;
						messageHandle++;
						// After the last row the stream should sit at the end-of-image marker,
						// which ReadEndOfImage reads. Its result is not used.
						if (previousId == height)
						{
							ReadEndOfImage();
						}
					}
				}
			}
			return value;
		}

		/// <summary>
		/// Copies every component of the current pixel into firstWindow starting at index
		/// variableMap, then moves to the next pixel. It resets the component cursor, so mixing it
		/// with FormatOutline always starts the next sample at component 0.
		/// </summary>
		internal void ReadPixel(byte[] firstWindow, int variableMap)
		{
			if (previousId >= height)
			{
				return;
			}
			if (this.firstWindow || !this.variableMap)
			{
				for (int i = 0; i < numComponents; i++)
				{
					firstWindow[i + variableMap] = (byte)syncObjectID[i][previousId * windowDisposed + activeOutput];
				}
				pathCollection = 0;
				if (++activeOutput == width)
				{
					activeOutput = 0;
					previousId++;
				}
				return;
			}
			if (messageHandle >= propStoreSet)
			{
				if (!InsertDisk())
				{
					previousId = height;
					return;
				}
				pathCollection = 0;
				activeOutput = 0;
				messageHandle = 0;
			}
			for (int i = 0; i < numComponents; i++)
			{
				firstWindow[i + variableMap] = (byte)filterAvailable[i][messageHandle][activeOutput];
			}
			pathCollection = 0;
			if (++activeOutput == width)
			{
				activeOutput = 0;
				previousId++;
				messageHandle++;
				if (previousId == height)
				{
					ReadEndOfImage();
				}
			}
		}

		/// <summary>
		/// Same lookup as FormatOutline without moving the cursor. It may still decode a new strip
		/// when the cursor sits at a strip boundary.
		/// </summary>
		private int EditMenu()
		{
			if (previousId >= height)
			{
				return -1;
			}
			if (firstWindow || !variableMap)
			{
				return syncObjectID[pathCollection][previousId * windowDisposed + activeOutput];
			}
			if (messageHandle >= propStoreSet)
			{
				if (!InsertDisk())
				{
					previousId = height;
					return -1;
				}
				pathCollection = 0;
				activeOutput = 0;
				messageHandle = 0;
			}
			return filterAvailable[pathCollection][messageHandle][activeOutput];
		}

		/// <summary>
		/// Runs at the start of each scan and after each restart marker. It drops leftover bits,
		/// resets every DC predictor to 0, clears any pending end-of-band run and restarts the MCU
		/// countdown.
		/// </summary>
		private void CleanPath()
		{
			reasonHandle = 0;
			firstLog = restartInterval;
			for (int i = 0; i < numComponents; i++)
			{
				frameComponents[i].DcPredictor = 0;
			}
			outputEnabled = 0;
		}

		/// <summary>
		/// Decodes one strip of MCUs into filterAvailable: each block is decoded, dequantized,
		/// inverse-transformed and replicated up to the MCU grid. Each MCU is then colour-converted
		/// in place. It returns false on a Huffman or bit-read error or an unexpected restart
		/// marker.
		/// </summary>
		private bool InsertDisk()
		{
			int[] coefficients = new int[64];
			int[] samples = new int[64];
			for (int x = 0; x < width; x += idInitialized)
			{
				// firstLog counts down once per MCU, so with restartInterval 4 a marker is
				// required before MCUs 4, 8, and so on. The check requires restartInterval > 0, so
				// a negative firstLog never triggers it.
				if (restartInterval > 0 && firstLog == 0)
				{
					if (ReadMarker() != variableDisposed)
					{
						return false;
					}
					if (++variableDisposed == 216)
					{
						variableDisposed = 208;
					}
					CleanPath();
				}
				for (int component = 0; component < numComponents; component++)
				{
					// A component sampled below the maximum covers more pixels per block. With a
					// 16-pixel MCU and horizontal sampling 1, the block is 16 wide and scaleX is
					// 2, so each sample fills two columns.
					int blockWidth = idInitialized / frameComponents[component].HorizontalSampling;
					int blockHeight = propStoreSet / frameComponents[component].VerticalSampling;
					int scaleX = blockWidth / 8;
					int scaleY = blockHeight / 8;
					for (int row = 0; row < propStoreSet; row += blockHeight)
					{
						for (int column = 0; column < idInitialized; column += blockWidth)
						{
							if (!DecodeBaselineBlock(dcTables[scan.DcTable[component]], acTables[scan.AcTable[component]], ref frameComponents[component].DcPredictor, coefficients))
							{
								return false;
							}
							DequantizeAndIdct(quantizationTables[frameComponents[component].QuantizationTable], coefficients, samples);
							int offset = x + column;
							// Fast paths for no scaling and for 2x2 replication. The general
							// branch repeats each sample scaleX by scaleY times.
							if (scaleX == 1 && scaleY == 1)
							{
								for (int line = 0, k = 0; line < 8; line++, k += 8)
								{
									int[] target = filterAvailable[component][row + line];
									for (int s = 0; s < 8; s++)
									{
										target[offset + s] = samples[k + s];
									}
								}
							}
							else if (scaleX == 2 && scaleY == 2)
							{
								for (int line = 0, k = 0; line < 16; line += 2, k += 8)
								{
									int[] upper = filterAvailable[component][row + line];
									int[] lower = filterAvailable[component][row + line + 1];
									for (int s = 0; s < 8; s++)
									{
										upper[offset + 2 * s] = upper[offset + 2 * s + 1] = lower[offset + 2 * s] = lower[offset + 2 * s + 1] = samples[k + s];
									}
								}
							}
							else
							{
								int k = 0;
								for (int line = 0, rowOffset = 0; line < 8; line++, rowOffset += scaleY)
								{
									for (int s = 0, columnOffset = 0; s < 8; s++, columnOffset += scaleX)
									{
										for (int dy = 0; dy < scaleY; dy++)
										{
											for (int dx = 0; dx < scaleX; dx++)
											{
												filterAvailable[component][row + rowOffset + dy][offset + columnOffset + dx] = samples[k];
											}
										}
										k++;
									}
								}
							}
						}
					}
				}
				firstLog--;
				// Conversion runs over the whole MCU after all components are decoded, because
				// each output channel needs all three inputs. For four components, the first three
				// channels are converted and then replaced by 255 minus the result; the fourth is
				// left as decoded.
				if (adobeTransform != 0)
				{
					if (numComponents == 3)
					{
						for (int row = 0; row < propStoreSet; row++)
						{
							for (int column = 0; column < idInitialized; column++)
							{
								int luma = filterAvailable[0][row][x + column];
								int cb = filterAvailable[1][row][x + column] - 128;
								int cr = filterAvailable[2][row][x + column] - 128;
								int red = (luma << 16) + wrapperList * cr + 32768 >> 16;
								filterAvailable[0][row][x + column] = uriHandle[logLength + red];
								int green = (luma << 16) + categoryCollection * cb + uriInstance * cr + 32768 >> 16;
								filterAvailable[1][row][x + column] = uriHandle[logLength + green];
								int blue = (luma << 16) + parentFilter * cb + 32768 >> 16;
								filterAvailable[2][row][x + column] = uriHandle[logLength + blue];
							}
						}
					}
					else if (numComponents == 4)
					{
						for (int row = 0; row < propStoreSet; row++)
						{
							for (int column = 0; column < idInitialized; column++)
							{
								int luma = filterAvailable[0][row][x + column];
								int cb = filterAvailable[1][row][x + column] - 128;
								int cr = filterAvailable[2][row][x + column] - 128;
								int red = (luma << 16) + wrapperList * cr + 32768 >> 16;
								filterAvailable[0][row][x + column] = 255 - uriHandle[logLength + red];
								int green = (luma << 16) + categoryCollection * cb + uriInstance * cr + 32768 >> 16;
								filterAvailable[1][row][x + column] = 255 - uriHandle[logLength + green];
								int blue = (luma << 16) + parentFilter * cb + 32768 >> 16;
								filterAvailable[2][row][x + column] = 255 - uriHandle[logLength + blue];
							}
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Entropy-decodes one scan into the whole-image planes without doing the inverse
		/// transform. The coefficients of each block are stored inside that block's pixel area, 8
		/// values on every scaleY-th row, so that QuoteIcon can read them back from the same
		/// places.
		/// </summary>
		private void ExtractDatabase()
		{
			int[] coefficients = new int[64];
			int stepX;
			int stepY;
			int component;
			// A single-component scan walks that component's own blocks, not whole MCUs. So the
			// step is that component's block size, and the matching component is the first one
			// marked in scan.InScan.
			if (scan.ComponentCount == 1)
			{
				for (component = 0; component < numComponents; component++)
				{
					if (scan.InScan[component])
					{
						break;
					}
				}
				stepX = idInitialized / frameComponents[component].HorizontalSampling;
				stepY = propStoreSet / frameComponents[component].VerticalSampling;
			}
			else
			{
				stepX = idInitialized;
				stepY = propStoreSet;
			}
			for (int y = 0; y < height; y += stepY)
			{
				for (int x = 0; x < width; x += stepX)
				{
					// Restart handling works as in InsertDisk. A wrong marker ends this scan early
					// and leaves the planes partly decoded.
					if (restartInterval > 0 && firstLog == 0)
					{
						if (ReadMarker() != variableDisposed)
						{
							return;
						}
						if (++variableDisposed == 216)
						{
							variableDisposed = 208;
						}
						CleanPath();
					}
					for (component = 0; component < numComponents; component++)
					{
						if (!scan.InScan[component])
						{
							continue;
						}
						int blockWidth = idInitialized / frameComponents[component].HorizontalSampling;
						int blockHeight = propStoreSet / frameComponents[component].VerticalSampling;
						int scaleY = blockHeight / 8;
						for (int row = 0; row < stepY; row += blockHeight)
						{
							for (int column = 0; column < stepX; column += blockWidth)
							{
								// Existing coefficients are loaded first because progressive scans
								// add to earlier results. Baseline decoding overwrites all 64
								// values anyway.
								int[] plane = syncObjectID[component];
								int index = (y + row) * windowDisposed + (x + column);
								for (int line = 0, k = 0; line < 8; line++, k += 8)
								{
									for (int s = 0; s < 8; s++)
									{
										coefficients[k + s] = plane[index + s];
									}
									index += windowDisposed * scaleY;
								}
								if (firstWindow)
								{
									if (!DecodeProgressiveBlock(dcTables[scan.DcTable[component]], acTables[scan.AcTable[component]], ref frameComponents[component].DcPredictor, coefficients))
									{
										return;
									}
								}
								else if (!DecodeBaselineBlock(dcTables[scan.DcTable[component]], acTables[scan.AcTable[component]], ref frameComponents[component].DcPredictor, coefficients))
								{
									return;
								}
								plane = syncObjectID[component];
								index = (y + row) * windowDisposed + (x + column);
								for (int line = 0, k = 0; line < 8; line++, k += 8)
								{
									for (int s = 0; s < 8; s++)
									{
										plane[index + s] = coefficients[k + s];
									}
									index += windowDisposed * scaleY;
								}
							}
						}
					}
					firstLog--;
				}
			}
		}

		/// <summary>
		/// Decodes one baseline block into 64 coefficients in row-major order. The DC value is the
		/// previous DC predictor plus a coded difference; AC values are placed through uriCount
		/// after their run of zeros. It returns false when DecodeHuffman or ReadBits reports 9999.
		/// </summary>
		private bool DecodeBaselineBlock(JpegHuffmanTable firstWindow, JpegHuffmanTable variableMap, ref int idInitialized, int[] propStoreSet)
		{
			int size = DecodeHuffman(firstWindow);
			if (size == 9999)
			{
				return false;
			}
			int value;
			if (size > 0)
			{
				value = ReadBits(size);
				if (value == 9999)
				{
					return false;
				}
			}
			else
			{
				value = 0;
			}
			// The predictor is updated in place, so the next block of the same component uses this
			// DC value. CleanPath resets it to 0.
			propStoreSet[0] = idInitialized = idInitialized + value;
			for (int i = 1; i < 64; i++)
			{
				propStoreSet[i] = 0;
			}
			int index = 1;
			while (index < 64)
			{
				int run = 0;
				int symbol = DecodeHuffman(variableMap);
				// Symbol 240 adds 16 to the zero run, at most three times in a row here, before a
				// real symbol is taken.
				while (symbol == 240 && run < 48)
				{
					run += 16;
					symbol = DecodeHuffman(variableMap);
				}
				if (symbol == 9999)
				{
					return false;
				}
				// Symbol 0 ends the block; the remaining coefficients stay 0 from the clearing
				// loop above.
				if (symbol == 0)
				{
					break;
				}
				// The high nibble is the run of zeros and the low nibble the bit length of the
				// value. For example, 0x23 skips two positions and reads a 3-bit value.
				run += symbol >> 4 & 15;
				size = symbol & 15;
				value = ReadBits(size);
				if (value == 9999)
				{
					return false;
				}
				// A run that moves past position 63 drops the value instead of writing out of
				// range.
				index += run;
				if (index < 64)
				{
					int position = uriCount[index++];
					propStoreSet[position] = value;
				}
			}
			return true;
		}

		/// <summary>
		/// Decodes one block of a progressive scan into the coefficients loaded by ExtractDatabase.
		/// It covers positions SpectralStart..SpectralEnd. A first pass (SuccessiveHigh 0) adds new
		/// values shifted left by SuccessiveLow; a refinement pass adds one correction bit to
		/// coefficients that are already nonzero. The same AC code serves both, since in a first
		/// pass every coefficient in the band is still 0 and no correction bits are read.
		/// </summary>
		private bool DecodeProgressiveBlock(JpegHuffmanTable firstWindow, JpegHuffmanTable variableMap, ref int idInitialized, int[] propStoreSet)
		{
			int size;
			int value;
			int bit;
			int position;
			int count;
			int index = scan.SpectralStart;
			if (index == 0)
			{
				if (scan.SuccessiveHigh == 0)
				{
					size = DecodeHuffman(firstWindow);
					if (size == 9999)
					{
						return false;
					}
					if (size > 0)
					{
						value = ReadBits(size);
						if (value == 9999)
						{
							return false;
						}
					}
					else
					{
						value = 0;
					}
					propStoreSet[0] += (idInitialized = idInitialized + value) << scan.SuccessiveLow;
				}
				else
				{
					bit = ReadBit();
					if (bit == -1)
					{
						return false;
					}
					propStoreSet[0] += bit << scan.SuccessiveLow;
				}
				index++;
			}
			if (scan.SpectralEnd == 0)
			{
				return true;
			}
			// The block lies inside a pending end-of-band run: it only takes correction bits for
			// its nonzero coefficients and uses up one block of the run.
			if (outputEnabled > 0)
			{
				while (index <= scan.SpectralEnd)
				{
					position = uriCount[index++];
					if (propStoreSet[position] != 0)
					{
						bit = ReadBit();
						if (bit == -1)
						{
							return false;
						}
						if (bit != 0)
						{
							propStoreSet[position] += 1 << scan.SuccessiveLow;
						}
					}
				}
				outputEnabled--;
				return true;
			}
			while (index <= scan.SpectralEnd)
			{
				int symbol = DecodeHuffman(variableMap);
				if (symbol == 9999)
				{
					return false;
				}
				// For symbol 240, 16 still-zero positions are skipped, and nonzero positions
				// passed along the way take a correction bit without counting toward the 16.
				if (symbol == 240)
				{
					count = 0;
					while (count < 16)
					{
						if (index > 63)
						{
							return false;
						}
						position = uriCount[index++];
						if (propStoreSet[position] == 0)
						{
							count++;
						}
						else
						{
							bit = ReadBit();
							if (bit == -1)
							{
								return false;
							}
							if (bit != 0)
							{
								propStoreSet[position] += 1 << scan.SuccessiveLow;
							}
						}
					}
				}
				else if ((symbol & 15) == 0)
				{
					// A zero size starts an end-of-band run of 2^run blocks plus run extra bits.
					// For example, symbol 0x20 followed by bits 01 gives 4 + 1 = 5 blocks,
					// including this one.
					int run = symbol >> 4;
					outputEnabled = 0;
					for (count = 0; count < run; count++)
					{
						bit = ReadBit();
						if (bit == -1)
						{
							return false;
						}
						outputEnabled = outputEnabled << 1 | bit;
					}
					outputEnabled += 1 << run;
					while (index <= scan.SpectralEnd)
					{
						position = uriCount[index++];
						if (propStoreSet[position] != 0)
						{
							bit = ReadBit();
							if (bit == -1)
							{
								return false;
							}
							if (bit != 0)
							{
								propStoreSet[position] += 1 << scan.SuccessiveLow;
							}
						}
					}
					outputEnabled--;
					return true;
				}
				else
				{
					// The value goes at the (run + 1)-th still-zero position; nonzero positions
					// passed on the way take correction bits. Going past position 63 counts as an
					// error.
					int run = symbol >> 4 & 15;
					size = symbol & 15;
					value = ReadBits(size);
					if (value == 9999)
					{
						return false;
					}
					count = 0;
					do
					{
						if (index > 63)
						{
							return false;
						}
						position = uriCount[index++];
						while (propStoreSet[position] != 0)
						{
							bit = ReadBit();
							if (bit == -1)
							{
								return false;
							}
							if (bit != 0)
							{
								propStoreSet[position] += 1 << scan.SuccessiveLow;
							}
							if (index > 63)
							{
								return false;
							}
							position = uriCount[index++];
						}
						count++;
					}
					while (count <= run);
					propStoreSet[position] = value << scan.SuccessiveLow;
				}
			}
			return true;
		}

		/// <summary>
		/// Runs once after all scans. For each block it dequantizes and inverse-transforms the
		/// coefficients held in the plane, and writes samples masked to 8 bits back over the same
		/// area with the same replication rules as InsertDisk. After each MCU it applies the colour
		/// conversion.
		/// </summary>
		private void QuoteIcon()
		{
			int[] coefficients = new int[64];
			int[] samples = new int[64];
			for (int y = 0; y < sessionHeader; y += propStoreSet)
			{
				for (int x = 0; x < windowDisposed; x += idInitialized)
				{
					for (int component = 0; component < numComponents; component++)
					{
						short[] table = quantizationTables[frameComponents[component].QuantizationTable];
						int blockWidth = idInitialized / frameComponents[component].HorizontalSampling;
						int blockHeight = propStoreSet / frameComponents[component].VerticalSampling;
						int scaleX = blockWidth / 8;
						int scaleY = blockHeight / 8;
						for (int row = 0; row < propStoreSet; row += blockHeight)
						{
							for (int column = 0; column < idInitialized; column += blockWidth)
							{
								// Coefficients are read with the same layout that ExtractDatabase
								// wrote: 8 consecutive values on every scaleY-th row of the block
								// area.
								int[] plane = syncObjectID[component];
								int index = (y + row) * windowDisposed + (x + column);
								for (int line = 0, k = 0; line < 8; line++, k += 8)
								{
									for (int s = 0; s < 8; s++)
									{
										coefficients[k + s] = plane[index + s];
									}
									index += windowDisposed * scaleY;
								}
								DequantizeAndIdct(table, coefficients, samples);
								plane = syncObjectID[component];
								index = (y + row) * windowDisposed + (x + column);
								if (scaleX == 1 && scaleY == 1)
								{
									for (int line = 0, k = 0; line < 8; line++, k += 8)
									{
										for (int s = 0; s < 8; s++)
										{
											plane[index + s] = samples[k + s] & 255;
										}
										index += windowDisposed;
									}
								}
								else if (scaleX == 2 && scaleY == 2)
								{
									// The 2x2 branch writes two plane rows per sample row, so both
									// row pointers move down by two strides.
									int lower = index + windowDisposed;
									for (int line = 0, k = 0; line < 16; line += 2, k += 8)
									{
										for (int s = 0; s < 8; s++)
										{
											plane[index + 2 * s] = plane[index + 2 * s + 1] = plane[lower + 2 * s] = plane[lower + 2 * s + 1] = samples[k + s] & 255;
										}
										index += windowDisposed * 2;
										lower += windowDisposed * 2;
									}
								}
								else
								{
									int k = 0;
									for (int line = 0; line < 8; line++)
									{
										for (int s = 0, columnOffset = 0; s < 8; s++, columnOffset += scaleX)
										{
											int target = index + columnOffset;
											for (int dy = 0; dy < scaleY; dy++)
											{
												for (int dx = 0; dx < scaleX; dx++)
												{
													plane[target + dx] = samples[k] & 255;
												}
												target += windowDisposed;
											}
											k++;
										}
										index += windowDisposed * scaleY;
									}
								}
							}
						}
					}
					// The same conversion as in InsertDisk, applied MCU by MCU to the full padded
					// width and height of the planes.
					if (adobeTransform != 0)
					{
						if (numComponents == 3)
						{
							for (int row = 0; row < propStoreSet; row++)
							{
								int[] first = syncObjectID[0];
								int[] second = syncObjectID[1];
								int[] third = syncObjectID[2];
								int index = (y + row) * windowDisposed + x;
								for (int column = 0; column < idInitialized; column++, index++)
								{
									int luma = first[index];
									int cb = second[index] - 128;
									int cr = third[index] - 128;
									int red = (luma << 16) + wrapperList * cr + 32768 >> 16;
									first[index] = uriHandle[logLength + red];
									int green = (luma << 16) + categoryCollection * cb + uriInstance * cr + 32768 >> 16;
									second[index] = uriHandle[logLength + green];
									int blue = (luma << 16) + parentFilter * cb + 32768 >> 16;
									third[index] = uriHandle[logLength + blue];
								}
							}
						}
						else if (numComponents == 4)
						{
							for (int row = 0; row < propStoreSet; row++)
							{
								int[] first = syncObjectID[0];
								int[] second = syncObjectID[1];
								int[] third = syncObjectID[2];
								int index = (y + row) * windowDisposed + x;
								for (int column = 0; column < idInitialized; column++, index++)
								{
									int luma = first[index];
									int cb = second[index] - 128;
									int cr = third[index] - 128;
									int red = (luma << 16) + wrapperList * cr + 32768 >> 16;
									first[index] = 255 - uriHandle[logLength + red];
									int green = (luma << 16) + categoryCollection * cb + uriInstance * cr + 32768 >> 16;
									second[index] = 255 - uriHandle[logLength + green];
									int blue = (luma << 16) + parentFilter * cb + 32768 >> 16;
									third[index] = 255 - uriHandle[logLength + blue];
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Multiplies the 64 coefficients by the quantization table, then does a fixed-point
		/// inverse DCT, rows first, then columns. It writes level-shifted, clamped samples into
		/// idInitialized. The coefficient array is overwritten along the way.
		/// </summary>
		private void DequantizeAndIdct(short[] firstWindow, int[] variableMap, int[] idInitialized)
		{
			int t0, t1, t2, t3, t4, t5, t6, t7, tmp;
			for (int j = 0; j < 64; j++)
			{
				variableMap[j] *= firstWindow[j];
			}
			for (int j = 0; j < 64; j += 8)
			{
				// If a row has only a DC term, every output of that row equals the scaled DC
				// value, so the butterflies are skipped.
				if (variableMap[j + 1] == 0 && variableMap[j + 2] == 0 && variableMap[j + 3] == 0 && variableMap[j + 4] == 0 && variableMap[j + 5] == 0 && variableMap[j + 6] == 0 && variableMap[j + 7] == 0)
				{
					tmp = lastCaption * variableMap[j] + 512 >> 10;
					variableMap[j] = tmp;
					variableMap[j + 1] = tmp;
					variableMap[j + 2] = tmp;
					variableMap[j + 3] = tmp;
					variableMap[j + 4] = tmp;
					variableMap[j + 5] = tmp;
					variableMap[j + 6] = tmp;
					variableMap[j + 7] = tmp;
				}
				else
				{
					t0 = lastCaption * variableMap[j] + 128 >> 8;
					t1 = lastCaption * variableMap[j + 4] + 128 >> 8;
					t2 = variableMap[j + 2];
					t3 = variableMap[j + 6];
					t4 = captionSet * (variableMap[j + 1] - variableMap[j + 7]) + 128 >> 8;
					t7 = captionSet * (variableMap[j + 1] + variableMap[j + 7]) + 128 >> 8;
					t5 = variableMap[j + 3] << 4;
					t6 = variableMap[j + 5] << 4;
					tmp = t0 - t1 + 1 >> 1;
					t0 = t0 + t1 + 1 >> 1;
					t1 = tmp;
					tmp = t2 * managerEnabled + t3 * containerInitialized + 128 >> 8;
					t2 = t2 * containerInitialized - t3 * managerEnabled + 128 >> 8;
					t3 = tmp;
					tmp = t4 - t6 + 1 >> 1;
					t4 = t4 + t6 + 1 >> 1;
					t6 = tmp;
					tmp = t7 + t5 + 1 >> 1;
					t5 = t7 - t5 + 1 >> 1;
					t7 = tmp;
					tmp = t0 - t3 + 1 >> 1;
					t0 = t0 + t3 + 1 >> 1;
					t3 = tmp;
					tmp = t1 - t2 + 1 >> 1;
					t1 = t1 + t2 + 1 >> 1;
					t2 = tmp;
					tmp = t4 * idToken + t7 * parentData + 2048 >> 12;
					t4 = t4 * parentData - t7 * idToken + 2048 >> 12;
					t7 = tmp;
					tmp = t5 * firstLock + t6 * activeManager + 2048 >> 12;
					t5 = t5 * activeManager - t6 * firstLock + 2048 >> 12;
					t6 = tmp;
					variableMap[j] = t0 + t7;
					variableMap[j + 7] = t0 - t7;
					variableMap[j + 1] = t1 + t6;
					variableMap[j + 6] = t1 - t6;
					variableMap[j + 2] = t2 + t5;
					variableMap[j + 5] = t2 - t5;
					variableMap[j + 3] = t3 + t4;
					variableMap[j + 4] = t3 - t4;
				}
			}
			// The column pass uses the same butterflies with >>12 rounding on its inputs; again, a
			// column with only a DC term is filled with the scaled DC value.
			for (int j = 0; j < 8; j++)
			{
				if (variableMap[j + 8] == 0 && variableMap[j + 16] == 0 && variableMap[j + 24] == 0 && variableMap[j + 32] == 0 && variableMap[j + 40] == 0 && variableMap[j + 48] == 0 && variableMap[j + 56] == 0)
				{
					tmp = lastCaption * variableMap[j] + 8192 >> 14;
					variableMap[j] = tmp;
					variableMap[j + 8] = tmp;
					variableMap[j + 16] = tmp;
					variableMap[j + 24] = tmp;
					variableMap[j + 32] = tmp;
					variableMap[j + 40] = tmp;
					variableMap[j + 48] = tmp;
					variableMap[j + 56] = tmp;
				}
				else
				{
					t0 = lastCaption * variableMap[j] + 2048 >> 12;
					t1 = lastCaption * variableMap[j + 32] + 2048 >> 12;
					t2 = variableMap[j + 16];
					t3 = variableMap[j + 48];
					t4 = captionSet * (variableMap[j + 8] - variableMap[j + 56]) + 2048 >> 12;
					t7 = captionSet * (variableMap[j + 8] + variableMap[j + 56]) + 2048 >> 12;
					t5 = variableMap[j + 24];
					t6 = variableMap[j + 40];
					tmp = t0 - t1 + 1 >> 1;
					t0 = t0 + t1 + 1 >> 1;
					t1 = tmp;
					tmp = t2 * managerEnabled + t3 * containerInitialized + 2048 >> 12;
					t2 = t2 * containerInitialized - t3 * managerEnabled + 2048 >> 12;
					t3 = tmp;
					tmp = t4 - t6 + 1 >> 1;
					t4 = t4 + t6 + 1 >> 1;
					t6 = tmp;
					tmp = t7 + t5 + 1 >> 1;
					t5 = t7 - t5 + 1 >> 1;
					t7 = tmp;
					tmp = t0 - t3 + 1 >> 1;
					t0 = t0 + t3 + 1 >> 1;
					t3 = tmp;
					tmp = t1 - t2 + 1 >> 1;
					t1 = t1 + t2 + 1 >> 1;
					t2 = tmp;
					tmp = t4 * idToken + t7 * parentData + 2048 >> 12;
					t4 = t4 * parentData - t7 * idToken + 2048 >> 12;
					t7 = tmp;
					tmp = t5 * firstLock + t6 * activeManager + 2048 >> 12;
					t5 = t5 * activeManager - t6 * firstLock + 2048 >> 12;
					t6 = tmp;
					variableMap[j] = t0 + t7;
					variableMap[j + 56] = t0 - t7;
					variableMap[j + 8] = t1 + t6;
					variableMap[j + 48] = t1 - t6;
					variableMap[j + 16] = t2 + t5;
					variableMap[j + 40] = t2 - t5;
					variableMap[j + 24] = t3 + t4;
					variableMap[j + 32] = t3 - t4;
				}
			}
			// (v + 8) >> 4 removes the remaining fraction bits. The offset 384, which is 256 +
			// 128, adds the level shift of 128 and clamps through uriHandle. The bounds check
			// keeps the lookup inside the table.
			for (int j = 0; j < 64; j++)
			{
				int index = 384 + (variableMap[j] + 8 >> 4);
				if (index >= 0 && index < uriHandle.Length)
				{
					idInitialized[j] = uriHandle[index];
				}
			}
		}

		/// <summary>
		/// Reads bits most significant first and, at each length, tests whether the code falls
		/// among the codes of that length. Codes of length L run from FirstCodes[L] to
		/// FirstCodes[L] + CodeCounts[L] - 1. It returns 9999 at end of data or when no match is
		/// found within 16 bits.
		/// </summary>
		private int DecodeHuffman(JpegHuffmanTable firstWindow)
		{
			short code = 0;
			int bit;
			int length = 0;
			do
			{
				if ((bit = ReadBit()) == -1)
				{
					return 9999;
				}
				code = (short)((code << 1) + bit);
				length++;
				if (code - firstWindow.FirstCodes[length] < firstWindow.CodeCounts[length])
				{
					code -= firstWindow.FirstCodes[length];
					return firstWindow.Values[firstWindow.ValueOffsets[length] + code];
				}
			}
			while (length < 16);
			return 9999;
		}

		/// <summary>
		/// Reads n bits as an unsigned number and then maps it to a signed value in the usual
		/// magnitude coding. For n = 3, bits 110 give 6, while bits 010 give 2 - 7 = -5 because 2
		/// is below 4.
		/// </summary>
		private int ReadBits(int firstWindow)
		{
			int value = 0;
			for (int i = 0; i < firstWindow; i++)
			{
				int bit;
				if ((bit = ReadBit()) == -1)
				{
					return 9999;
				}
				value = (value << 1) + bit;
			}
			if (value < 1 << firstWindow - 1)
			{
				value -= (1 << firstWindow) - 1;
			}
			return value;
		}

		/// <summary>
		/// Returns the next entropy-coded bit, most significant bit of each byte first, or -1 at
		/// end of stream or when a marker appears.
		/// </summary>
		private int ReadBit()
		{
			if (reasonHandle == 0)
			{
				int value;
				if ((value = ReadByte()) == -1)
				{
					return -1;
				}
				// After a 255 byte, any further 255 bytes are skipped as fill. A following 0 means
				// the 255 was data; anything else is a marker, and the bit read fails.
				if (value == 255)
				{
					int next;
					do
					{
						next = ReadByte();
					}
					while (next == 255);
					if (next != 0)
					{
						return -1;
					}
				}
				colorAvailable = value;
				reasonHandle = 8;
			}
			int result = colorAvailable >> reasonHandle - 1 & 1;
			reasonHandle--;
			return result;
		}

		/// <summary>
		/// Reads marker segments until a scan header has been parsed. It returns true with the scan
		/// settings ready, or false at the end-of-image marker, at end of stream or on any bad
		/// segment.
		/// </summary>
		internal bool ReadHeaders()
		{
			bool scanFound = false;
			while (!scanFound)
			{
				int marker = ReadMarker();
				switch (marker)
				{
				case -1:
					return false;
				// Markers 192 and 193 both go to the non-progressive frame reader.
				case 192:
				case 193:
					if (!ReadBaselineFrame())
					{
						return false;
					}
					break;
				case 194:
					if (!ReadProgressiveFrame())
					{
						return false;
					}
					break;
				case 196:
					if (!ReadHuffmanTables())
					{
						return false;
					}
					break;
				// Marker 216 has no payload and is skipped.
				case 216:
					break;
				case 217:
					return false;
				case 218:
					if (!ReadScanHeader())
					{
						return false;
					}
					scanFound = true;
					break;
				case 219:
					if (!ReadQuantizationTables())
					{
						return false;
					}
					break;
				case 221:
					if (!ReadRestartInterval())
					{
						return false;
					}
					break;
				case 224:
					if (!ReadJfifSegment())
					{
						return false;
					}
					break;
				case 225:
					// Errors from the EXIF reader are ignored; orientation simply stays at its
					// last value.
					ReadExifOrientation();
					break;
				case 238:
					if (!ReadAdobeSegment())
					{
						return false;
					}
					break;
				default:
					// Other markers from 224 upward are skipped by their length word. Any other
					// unknown marker below 224 fails the header read.
					if (marker >= 224)
					{
						int length = ReadWord() - 2;
						for (int i = 0; i < length; i++)
						{
							ReadByte();
						}
					}
					else
					{
						return false;
					}
					break;
				}
			}
			return true;
		}

		/// <summary>
		/// Reads a frame header: height, width and per-component id, sampling factors and
		/// quantization table. Only 8-bit precision, 1 to 4 components, sampling factors 1 to 4 and
		/// table ids 0 to 3 are accepted.
		/// </summary>
		private bool ReadBaselineFrame()
		{
			// The segment length is not checked; the fields are read in fixed order.
			ReadWord();
			int precision = ReadByte();
			height = ReadWord();
			width = ReadWord();
			numComponents = ReadByte();
			if (numComponents <= 0 || numComponents > 4)
			{
				numComponents = 0;
				return false;
			}
			if (precision != 8)
			{
				return false;
			}
			for (int i = 0; i < numComponents; i++)
			{
				frameComponents[i] = new JpegComponent();
				frameComponents[i].Id = ReadByte();
				int sampling = ReadByte();
				frameComponents[i].HorizontalSampling = sampling >> 4 & 15;
				frameComponents[i].VerticalSampling = sampling & 15;
				frameComponents[i].QuantizationTable = ReadByte();
				if (frameComponents[i].HorizontalSampling < 1 || frameComponents[i].HorizontalSampling > 4 || frameComponents[i].VerticalSampling < 1 || frameComponents[i].VerticalSampling > 4 || frameComponents[i].QuantizationTable < 0 || frameComponents[i].QuantizationTable >= 4)
				{
					return false;
				}
			}
			firstWindow = false;
			return true;
		}

		/// <summary>
		/// Same parsing and limits as ReadBaselineFrame, but it marks the frame as progressive.
		/// </summary>
		private bool ReadProgressiveFrame()
		{
			ReadWord();
			int precision = ReadByte();
			height = ReadWord();
			width = ReadWord();
			numComponents = ReadByte();
			if (numComponents <= 0 || numComponents > 4)
			{
				numComponents = 0;
				return false;
			}
			if (precision != 8)
			{
				return false;
			}
			for (int i = 0; i < numComponents; i++)
			{
				frameComponents[i] = new JpegComponent();
				frameComponents[i].Id = ReadByte();
				int sampling = ReadByte();
				frameComponents[i].HorizontalSampling = sampling >> 4 & 15;
				frameComponents[i].VerticalSampling = sampling & 15;
				frameComponents[i].QuantizationTable = ReadByte();
				if (frameComponents[i].HorizontalSampling < 1 || frameComponents[i].HorizontalSampling > 4 || frameComponents[i].VerticalSampling < 1 || frameComponents[i].VerticalSampling > 4 || frameComponents[i].QuantizationTable < 0 || frameComponents[i].QuantizationTable >= 4)
				{
					return false;
				}
			}
			firstWindow = true;
			return true;
		}

		/// <summary>
		/// Reads a scan header: which components it covers, their Huffman table ids, the spectral
		/// band and the successive-approximation bit positions.
		/// </summary>
		private bool ReadScanHeader()
		{
			int length = ReadWord() - 2;
			scan.ComponentCount = ReadByte();
			if (scan.ComponentCount <= 0 || scan.ComponentCount > 4)
			{
				scan.ComponentCount = 0;
				return false;
			}
			if (scan.ComponentCount > numComponents)
			{
				return false;
			}
			// The length must equal 2 bytes per component plus 3 bytes for the band and bit
			// fields. For example, a 3-component scan needs 9 after the count byte.
			length--;
			if (length != 2 * scan.ComponentCount + 3)
			{
				return false;
			}
			variableMap = scan.ComponentCount == numComponents;
			int component;
			int tables;
			for (component = 0; component < numComponents; component++)
			{
				scan.InScan[component] = false;
			}
			for (int i = 0; i < scan.ComponentCount; i++)
			{
				int id = ReadByte();
				// Components are usually listed in frame order, so the same index is tried before
				// a full search by id.
				if (id == frameComponents[i].Id)
				{
					component = i;
				}
				else
				{
					for (component = 0; component < numComponents; component++)
					{
						if (id == frameComponents[component].Id)
						{
							break;
						}
					}
					if (component == numComponents)
					{
						return false;
					}
				}
				scan.InScan[component] = true;
				tables = ReadByte();
				scan.DcTable[component] = tables >> 4 & 15;
				scan.AcTable[component] = tables & 15;
				if (scan.DcTable[component] >= 4 || scan.AcTable[component] >= 4)
				{
					return false;
				}
			}
			scan.SpectralStart = ReadByte();
			scan.SpectralEnd = ReadByte();
			// Values are limited to 0..63; an end lower than the start is not rejected here.
			if (scan.SpectralStart > 63 || scan.SpectralEnd > 63)
			{
				return false;
			}
			tables = ReadByte();
			scan.SuccessiveHigh = tables >> 4 & 15;
			scan.SuccessiveLow = tables & 15;
			return true;
		}

		/// <summary>
		/// Reads one or more quantization tables from a segment. Precision 0 means 8-bit entries
		/// and 1 means 16-bit entries; each entry is stored at the in-block position given by
		/// uriCount.
		/// </summary>
		private bool ReadQuantizationTables()
		{
			int length = ReadWord() - 2;
			while (length > 0)
			{
				int info = ReadByte();
				int precision = info >> 4 & 15;
				int table = info & 15;
				if (precision > 1 || table >= 4)
				{
					return false;
				}
				if (table == currentManager)
				{
					currentManager = table + 1;
				}
				for (int i = 0; i < 64; i++)
				{
					if (precision != 0)
					{
						quantizationTables[table][uriCount[i]] = (short)ReadWord();
					}
					else
					{
						quantizationTables[table][uriCount[i]] = (short)ReadByte();
					}
				}
				// Each table uses 1 info byte plus 64 or 128 bytes of entries, which is why 65 or
				// 129 is taken from the remaining length.
				if (precision != 0)
				{
					length -= 129;
				}
				else
				{
					length -= 65;
				}
			}
			return true;
		}

		/// <summary>
		/// Reads one or more Huffman tables. Bit 4 of the info byte selects an AC table; the low
		/// nibble is the slot, which must be 0 to 3.
		/// </summary>
		private bool ReadHuffmanTables()
		{
			int length = ReadWord() - 2;
			while (length > 0)
			{
				int info = ReadByte();
				length--;
				if ((info & 15) >= 4)
				{
					return false;
				}
				JpegHuffmanTable table;
				if ((info & 16) != 0)
				{
					info &= 15;
					if (info >= firstVersion)
					{
						firstVersion = info + 1;
					}
					table = acTables[info];
				}
				else
				{
					info &= 15;
					if (info >= addressCollection)
					{
						addressCollection = info + 1;
					}
					table = dcTables[info];
				}
				int total = 0;
				short code = 0;
				// Builds canonical code ranges from the 16 length counts. For example, counts 0,
				// 2, 1 give two length-2 codes, 00 and 01, and then the first length-3 code is (0
				// + 2) << 1 = 4, which is 100.
				for (int bits = 1; bits <= 16; bits++)
				{
					int count = ReadByte();
					table.ValueOffsets[bits] = total;
					table.FirstCodes[bits] = code;
					table.CodeCounts[bits] = (short)count;
					total += count;
					code = (short)(code + count << 1);
				}
				length -= 16;
				// A table with more symbols than Values can hold is rejected before any value is
				// read.
				if (total > table.Values.Length)
				{
					return false;
				}
				for (int i = 0; i < total; i++)
				{
					table.Values[i] = ReadByte();
				}
				length -= total;
			}
			return true;
		}

		/// <summary>
		/// The segment length must be exactly 4. The interval then counts MCUs between restart
		/// markers.
		/// </summary>
		private bool ReadRestartInterval()
		{
			if (ReadWord() != 4)
			{
				return false;
			}
			restartInterval = ReadWord();
			return true;
		}

		/// <summary>
		/// Skips an application segment and records whether its body starts with the five bytes J,
		/// F, I, F and 0. BeginDecode uses that flag to choose the colour transform.
		/// </summary>
		private bool ReadJfifSegment()
		{
			char[] identifier = new char[5];
			int length = ReadWord();
			length -= 2;
			if (length >= 5)
			{
				for (int i = 0; i < 5; i++)
				{
					int value;
					if ((value = ReadByte()) == -1)
					{
						return false;
					}
					identifier[i] = (char)value;
				}
				length -= 5;
				if (identifier[0] == 'J' && identifier[1] == 'F' && identifier[2] == 'I' && identifier[3] == 'F' && identifier[4] == 0)
				{
					jfifMarker = true;
				}
			}
			while (length > 0)
			{
				if (ReadByte() == -1)
				{
					return false;
				}
				length--;
			}
			return true;
		}

		/// <summary>
		/// Needs a segment at least 14 bytes long whose first 12 body bytes contain Adobe. The
		/// twelfth byte becomes adobeTransform, and the rest of the segment is skipped.
		/// </summary>
		private bool ReadAdobeSegment()
		{
			char[] identifier = new char[12];
			int length = ReadWord();
			if (length < 14)
			{
				return false;
			}
			for (int i = 0; i < 12; i++)
			{
				int value;
				if ((value = ReadByte()) == -1)
				{
					return false;
				}
				identifier[i] = (char)value;
			}
			string text = new string(identifier);
			if (text.IndexOf("Adobe") == -1)
			{
				return false;
			}
			adobeTransform = identifier[11];
			adobeMarker = true;
			for (int i = 14; i < length; i++)
			{
				if (ReadByte() == -1)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Reads the whole segment into memory. It checks a four-byte signature and a zero word,
		/// then parses what follows with TiffFile and takes the Orientation entry of the first
		/// directory, if there is one.
		/// </summary>
		private void ReadExifOrientation()
		{
			byte[] header = new byte[64];
			// The length word counts itself, so 2 is subtracted to get the payload size.
			int dataLength = PdfNumberReader.ReadUShort(input, header) - 2;
			if (dataLength < 0)
			{
				return;
			}
			byte[] data = new byte[dataLength];
			input.Read(data, 0, data.Length);
			MemoryStream stream = new MemoryStream(data);
			stream.Read(header, 0, 4);
			if (header[0] != 69 || header[1] != 120 || header[2] != 105 || header[3] != 102)
			{
				return;
			}
			if (PdfNumberReader.ReadUShort(stream, header) != 0)
			{
				return;
			}
			long position = stream.Position;
			TiffFile directories = new TiffFile();
			directories.Read(stream, position, false, false);
			TiffEntry entry = null;
			if (directories.Directories[0].Entries.TryGetValue(TiffTag.Orientation, out entry))
			{
				orientation = (int)entry.Value;
			}
		}

		/// <summary>
		/// Reads the next marker and reports whether it is 217; callers ignore the result.
		/// </summary>
		private bool ReadEndOfImage()
		{
			if (ReadMarker() != 217)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Skips bytes up to a 255, then skips fill bytes of 255. A 255 followed by 0 is data and
		/// scanning goes on. It returns the marker code, or -1 at end of stream.
		/// </summary>
		private int ReadMarker()
		{
			int marker;
			while (true)
			{
				marker = ReadByte();
				if (marker != 255 && marker != -1)
				{
					continue;
				}
				do
				{
					marker = ReadByte();
				}
				while (marker == 255);
				if (marker != 0)
				{
					break;
				}
			}
			return marker;
		}

		/// <summary>
		/// Reads a big-endian 16-bit value, or returns -1 if either byte is missing.
		/// </summary>
		private int ReadWord()
		{
			int high;
			if ((high = ReadByte()) == -1)
			{
				return -1;
			}
			int low;
			if ((low = ReadByte()) == -1)
			{
				return -1;
			}
			return (high << 8) + low;
		}

		private int ReadByte()
		{
			return input.ReadByte();
		}
	}
}
