/*
 * Models a PDF Lab colour space, an array of /Lab and a dictionary holding WhitePoint, BlackPoint
 * and Range. The point and range properties read and write that dictionary, and PdfLabColor checks
 * its A and B values against Range. Conversion takes an L, a, b triple through the standard CIE
 * Lab-to-XYZ step, then applies a fixed matrix with per-channel scales to reach RGB. ConvertToRgb
 * and ConvertToProcessColor share that math and differ only in the form of their output, and
 * neither reads the white point, black point or range.
 */
using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using EditorBrowsableState = System.ComponentModel.EditorBrowsableState;
using EditorBrowsableAttribute = System.ComponentModel.EditorBrowsableAttribute;

namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// Represents Lab colorspace. Lab colorspace isn't subject to processing color model.
	/// </summary>
	public class PdfLabColorSpace : PdfColorSpace
	{
		internal PdfLabColorSpace(PdfCosArray array)
			: base(array)
		{
			type = PdfColorSpaceType.Lab;
		}

		/// <summary>
		/// Creates new instance of Lab colorspace.
		/// </summary>
		public PdfLabColorSpace()
			: base(new PdfCosArray())
		{
			_cosArray.Add(PdfNames.Lab);
			_cosArray.Add(new PdfCosDictionary());
			this.WhitePoint = new double[] { 0.9505d, 1d, 1.089d }; // D65
			this.type = PdfColorSpaceType.Lab;
		}

		internal PdfCosArray _cosArray
		{
			get { return (this._cosObject as PdfCosArray); }
		}

		/// <summary>
		/// Gets/Sets White point coordinates.
		/// </summary>
		public double[] WhitePoint
		{
			get
			{
				double[] point = null;
				PdfCosArray cosPoint = (_cosArray[1] as PdfCosDictionary)[PdfNames.WhitePoint] as PdfCosArray;
				if (cosPoint != null)
					point = cosPoint.ToDoubleArray();
				return point;
			}
			set
			{
				// WhitePoint must always be a triple, so null is rejected rather than clearing the
				// entry, unlike BlackPoint and Range.
				if (value == null || value.Length != 3)
					throw new ArgumentOutOfRangeException("WhitePoint", "WhitePoint array must have 3 elements.");
				(_cosArray[1] as PdfCosDictionary)[PdfNames.WhitePoint] = new PdfCosArray(value);
			}
		}

		/// <summary>
		/// Gets/Sets Black point coordinates.
		/// </summary>
		public double[] BlackPoint
		{
			get
			{
				double[] point = null;
				PdfCosArray cosPoint = (_cosArray[1] as PdfCosDictionary)[PdfNames.BlackPoint] as PdfCosArray;
				if (cosPoint != null)
					point = cosPoint.ToDoubleArray();
				return point;
			}
			set
			{
				if (value != null)
				{
					if (value.Length != 3)
						throw new ArgumentOutOfRangeException("BlackPoint", "BlackPoint array must have 3 elements.");
				}
				PdfCosDictionary _cosDict = _cosArray[1] as PdfCosDictionary;
				if (value != null)
					_cosDict[PdfNames.BlackPoint] = new PdfCosArray(value);
				else
					_cosDict[PdfNames.BlackPoint] = null;
			}
		}

		/// <summary>
		/// Gets/Sets range of each component.
		/// </summary>
		public double[] Range
		{
			get
			{
				double[] range = null;
				PdfCosArray cosRange = (_cosArray[1] as PdfCosDictionary)[PdfNames.Range] as PdfCosArray;
				if (cosRange != null)
					range = cosRange.ToDoubleArray();
				return range;
			}
			set
			{
				if (value != null)
				{
					// The four values are the minimum and maximum of a, then the minimum and
					// maximum of b, which is the order PdfLabColor reads them in.
					if (value.Length != 4)
						throw new ArgumentOutOfRangeException("Range", "Range array must have 4 elements.");
				}
				PdfCosDictionary _cosDict = _cosArray[1] as PdfCosDictionary;
				if (value != null)
					_cosDict[PdfNames.Range] = new PdfCosArray(value);
				else
					_cosDict[PdfNames.Range] = null;
			}
		}

		/// <summary>
		/// Gets the number of color components in color.
		/// </summary>
		public override int ColorComponentCount
		{
			get
			{
				return 3;
			}
		}

		internal override PdfColorSpaceType ProcessColorSpaceType
		{
			get
			{
				return PdfColorSpaceType.Rgb;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset)
		{
			double L = color[colorOffset], a = color[colorOffset + 1], b = color[colorOffset + 2];

			// Y, X and Z here are the intermediate f values, and 6/29 is where the inverse
			// switches from cubing to a straight line. For L = 0 with a = b = 0, all three equal
			// 4/29, so each temp is 0 and the output is black.
			double Y = (L + 16.0) / 116.0;

			double X = Y + a / 500.0;
			double Z = Y - b / 200.0;

			double tempX = X >= 6.0 / 29.0 ? X * X * X : (108.0 / 841.0) * (X - 4.0 / 29.0);
			double tempY = Y >= 6.0 / 29.0 ? Y * Y * Y : (108.0 / 841.0) * (Y - 4.0 / 29.0);
			double tempZ = Z >= 6.0 / 29.0 ? Z * Z * Z : (108.0 / 841.0) * (Z - 4.0 / 29.0);

			// Convert to RGB.
			double r = (3.240449 * tempX - 1.537136 * tempY - 0.498531 * tempZ) * 0.830026d;
			double g = (-0.969265 * tempX + 1.876011 * tempY + 0.04155600070953369d * tempZ) * 1.05452d;
			double bl = (0.055643 * tempX - 0.204026 * tempY + 1.057229 * tempZ) * 1.1003d;

			// Each channel is clamped to 0..1, square-rooted, and rounded by adding 0.5 before the
			// byte cast. For example, L = 100 with a = b = 0 gives temps of 1 and channels of
			// about 1.0, so all three bytes are 255.
			rgb[rgbOffset] = (byte)(Math.Sqrt(r < 0 ? 0 : r > 1 ? 1 : r) * 255d + 0.5d);
			rgb[rgbOffset + 1] = (byte)(Math.Sqrt(g < 0 ? 0 : g > 1 ? 1 : g) * 255d + 0.5d);
			rgb[rgbOffset + 2] = (byte)(Math.Sqrt(bl < 0 ? 0 : bl > 1 ? 1 : bl) * 255d + 0.5d);
		}

		internal override void ConvertToProcessColor(double[] color, int colorOffset, double[] processColor, int processColorOffset)
		{
			double L = color[colorOffset], a = color[colorOffset + 1], b = color[colorOffset + 2];

			double Y = (L + 16.0) / 116.0;

			double X = Y + a / 500.0;
			double Z = Y - b / 200.0;

			double tempX = X >= 6.0 / 29.0 ? X * X * X : (108.0 / 841.0) * (X - 4.0 / 29.0);
			double tempY = Y >= 6.0 / 29.0 ? Y * Y * Y : (108.0 / 841.0) * (Y - 4.0 / 29.0);
			double tempZ = Z >= 6.0 / 29.0 ? Z * Z * Z : (108.0 / 841.0) * (Z - 4.0 / 29.0);

			// Convert to RGB.
			double r = (3.240449 * tempX - 1.537136 * tempY - 0.498531 * tempZ) * 0.830026d;
			double g = (-0.969265 * tempX + 1.876011 * tempY + 0.04155600070953369d * tempZ) * 1.05452d;
			double bl = (0.055643 * tempX - 0.204026 * tempY + 1.057229 * tempZ) * 1.1003d;

			// These are the same steps as ConvertToRgb, but the clamped, square-rooted values stay
			// in 0..1 instead of becoming bytes, matching the RGB type that ProcessColorSpaceType
			// reports.
			processColor[processColorOffset] = Math.Sqrt(r < 0 ? 0 : r > 1 ? 1 : r);
			processColor[processColorOffset + 1] = Math.Sqrt(g < 0 ? 0 : g > 1 ? 1 : g);
			processColor[processColorOffset + 2] = Math.Sqrt(bl < 0 ? 0 : bl > 1 ? 1 : bl);
		}

		internal override PdfColor CreateColor(double[] values)
		{
			PdfLabColor color = new PdfLabColor(this);
			// The values go through PdfLabColor's setters, so an L outside 0..100, or an a or b
			// outside Range when Range is set, throws instead of being clamped.
			color.L = values[0];
			color.A = values[1];
			color.B = values[2];
			return color;
		}
	}
}
