/*
 * Turns the barcode's data bytes into Data Matrix codewords, picks a symbol size from a fixed
 * table, adds padding and Reed-Solomon error correction, and then draws the symbol. Drawing
 * happens in two passes: first the border pattern around each region, then the data modules placed
 * through a mapping matrix. GetActualWidth, GetActualHeight and Render each repeat the encoding
 * and size selection from the current _size and _encoding. Render must encode first, then look up
 * the size and throw if none fits, then add error correction, and only then draw.
 */
using Mivoza.Pdf.NetStandard;
using System;

namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// Represents an DataMatrix barcode.
	/// </summary>
	public class PdfDataMatrixBarcode : Pdf2DBarcode
	{
		#region ================================================ FIELDS ================================================

		/// <summary>
		/// Passed together with 256 to every Reed-Solomon call in this class, so changing it
		/// changes every error-correction codeword.
		/// </summary>
		private const int PRIME = 301;

		/// <summary>
		/// Read on every measurement and render, and nothing caches the chosen symbol, so changing
		/// BarcodeSize or DataEncoding between GetActualWidth and Render can select a different
		/// table row.
		/// </summary>
		private DataMatrixBarcodeSize _size;
		private DataMatrixEncoding _encoding;

		#endregion
		#region =========================================== CLASS CONSTRUCTOR ===========================================

		/// <summary>
		/// Initializes a new instance of the DataMatrixBarcode class.
		/// </summary>
		public PdfDataMatrixBarcode()
		{
			_size = DataMatrixBarcodeSize.Auto;
			_encoding = DataMatrixEncoding.ASCII;

			// Reserves one module of quiet zone on every side of the symbol.
			QuietZones.Left = QuietZones.Right = QuietZones.Top = QuietZones.Bottom = 1;
		}

		#endregion
		#region ========================================== SYMBOL CONSTANTS ==========================================

		/// <summary>
		/// Auto sizing scans this table in array order and takes the first row that fits. An
		/// explicit size indexes it by the enum's numeric value, so the row order must match the
		/// order of the DataMatrixBarcodeSize members.
		/// </summary>
		private static readonly DataMatrixSymbolInfo[] SymbolSizes = new DataMatrixSymbolInfo[] {
			new DataMatrixSymbolInfo(10, 10, 1, 1, 3, 5, 1, 3),
			new DataMatrixSymbolInfo(12, 12, 1, 1, 5, 7, 1, 5),
			new DataMatrixSymbolInfo(14, 14, 1, 1, 8, 10, 1, 8),
			new DataMatrixSymbolInfo(16, 16, 1, 1, 12, 12, 1, 12),
			new DataMatrixSymbolInfo(18, 18, 1, 1, 18, 14, 1, 18),
			new DataMatrixSymbolInfo(20, 20, 1, 1, 22, 18, 1, 22),
			new DataMatrixSymbolInfo(22, 22, 1, 1, 30, 20, 1, 30),
			new DataMatrixSymbolInfo(24, 24, 1, 1, 36, 24, 1, 32),
			new DataMatrixSymbolInfo(26, 26, 1, 1, 44, 28, 1, 44),
			new DataMatrixSymbolInfo(32, 32, 2, 2, 62, 36, 1, 62),
			new DataMatrixSymbolInfo(36, 36, 2, 2, 86, 42, 1, 86),
			new DataMatrixSymbolInfo(40, 40, 2, 2, 114, 48, 1, 114),
			new DataMatrixSymbolInfo(44, 44, 2, 2, 144, 56, 1, 144),
			new DataMatrixSymbolInfo(48, 48, 2, 2, 174, 68, 1, 174),
			new DataMatrixSymbolInfo(52, 52, 2, 2, 204, 84, 2, 102),
			new DataMatrixSymbolInfo(64, 64, 4, 4, 280, 112, 2, 140),
			new DataMatrixSymbolInfo(72, 72, 4, 4, 368, 144, 4, 92),
			new DataMatrixSymbolInfo(80, 80, 4, 4, 456, 192, 4, 114),
			new DataMatrixSymbolInfo(88, 88, 4, 4, 576, 224, 4, 144),
			new DataMatrixSymbolInfo(96, 96, 4, 4, 696, 272, 4, 174),
			new DataMatrixSymbolInfo(104, 104, 4, 4, 816, 336, 6, 136),
			new DataMatrixSymbolInfo(120, 120, 6, 6, 1050, 408, 6, 175),
			new DataMatrixSymbolInfo(132, 132, 6, 6, 1304, 496, 8, 163),
			new DataMatrixSymbolInfo(144, 144, 6, 6, 1558, 620, 10, 156),
			new DataMatrixSymbolInfo(8, 18, 1, 1, 5, 7, 1, 5),
			new DataMatrixSymbolInfo(8, 32, 2, 1, 10, 11, 1, 10),
			new DataMatrixSymbolInfo(12, 26, 1, 1, 16, 14, 1, 16),
			new DataMatrixSymbolInfo(12, 36, 2, 1, 22, 18, 1, 22),
			new DataMatrixSymbolInfo(16, 36, 2, 1, 32, 24, 1, 32),
			new DataMatrixSymbolInfo(16, 48, 2, 1, 49, 28, 1, 49)};

		#endregion
		#region ======================================= CLASS PUBLIC PROPERTIES =======================================

		/// <summary>
		/// Gets or sets a value that specifies the requested size of the barcode symbol width and height. Default value is Auto.
		/// </summary>
		public DataMatrixBarcodeSize BarcodeSize
		{
			get { return _size; }
			set { _size = value; }
		}

		/// <summary>
		/// Gets or sets a value that specifies the encoding of the data. Default value is ASCII.
		/// </summary>
		/// <remarks>
		/// The Data Matrix barcode specification supports ASCII, Base256 and Numeric encodings.
		/// </remarks>
		public DataMatrixEncoding DataEncoding
		{
			get { return _encoding; }
			set { _encoding = value; }
		}

		#endregion
		#region ========================================== CLASS PROTECTED METHODS ==========================================

		/// <summary>
		/// Gets the width of the actual barcode symbol.
		/// </summary>
		protected override double GetActualWidth()
		{
			double symbolWidth = 0;

			byte[] codewords = GetEncodedCodeWords();
			DataMatrixSymbolInfo dimensions = GetSymbolInfo(codewords);

			if (dimensions != null)
			{
				// The symbol width plus both quiet zones, all in modules times xDimension. For
				// example, a symbol 10 modules wide with quiet zones of 1 gives 12 * xDimension.
				// When the data fits no allowed size, the result stays 0.
				symbolWidth = (dimensions.SymbolWidth * xDimension) + ((LeftQuietZone + RightQuietZone) * xDimension);
			}

			return symbolWidth;
		}

		/// <summary>
		/// Gets the height of the actual barcode symbol.
		/// </summary>
		protected override double GetActualHeight()
		{
			double symbolHeight = 0;

			byte[] codewords = GetEncodedCodeWords();
			DataMatrixSymbolInfo dimensions = GetSymbolInfo(codewords);

			if (dimensions != null)
			{
				symbolHeight = (dimensions.SymbolHeight * xDimension) + ((TopQuietZone + BottomQuietZone) * xDimension);
			}

			return symbolHeight;
		}

		#endregion
		#region ========================================== CLASS PUBLIC METHODS ==========================================

		/// <summary>
		/// For the given pad codeword, compute and return the codeword value after the 253-state randomising
		/// algorithm has been applied.
		/// </summary>
		/// <param name="padCodeword">Pad codeword</param>
		/// <param name="position">Position within data stream</param>
		/// <returns>Byte</returns>
		public byte Randomize253State(int padCodeword, int position)
		{
			// Position is zero-based, hence the + 1. For pad 129 at position 1: 149 * 2 = 298, 298
			// % 253 = 45, plus 1 gives 46, and 129 + 46 = 175. At position 2: 447 % 253 = 194,
			// plus 1 gives 195, and 324 exceeds 254, so the result wraps to 70.
			int pseudoRandom = ((149 * (position + 1)) % 253) + 1;
			int tempVariable = padCodeword + pseudoRandom;

			if (tempVariable <= 254)
			{
				return (byte)tempVariable;
			}
			return (byte)(tempVariable - 254);
		}

		#endregion
		#region ========================================== CLASS PRIVATE METHODS ==========================================

		private DataMatrixEncoding SelectDataEncoding()
		{
			var selectedEncoding = DataMatrixEncoding.ASCII;

			// Any setting other than the enum's zero value is used as given; only the zero value
			// triggers detection from the data.
			if (_encoding != default(DataMatrixEncoding))
			{
				selectedEncoding = _encoding;
			}
			else
			{
				bool numeric = true;
				bool useByte256 = false;
				int numberOfExtendedChar = 0;

				byte[] data = GetData();

				// A single byte outside 48..57, the ASCII digits '0' to '9', is enough to rule out
				// Numeric.
				for (int i = 0; i < data.Length; i++)
				{
					if (data[i] < 48 || data[i] > 57)
					{
						numeric = false;
					}
					else if (data[i] > 127)
					{
						numberOfExtendedChar = numberOfExtendedChar + 1;

						if (numberOfExtendedChar > 3)
						{
							useByte256 = true;

							break;
						}
					}
				}

				// An empty data array never clears numeric, so it selects Numeric.
				if (numeric)
				{
					selectedEncoding = DataMatrixEncoding.Numeric;
				}
				else if (useByte256)
				{
					selectedEncoding = DataMatrixEncoding.Base256;
				}
				else
				{
					selectedEncoding = DataMatrixEncoding.ASCII;
				}
			}

			return selectedEncoding;
		}

		private BarcodeEncoding SelectEncodingBehavior(DataMatrixEncoding encoding)
		{
			BarcodeEncoding behavior = null;

			// Any value other than Base256 or Numeric falls back to the ASCII encoder.
			if (encoding == DataMatrixEncoding.Base256)
			{
				behavior = new Base256BarcodeEncoding();
			}
			else if (encoding == DataMatrixEncoding.Numeric)
			{
				behavior = new NumericBarcodeEncoding();
			}
			else
			{
				behavior = new AsciiBarcodeEncoding();
			}

			return behavior;
		}

		private byte[] GetEncodedCodeWords()
		{
			DataMatrixEncoding sourceData = SelectDataEncoding();
			BarcodeEncoding encoder = SelectEncodingBehavior(sourceData);

			// GetData is read again here, so during detection the data is fetched twice per call.
			return encoder.EncodeData(GetData());
		}

		private DataMatrixSymbolInfo GetSymbolInfo(byte[] codewords)
		{
			DataMatrixSymbolInfo dimensions = null;
			int length = codewords.Length;

			if (_size != DataMatrixBarcodeSize.Auto)
			{
				// A fixed size that is too small gives null rather than falling back to a larger
				// size; callers treat null as "does not fit".
				dimensions = SymbolSizes[(int)_size];

				if (length > dimensions.DataCodewords)
				{
					// Not enough space in user supplied symbol size
					dimensions = null;
				}
			}
			else
			{
				// The first row with enough data capacity wins, so a smaller row placed later in
				// the table is never reached while an earlier row fits.
				for (int i = 0; i < SymbolSizes.Length; i++)
				{
					if (length <= SymbolSizes[i].DataCodewords)
					{
						dimensions = SymbolSizes[i];

						break;
					}
				}
			}

			return dimensions;
		}

		private byte[] AddSymbolPaddingIfRequired(byte[] codewords, DataMatrixSymbolInfo symbolInfo)
		{
			byte[] dataCodewordsInSymbol = codewords;

			if (codewords.Length < symbolInfo.DataCodewords)
			{
				dataCodewordsInSymbol = new byte[symbolInfo.DataCodewords];

				Array.Copy(codewords, 0, dataCodewordsInSymbol, 0, codewords.Length);

				for (int i = codewords.Length; i < dataCodewordsInSymbol.Length; i++)
				{
					// Only the first pad codeword is written as plain 129. Each later one is
					// randomized by its own index, so the pad bytes differ from position to
					// position.
					if (i == codewords.Length)
					{
						dataCodewordsInSymbol[i] = 129;
					}
					else
					{
						dataCodewordsInSymbol[i] = Randomize253State(129, i);
					}
				}
			}

			return dataCodewordsInSymbol;
		}

		private byte[] AddErrorCorrection(byte[] codewords, DataMatrixSymbolInfo dimensions)
		{
			byte[] encodedCodewordsInSymbol = null;
			byte[] dataCodewords = AddSymbolPaddingIfRequired(codewords, dimensions);

			if (dimensions.InterleavedBlocks == 1)
			{
				// A single block takes all the data codewords in one Reed-Solomon pass.
				byte[] ecc = ReedSolomonEncoder.Encode(dataCodewords, dimensions.ErrorCodewords, 256, PRIME);

				// Only the first ecc.Length - 1 values of the encoder's result are appended after
				// the data, and the array is sized to match.
				encodedCodewordsInSymbol = new byte[dataCodewords.Length + ecc.Length - 1];
				Array.Copy(dataCodewords, 0, encodedCodewordsInSymbol, 0, dataCodewords.Length);
				Array.Copy(ecc, 0, encodedCodewordsInSymbol, dataCodewords.Length, ecc.Length - 1);
			}
			else
			{
				// In the 144 x 144 symbol the last two blocks hold one data codeword less
				bool skipLastCodeword = dimensions.SymbolHeight == 144 && dimensions.SymbolWidth == 144;

				byte[][] blocks = new byte[dimensions.InterleavedBlocks][];
				byte[][] rsBlocks = new byte[dimensions.InterleavedBlocks][];

				int codewordsInAllBlocks = dimensions.BlockDataCodewords;
				// The total error codeword count is split evenly across the blocks by integer
				// division.
				int numberOfErrorCodewordsPerBlock = dimensions.ErrorCodewords / dimensions.InterleavedBlocks;

				for (int i = 0; i < dimensions.InterleavedBlocks; i++)
				{
					blocks[i] = new byte[codewordsInAllBlocks];
				}

				// Distribute the data codewords into the interleaved blocks
				for (int codewordIndex = 0; codewordIndex < codewordsInAllBlocks; codewordIndex++)
				{
					for (int blockIndex = 0; blockIndex < dimensions.InterleavedBlocks; blockIndex++)
					{
						// Data codeword k goes to block k % blocks at slot k / blocks. With 2
						// blocks, codewords 0, 2, 4 fill block 0 and codewords 1, 3, 5 fill block
						// 1.
						int index = codewordIndex * dimensions.InterleavedBlocks + blockIndex;

						// Slots past the end of the padded data stay zero.
						if (index < dataCodewords.Length)
						{
							blocks[blockIndex][codewordIndex] = dataCodewords[index];
						}
					}
				}

				for (int i = 0; i < dimensions.InterleavedBlocks; i++)
				{
					int codewordsLength = blocks[i].Length;

					if (skipLastCodeword && i >= dimensions.InterleavedBlocks - 2)
					{
						--codewordsLength;
					}

					// Passing a shortened length makes the encoder ignore the final slot of the
					// last two blocks in the 144 x 144 symbol.
					rsBlocks[i] = ReedSolomonEncoder.Encode(blocks[i], codewordsLength, numberOfErrorCodewordsPerBlock, 256, PRIME);
				}

				byte[] interleavedRsCodewords = new byte[dimensions.ErrorCodewords];

				for (int i = 0; i < numberOfErrorCodewordsPerBlock; i++)
				{
					for (int j = 0; j < dimensions.InterleavedBlocks; j++)
					{
						// Error codeword i of block j lands at i * blocks + j, which is the same
						// round-robin order used for the data.
						interleavedRsCodewords[i * dimensions.InterleavedBlocks + j] = rsBlocks[j][i];
					}
				}

				encodedCodewordsInSymbol = new byte[dataCodewords.Length + interleavedRsCodewords.Length];

				Array.Copy(dataCodewords, 0, encodedCodewordsInSymbol, 0, dataCodewords.Length);
				Array.Copy(interleavedRsCodewords, 0, encodedCodewordsInSymbol, dataCodewords.Length, interleavedRsCodewords.Length);
			}

			return encodedCodewordsInSymbol;
		}

		#endregion
		#region ========================================== BASE CLASS OVERRIDES ==========================================

		/// <summary>
		/// Renders DataMatrix barcode symbol.
		/// </summary>
		protected internal override void Render()
		{
			byte[] sourceCodewords = GetEncodedCodeWords();
			DataMatrixSymbolInfo dimensions = GetSymbolInfo(sourceCodewords);

			// A null size means the codewords exceed the chosen or largest allowed capacity;
			// nothing has been drawn at this point.
			if (dimensions == null)
			{
				throw new PdfBarcodeException("The data can not be encoded as a DataMatrix barcode.");
			}

			byte[] code = AddErrorCorrection(sourceCodewords, dimensions);
			DataMatrixCodeMatrix mtx = new DataMatrixCodeMatrix();
			// The mapping matrix holds MappingRows * MappingColumns cells for the data area alone,
			// without the region borders.
			int[] enc = mtx.EncodeMatrix(dimensions.MappingRows, dimensions.MappingColumns);

			double module = xDimension;
			double outerModule = xDimension;
			double x = left;
			double y = top;

			// The background covers the whole Width x Height, quiet zones included, before any
			// dark module is drawn over it.
			if (backgroundColor != null)
			{
				renderer.DrawBar(x, y, Width, Height, backgroundColor);
			}

			x = x + (LeftQuietZone * xDimension);
			y = y + (TopQuietZone * xDimension);

			// Each region spans its data area plus one border module on each side, hence + 2.
			double regionWidth = (dimensions.RegionWidth + 2) * module;
			double regionHeight = (dimensions.RegionHeight + 2) * outerModule;

			for (int y1 = 0; y1 < dimensions.VerticalRegions; y1++)
			{
				for (int x1 = 0; x1 < dimensions.HorizontalRegions; x1++)
				{
					// Solid left column and solid bottom row of each region.
					renderer.DrawBar(x + (x1 * regionWidth), y + (y1 * regionHeight), module, regionHeight, barColor);
					renderer.DrawBar(x + (x1 * regionWidth), y + (y1 * regionHeight) + regionHeight - outerModule, regionWidth, outerModule, barColor);

					// The top edge gets dark modules only at odd offsets, shifted one module right
					// past the solid left column, which makes the alternating pattern.
					for (int y2 = 0; y2 < dimensions.RegionWidth; y2++)
					{
						if ((y2 % 2) == 1)
						{
							renderer.DrawBar(x + (x1 * regionWidth) + module + (y2 * module), y + (y1 * regionHeight), module, outerModule, barColor);
						}
					}

					// The right edge alternates the same way down the region's last column.
					for (int x2 = 0; x2 < dimensions.RegionHeight; x2++)
					{
						if ((x2 % 2) == 1)
						{
							renderer.DrawBar(x + (x1 * regionWidth) + regionWidth - module, y + (y1 * regionHeight) + (x2 * outerModule), module, outerModule, barColor);
						}
					}
				}
			}

			// Compensate border size before rendering actual barcode data
			x = left + (LeftQuietZone * xDimension) + module;
			// Data starts one module inside the top-left border of the first region.
			y = top + (TopQuietZone * xDimension) + outerModule;

			for (int y1 = 0; y1 < dimensions.MappingRows; y1++)
			{
				for (int x1 = 0; x1 < dimensions.MappingColumns; x1++)
				{
					int index = (y1 * dimensions.MappingColumns) + x1;
					int value = enc[index];

					if (value != 0)
					{
						double percentX = 0;
						double percentY = 0;

						double xx = x + (x1 * module);
						double yy = y + (y1 * outerModule);

						// Each region already passed adds two modules, skipping the right border
						// of the previous region and the left border of the next. For example,
						// with RegionWidth 14, x1 = 15 is in the second region and moves two
						// modules right.
						percentX = (x1 / dimensions.RegionWidth) * 2;
						percentY = (y1 / dimensions.RegionHeight) * 2;
						xx = xx + (percentX * module);
						yy = yy + (percentY * outerModule);

						if (value == 1)
						{
							renderer.DrawBar(xx, yy, module, outerModule, barColor);
						}
						else
						{
							// Cells other than 0 and 1 pack a codeword and a bit as codeword * 10
							// + bit, with the codeword counted from 1. Value 23 reads codeword
							// index 1, bit 3, which is (code[1] >> 5) & 1. Bit 1 is the most
							// significant.
							int bitRow = (value / 10) - 1;
							int bitCol = value % 10;

							if ((((byte)(code[bitRow] >> (8 - bitCol))) & 1) == 1)
							{
								renderer.DrawBar(xx, yy, module, outerModule, barColor);
							}
						}
					}
				}
			}
		}

		#endregion
	}
}
