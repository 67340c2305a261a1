/*
 * Device gray colour space with one component per colour. It converts a value to RGB by spreading
 * one rounded byte over all three channels, copies it unchanged as a process colour, and builds a
 * PdfGrayColor from a component array.
 */
using System;
using System.ComponentModel;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// Represents device gray color space.
	/// </summary>
	public class PdfGrayColorSpace : PdfColorSpace
	{
		/// <summary>
		/// Creates instance of PdfGrayColorSpace class.
		/// </summary>
		public PdfGrayColorSpace()
			: base(PdfNames.DeviceGray)
		{
			type = PdfColorSpaceType.Gray;
		}

		public override bool Equals(object obj)
		{
			// Equality goes by type alone: the class declares no fields, so any two instances are
			// equal.
			return (obj is PdfGrayColorSpace);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		internal override string ResourceName
		{
			get { return "/DeviceGray"; }
		}

		/// <summary>
		/// Gets number of color components.
		/// </summary>
		public override int ColorComponentCount
		{
			get { return 1; }
		}

		internal override PdfColorSpaceType ProcessColorSpaceType
		{
			get { return PdfColorSpaceType.Gray; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset)
		{
			// Adding 0.5 before the cast rounds: gray 0.5 gives 127.5 + 0.5 = 128.
			byte gray = (byte)((color[colorOffset] * 255.0) + 0.5);
			rgb[rgbOffset] = gray;
			rgb[rgbOffset + 1] = gray;
			rgb[rgbOffset + 2] = gray;
		}

		internal override void ConvertToProcessColor(double[] color, int colorOffset, double[] result, int resultOffset)
		{
			// Gray is already its own process colour space, so the value passes through unchanged.
			result[resultOffset] = color[colorOffset];
		}

		internal override PdfColor CreateColor(double[] components)
		{
			// A null array or one without exactly one component gives black, gray 0.
			if (components == null || components.Length != 1)
			{
				return new PdfGrayColor();
			}
			return new PdfGrayColor(components[0]);
		}
	}
}
