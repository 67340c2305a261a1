using System;
using System.ComponentModel;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// Represents device CMYK color space.
	/// </summary>
	public class PdfCmykColorSpace : PdfColorSpace
	{
		/// <summary>
		/// Creates instance of PdfCmykColorSpace class.
		/// </summary>
		public PdfCmykColorSpace()
			: base(PdfNames.DeviceCMYK)
		{
			type = PdfColorSpaceType.Cmyk;
		}

		public override bool Equals(object obj)
		{
			return (obj is PdfCmykColorSpace);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		internal override string ResourceName
		{
			get { return "/DeviceCMYK"; }
		}

		/// <summary>
		/// Gets number of color components.
		/// </summary>
		public override int ColorComponentCount
		{
			get { return 4; }
		}

		internal override PdfColorSpaceType ProcessColorSpaceType
		{
			get { return PdfColorSpaceType.Cmyk; }
		}

		/// <summary>
		/// Naive conversion: each of R, G, B is 1 minus its ink plus black, clamped at 0.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset)
		{
			double black = color[colorOffset + 3];
			for (int i = 0; i < 3; i++)
			{
				double value = 1 - Math.Min(1, color[colorOffset + i] + black);
				rgb[rgbOffset + i] = (byte)((value * 255.0) + 0.5);
			}
		}

		internal override void ConvertToProcessColor(double[] color, int colorOffset, double[] result, int resultOffset)
		{
			for (int i = 0; i < 4; i++)
			{
				result[resultOffset + i] = color[colorOffset + i];
			}
		}

		internal override PdfColor CreateColor(double[] components)
		{
			if (components == null || components.Length != 4)
			{
				return new PdfCmykColor();
			}
			return new PdfCmykColor(components[0], components[1], components[2], components[3]);
		}
	}
}
