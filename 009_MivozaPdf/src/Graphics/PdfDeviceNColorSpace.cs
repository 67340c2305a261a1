using System.ComponentModel;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.PdfFunctions;

namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// A DeviceN colour space [/DeviceN names alternate tintTransform]: several colorants, shown
	/// through the alternate space by the tint transform function.
	/// </summary>
	public class PdfDeviceNColorSpace : PdfColorSpace
	{
		private PdfColorSpace alternateColorSpace;
		private PdfFunction tintTransform;

		internal PdfDeviceNColorSpace(PdfCosArray array)
			: base(array)
		{
			alternateColorSpace = CreateFromCosColorSpace(array.GetElement(2));
			PdfCosDictionary function = array.GetElement(3) as PdfCosDictionary;
			if (function != null)
			{
				tintTransform = PdfFunction.CreateFromCosFunction(function);
			}
			type = PdfColorSpaceType.DeviceN;
			strokeOperator = "SCN";
			fillOperator = "scn";
		}

		/// <summary>
		/// Gets the space the colorants are shown in.
		/// </summary>
		public PdfColorSpace AlternateColorSpace
		{
			get { return alternateColorSpace; }
		}

		/// <summary>
		/// Gets the number of colorants.
		/// </summary>
		public override int ColorComponentCount
		{
			get
			{
				PdfCosArray names = (_cosObject as PdfCosArray).GetElement(1) as PdfCosArray;
				return names != null ? names.Length : 1;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset)
		{
			alternateColorSpace.ConvertToRgb(Alternate(color, colorOffset), 0, rgb, rgbOffset);
		}

		internal override void ConvertToProcessColor(double[] color, int colorOffset, double[] result, int resultOffset)
		{
			alternateColorSpace.ConvertToProcessColor(Alternate(color, colorOffset), 0, result, resultOffset);
		}

		/// <summary>
		/// The colour in the alternate space.
		/// </summary>
		internal override PdfColor CreateColor(double[] components)
		{
			return alternateColorSpace.CreateColor(Alternate(components, 0));
		}

		private double[] Alternate(double[] color, int colorOffset)
		{
			double[] input = new double[ColorComponentCount];
			System.Array.Copy(color, colorOffset, input, 0, input.Length);
			return tintTransform.Calculate(input);
		}
	}
}
