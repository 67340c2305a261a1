using System;
using System.ComponentModel;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// Represents device RGB color space.
	/// </summary>
	public class PdfRgbColorSpace : PdfColorSpace
	{
		/// <summary>
		/// Creates instance of PdfRgbColorSpace class.
		/// </summary>
		public PdfRgbColorSpace()
			: base(PdfNames.DeviceRGB)
		{
			// Set after the base constructor so the type reflects this subclass.
			type = PdfColorSpaceType.Rgb;
		}

		#region [ System.Object ]

		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="obj">The object to compare with the current object.</param>
		/// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
		public override bool Equals(object obj)
		{
			// All device RGB spaces are interchangeable, so any instance equals any other.
			return (obj is PdfRgbColorSpace);
		}

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		#endregion

		internal override string ResourceName
		{
			get
			{
				// The name written when this space is referenced directly.
				return "/DeviceRGB";
			}
		}

		/// <summary>
		/// Gets number of color components.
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

		/// <summary>
		/// Do NOT use.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset)
		{
			// Adds 0.5 before the cast so values round to nearest; e.g. 0.5 gives 128. Inputs
			// outside 0 to 1 are not clamped.
			rgb[rgbOffset] = (byte)((color[colorOffset] * 255.0) + 0.5);
			rgb[rgbOffset + 1] = (byte)((color[colorOffset + 1] * 255.0) + 0.5);
			rgb[rgbOffset + 2] = (byte)((color[colorOffset + 2] * 255.0) + 0.5);
		}

		internal override void ConvertToProcessColor(double[] color, int colorOffset, double[] result, int resultOffset)
		{
			// Device RGB values are already in the target form, so they are copied unchanged.
			result[resultOffset] = color[colorOffset];
			result[resultOffset + 1] = color[colorOffset + 1];
			result[resultOffset + 2] = color[colorOffset + 2];
		}

		internal override PdfColor CreateColor(double[] components)
		{
			// A null array or a wrong component count yields black rather than an exception.
			if (components == null || components.Length != 3)
			{
				return new PdfRgbColor();
			}
			else
			{
				return new PdfRgbColor((byte)((255.0 * components[0]) + 0.5),
									   (byte)((255.0 * components[1]) + 0.5),
									   (byte)((255.0 * components[2]) + 0.5));
			}
		}
	}
}
