/*
 * Models a PDF indexed colour space, the array [/Indexed base hival lookup], in which each colour
 * is a single integer that selects an entry of base-space component bytes from the lookup table.
 * Properties edit that array in place, and ColorTable reads the lookup from either a stream or a
 * string. Init must run before any conversion: it expands the lookup once into an RGB byte cache
 * and a process-colour cache of values in 0..1, and ConvertToRgb and ConvertToProcessColor only
 * index into those caches. CreateColor turns an operand into an index clamped to the table.
 */
using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using EditorBrowsableState = System.ComponentModel.EditorBrowsableState;
using EditorBrowsableAttribute = System.ComponentModel.EditorBrowsableAttribute;

namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// Represents indexed color space.
	/// </summary>
	public class PdfIndexedColorSpace : PdfColorSpace
	{
		private PdfColorSpace _baseColorSpace;
		private byte[] _rgbColorTable;
		private double[] _processColorTable;

		internal PdfIndexedColorSpace(PdfCosArray array)
			: base(array)
		{
			PdfCosObject cosObject = this._cosArray.GetItem(1);
			this._baseColorSpace = PdfColorSpace.CreateFromCosColorSpace(cosObject);
			// An ICC base is replaced by a plain gray, RGB or CMYK space, chosen by the type of
			// its alternate, so table expansion never goes through the ICC space. Alternates of
			// any other type keep the ICC space.
			PdfIccColorSpace iccCs = this._baseColorSpace as PdfIccColorSpace;
			if (iccCs != null)
			{
				switch (iccCs.AlternateColorSpace.Type)
				{
					case PdfColorSpaceType.Gray:
						this._baseColorSpace = new PdfGrayColorSpace();
						break;

					case PdfColorSpaceType.Rgb:
						this._baseColorSpace = new PdfRgbColorSpace();
						break;

					case PdfColorSpaceType.Cmyk:
						this._baseColorSpace = new PdfCmykColorSpace();
						break;
				}
			}
			type = PdfColorSpaceType.Indexed;
		}

		/// <summary>
		/// Creates new instance of indexed colorspace.
		/// </summary>
		public PdfIndexedColorSpace()
			: base(new PdfCosArray())
		{
			_cosArray.Add(PdfNames.Indexed);
			this._baseColorSpace = new PdfRgbColorSpace();
			_cosArray.Add(this._baseColorSpace._cosObject);
			// A hival of 0 means one colour, and the three-byte lookup stream holds exactly one
			// RGB entry to match it.
			_cosArray.Add(new PdfCosNumber(0));
			PdfCosStream stream = new PdfCosStream();
			stream.Stream = new byte[3];
			_cosArray.Add(stream);
			this.type = PdfColorSpaceType.Indexed;
		}

		internal PdfCosArray _cosArray
		{
			get { return (this._cosObject as PdfCosArray); }
		}

		/// <summary>
		/// Gets/Sets base color space.
		/// </summary>
		public PdfColorSpace BaseColorSpace
		{
			get
			{
				return _baseColorSpace;
			}

			set
			{
				if (value == null)
					throw new ArgumentNullException("BaseColorSpace", "BaseColorSpace cannot be null");
				this._baseColorSpace = value;
				this._cosArray[1] = this._baseColorSpace._cosObject;
			}
		}

		/// <summary>
		/// Gets/Sets number of colors in color space.
		/// </summary>
		public int ColorCount
		{
			get
			{
				// Element 2 holds hival, the highest index, so the count is one more than it:
				// hival 255 gives 256 colours.
				return (_cosArray.GetIntValue(2) + 1);
			}

			set
			{
				if (value <= 0)
					throw new ArgumentOutOfRangeException("ColorCount", "ColorCount cannot be less than or equal to zero.");
				// This is the reverse mapping, so a count of 16 is stored as hival 15.
				_cosArray[2] = new PdfCosNumber(value - 1);
			}
		}

		/// <summary>
		/// Gets/Sets color table.
		/// </summary>
		public byte[] ColorTable
		{
			get
			{
				byte[] result = null;
				// The lookup may be a stream, which is read decoded through its filters, or a
				// string; anything else yields null.
				PdfCosStream streamObject = _cosArray[3] as PdfCosStream;
				if (streamObject != null)
				{
					result = (streamObject.DecodedStream as PdfBlockStream).ResolveDisk();
				}
				else // it is PdfCosString
				{
					PdfCosString stringObject = _cosArray.GetItem(3) as PdfCosString;
					if (stringObject != null)
						result = stringObject.BinaryValue;
				}
				return result;
			}

			set
			{
				if (value == null)
					throw new ArgumentNullException("ColorTable", "ColorTable cannot be null");
				PdfCosStream streamObject = _cosArray[3] as PdfCosStream;
				if (streamObject != null)
				{
					// The filter is removed because the bytes given are raw table data, so readers
					// must not decode them again.
					streamObject[PdfNames.Filter] = null;
					streamObject.Stream = value;
				}
				else // it is cosstring
				{
					PdfCosString stringObject = _cosArray[3] as PdfCosString;
					if (stringObject != null)
						stringObject.BinaryValue = value;
				}
			}
		}

		/// <summary>
		/// Gets rgb representation of colortable.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public byte[] RgbColorTable
		{
			get
			{
				return _rgbColorTable;
			}
		}

		internal double[] ProcessColorTable
		{
			get
			{
				return this._processColorTable;
			}
		}

		/// <summary>
		/// Gets the number of color components in color.
		/// </summary>
		public override int ColorComponentCount
		{
			get
			{
				return 1;
			}
		}

		internal override PdfColorSpaceType ProcessColorSpaceType
		{
			get
			{
				return this._baseColorSpace.ProcessColorSpaceType;
			}
		}

		/// <summary>
		/// Initializes color space resources.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void Init()
		{
			// Each cache is built only while its field is null, so later calls reuse it and the
			// table is read once per cache.
			if (_rgbColorTable == null)
			{
				PdfColorSpaceType baseColorSpaceType = _baseColorSpace.Type;
				switch (baseColorSpaceType)
				{
					case PdfColorSpaceType.Rgb:
					case PdfColorSpaceType.CalRgb:
						_rgbColorTable = this.ColorTable;
						break;
					case PdfColorSpaceType.Gray:
					case PdfColorSpaceType.CalGray:
						{
							byte[] grayColorTable = this.ColorTable;
							// Gray entries are widened to RGB by repeating the byte, so gray 128
							// becomes 128, 128, 128.
							_rgbColorTable = new byte[3 * grayColorTable.Length];
							for (int i = 0; i < grayColorTable.Length; i++)
							{
								_rgbColorTable[3 * i] = grayColorTable[i];
								_rgbColorTable[3 * i + 1] = grayColorTable[i];
								_rgbColorTable[3 * i + 2] = grayColorTable[i];
							}
						}
						break;
					default:
						{
							// Other bases are handled entry by entry. Each entry's bytes are
							// scaled from 0..255 to 0..1 and passed to the base's ConvertToRgb,
							// which writes three bytes at i * 3; for a CMYK base, entry i is bytes
							// 4i to 4i+3.
							byte[] colorTable = this.ColorTable;
							int componentCount = _baseColorSpace.ColorComponentCount;
							int count = GetTableColorCount(colorTable, componentCount);
							_rgbColorTable = new byte[3 * count];
							double[] componentValues = new double[componentCount];
							for (int i = 0; i < count; i++)
							{
								for (int j = 0; j < componentCount; j++)
								{
									componentValues[j] = ((double)colorTable[i * componentCount + j]) / 255.0d;
								}
								_baseColorSpace.ConvertToRgb(componentValues, 0, _rgbColorTable, i * 3);
							}
						}
						break;
				}
			}

			if (_processColorTable == null)
			{
				PdfColorSpaceType baseColorSpaceType = _baseColorSpace.Type;
				switch (baseColorSpaceType)
				{
					case PdfColorSpaceType.Rgb:
					case PdfColorSpaceType.CalRgb:
						// For an RGB base the RGB cache is set to the raw table here as well, and
						// each byte becomes one process value, so 255 gives 1.0.
						_rgbColorTable = this.ColorTable;
						_processColorTable = new double[_rgbColorTable.Length];
						for (int i = 0; i < _rgbColorTable.Length; i++)
						{
							_processColorTable[i] = ((double)(_rgbColorTable[i])) / 255.0d;
						}
						break;
					case PdfColorSpaceType.Gray:
					case PdfColorSpaceType.CalGray:
						{
							byte[] tempColorTable = this.ColorTable;
							_processColorTable = new double[tempColorTable.Length];
							for (int i = 0; i < tempColorTable.Length; i++)
							{
								_processColorTable[i] = ((double)(tempColorTable[i])) / 255.0d;
							}
						}
						break;
					case PdfColorSpaceType.DeviceN:
						{
							byte[] colorTable = this.ColorTable;
							// The process colour of a DeviceN base is in its alternate space, so
							// each cache entry has that space's width, while the table is still
							// read at the base's own width.
							int colorComponentCount = (this._baseColorSpace as PdfDeviceNColorSpace).AlternateColorSpace.ColorComponentCount;
							int baseColorComponentCount = _baseColorSpace.ColorComponentCount;
							int count = GetTableColorCount(colorTable, baseColorComponentCount);
							double[] componentValues = new double[baseColorComponentCount];
							_processColorTable = new double[colorComponentCount * count];
							for (int j = 0; j < count; j++)
							{
								for (int i = 0; i < baseColorComponentCount; i++)
								{
									componentValues[i] = ((double)(colorTable[j * baseColorComponentCount + i])) / 255.0d;
								}
								this._baseColorSpace.ConvertToProcessColor(componentValues, 0, this._processColorTable, j * colorComponentCount);
							}
						}
						break;
					case PdfColorSpaceType.Cmyk:
					default:
						{
							byte[] colorTable = this.ColorTable;
							int baseColorComponentCount = _baseColorSpace.ColorComponentCount;
							int count = GetTableColorCount(colorTable, baseColorComponentCount);
							double[] componentValues = new double[baseColorComponentCount];
							int colorComponentCount = baseColorComponentCount;
							// A separation base is split the same way: one table byte per entry
							// goes in, and the alternate's component count comes out.
							var sepColorSpace = this._baseColorSpace as PdfSeparationColorSpace;
							if (sepColorSpace != null)
								colorComponentCount = sepColorSpace.AlternateColorSpace.ColorComponentCount;
							_processColorTable = new double[colorComponentCount * count];
							for (int j = 0; j < count; j++)
							{
								for (int i = 0; i < baseColorComponentCount; i++)
								{
									componentValues[i] = ((double)(colorTable[j * baseColorComponentCount + i])) / 255.0d;
								}
								// Entries are written at a step of the table's width, which a
								// separation alternate can make wider than the base count.
								this._baseColorSpace.ConvertToProcessColor(componentValues, 0, this._processColorTable, j * colorComponentCount);
							}
						}
						break;
				}
			}
		}

		private int GetTableColorCount(byte[] colorTable, int componentCount)
		{
			// The usable count is the smaller of ColorCount and the number of whole entries in the
			// table. For example, ColorCount 256 with a 600-byte table of 4-component entries
			// gives 150. A null table or a component count of zero gives 0.
			int count = this.ColorCount;
			if (count < 0 || colorTable == null || componentCount <= 0)
				return 0;
			return Math.Min(count, colorTable.Length / componentCount);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset)
		{
			// The index is truncated to an integer and multiplied by three. The test requires all
			// three bytes to lie inside the cache, so index 2 needs at least 9 bytes, and an
			// out-of-range index leaves rgb untouched.
			int index = 3 * ((int)color[colorOffset]);
			if (index >= 0 && index < _rgbColorTable.Length - 2)
			{
				rgb[rgbOffset] = _rgbColorTable[index];
				rgb[rgbOffset + 1] = _rgbColorTable[index + 1];
				rgb[rgbOffset + 2] = _rgbColorTable[index + 2];
			}
		}

		internal override void ConvertToProcessColor(double[] color, int colorOffset, double[] processColor, int processColorOffset)
		{
			int index = (int)color[colorOffset];
			// Entries are process colours, so a separation or DeviceN base gives each one its
			// alternate's width, as Init builds the table.
			int componentCnt = (this._baseColorSpace as PdfSeparationColorSpace)?.AlternateColorSpace.ColorComponentCount ??
				(this._baseColorSpace as PdfDeviceNColorSpace)?.AlternateColorSpace.ColorComponentCount ?? this._baseColorSpace.ColorComponentCount;
			// The product is computed in long so that a huge index cannot wrap to a small value
			// and pass the check. An index past the cache leaves processColor untouched.
			if (index < 0 || (long)componentCnt * index + componentCnt > _processColorTable.Length)
				return;
			for (int i = 0; i < componentCnt; i++)
			{
				processColor[processColorOffset + i] = _processColorTable[componentCnt * index + i];
			}
		}

		internal override PdfColor CreateColor(double[] values)
		{
			PdfIndexedColor color = new PdfIndexedColor(this);
			// Values are cast to int, so a fractional index is truncated. An index out of range in
			// the content is taken as the nearest valid one, as the PDF specification says.
			color.ColorIndex = Math.Max(0, Math.Min(ColorCount - 1, (int)values[0]));

			return color;
		}
	}
}
