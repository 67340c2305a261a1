/*
 * Wraps a PDF ICC-based colour space, an array whose element 1 is a stream holding the profile
 * bytes and the /N, /Alternate and /Range entries. Every property reads or writes that stream
 * directly, except the alternate space, which is also kept as an object in a field. Colours are
 * not converted through the profile: ConvertToRgb, ConvertToProcessColor and ProcessColorSpaceType
 * all forward to the alternate, so an instance needs one before those calls. The alternate comes
 * from /Alternate when that entry is present, and otherwise from /N.
 */
using System;
using EditorBrowsableState = System.ComponentModel.EditorBrowsableState;
using EditorBrowsableAttribute = System.ComponentModel.EditorBrowsableAttribute;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics
{
	public class PdfIccColorSpace : PdfColorSpace
	{
		PdfColorSpace _alternateColorSpace;

		internal PdfIccColorSpace(PdfCosArray array)
			: base(array)
		{
			PdfCosStream _cosStreamICC = _cosArray[1] as PdfCosStream;
			PdfCosObject _alternateColorSpace = _cosStreamICC[PdfNames.Alternate];
			if (_alternateColorSpace != null)
				this._alternateColorSpace = PdfColorSpace.CreateFromCosColorSpace(_alternateColorSpace);
			// This branch runs when /Alternate is absent or could not be turned into a colour
			// space. An /N of 1, 3 or 4 picks gray, RGB or CMYK, and any other value, including a
			// missing /N read as 0, leaves the alternate null.
			if (this._alternateColorSpace == null)
			{
				// if number of components is specified and alternateColorSpace is null creates aprorpriete colorspace.
				switch (_cosStreamICC.GetValue("/N", 0))
				{
					case 1:
						this._alternateColorSpace = new PdfGrayColorSpace();
						break;

					case 3:
						this._alternateColorSpace = new PdfRgbColorSpace();
						break;

					case 4:
						this._alternateColorSpace = new PdfCmykColorSpace();
						break;
				}
			}
			type = PdfColorSpaceType.IccBased;
			// SCN and scn are the content-stream operators that set the stroke and fill colour in
			// this kind of space.
			strokeOperator = "SCN";
			fillOperator = "scn";
		}

		public PdfIccColorSpace()
			: base(new PdfCosArray())
		{
			_cosArray.Add(new PdfCosName("/ICCBased"));
			PdfCosStream stream = new PdfCosStream();
			_cosArray.Add(stream);
			// Setting the alternate here also writes /Alternate into the new stream, so the stream
			// gets /Alternate and /N = 3, and the profile bytes are left to IccProfile.
			this.AlternateColorSpace = new PdfRgbColorSpace();
			this.ColorComponents = 3;
			type = PdfColorSpaceType.IccBased;
			strokeOperator = "SCN";
			fillOperator = "scn";
		}

		internal PdfCosArray _cosArray
		{
			get { return (_cosObject as PdfCosArray); }
		}

		/// <summary>
		/// The [/ICCBased stream] array; element 1 is the profile stream.
		/// </summary>
		internal PdfCosArray CosArray
		{
			get { return _cosArray; }
		}

		public byte[] IccProfile
		{
			get
			{
				return (((_cosArray[1]) as PdfCosStream).Stream);
			}

			set
			{
				(_cosArray[1] as PdfCosStream).Stream = value;
			}
		}

		public PdfColorSpace AlternateColorSpace
		{
			get
			{
				return _alternateColorSpace;
			}

			set
			{
				PdfCosStream _cosStreamICC = _cosArray[1] as PdfCosStream;
				// A null value clears /Alternate. A non-null value replaces it with that space's
				// own COS object, so the stream and the field stay in step.
				if (value == null)
				{
					_cosStreamICC[PdfNames.Alternate] = null;
				}
				_alternateColorSpace = value;
				if (_alternateColorSpace != null)
				{
					_cosStreamICC[PdfNames.Alternate] = _alternateColorSpace._cosObject;
				}
			}
		}

		public int ColorComponents
		{
			get
			{
				return (_cosArray[1] as PdfCosStream).GetValue("/N", 0);
			}

			set
			{
				// Only 1, 3 and 4 are accepted, which are the counts the reading constructor can
				// map to a device alternate.
				if (value != 1 && value != 3 && value != 4)
					throw new ArgumentOutOfRangeException("ColorComponents", "ColorComponents must be 1, 3 or 4.");
				(_cosArray[1] as PdfCosStream)[PdfNames.N] = new PdfCosNumber(value);
			}
		}

		public double[] Range
		{
			get
			{
				double[] range = null;
				PdfCosArray cosRange = (_cosArray[1] as PdfCosStream)[PdfNames.Range] as PdfCosArray;
				if (cosRange != null)
					range = cosRange.ToDoubleArray();
				return range;
			}
			set
			{
				PdfCosStream _cosStreamICC = _cosArray[1] as PdfCosStream;
				if (value != null)
					_cosStreamICC[PdfNames.Range] = new PdfCosArray(value);
				else
					_cosStreamICC[PdfNames.Range] = null;
			}
		}

		public override int ColorComponentCount
		{
			get
			{
				return this.ColorComponents;
			}
		}

		internal override PdfColorSpaceType ProcessColorSpaceType
		{
			get
			{
				return _alternateColorSpace.ProcessColorSpaceType;
			}
		}


		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset)
		{
			_alternateColorSpace.ConvertToRgb(color, colorOffset, rgb, rgbOffset);
		}

		internal override void ConvertToProcessColor(double[] color, int colorOffset, double[] processColor, int processColorOffset)
		{
			_alternateColorSpace.ConvertToProcessColor(color, colorOffset, processColor, processColorOffset);
		}

		internal override PdfColor CreateColor(double[] values)
		{
			PdfIccColor color = new PdfIccColor(this);
			// Exactly ColorComponents values are copied, so values must hold at least that many;
			// with /N = 4 the first four are taken and any extra ones are ignored.
			color.ColorComponents = new double[this.ColorComponents];
			Array.Copy(values, color.ColorComponents, color.ColorComponents.Length);
			return color;
		}
	}
}
