using System.ComponentModel;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// The pattern colour space: colours of this space paint with a pattern.
	/// </summary>
	public class PdfPatternColorSpace : PdfColorSpace
	{
		private PdfPattern pattern;

		public PdfPatternColorSpace(PdfPattern pattern)
			: base(new PdfCosArray())
		{
			this.pattern = pattern;
			CosArray.Add(new PdfCosName("/Pattern"));
			CosArray.Add(new PdfCosName("/DeviceRGB"));
			type = PdfColorSpaceType.Pattern;
		}

		/// <summary>
		/// The colour space array [/Pattern base]; the base space is set for an uncoloured pattern.
		/// </summary>
		internal PdfCosArray CosArray
		{
			get { return _cosObject as PdfCosArray; }
		}

		/// <summary>
		/// Gets the pattern.
		/// </summary>
		public PdfPattern Pattern
		{
			get { return pattern; }
		}

		internal override string ResourceName
		{
			get { return "/Pattern"; }
		}

		internal override string StrokeOperator
		{
			get { return "SCN"; }
		}

		/// <summary>
		/// A coloured pattern has no colour components.
		/// </summary>
		public override int ColorComponentCount
		{
			get { return 0; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override void ConvertToRgb(double[] color, int colorOffset, byte[] rgb, int rgbOffset)
		{
			rgb[rgbOffset] = 0;
			rgb[rgbOffset + 1] = 0;
			rgb[rgbOffset + 2] = 0;
		}

		internal override void ConvertToProcessColor(double[] color, int colorOffset, double[] result, int resultOffset)
		{
		}

		internal override PdfColor CreateColor(double[] components)
		{
			return new PdfPatternColor(this);
		}
	}
}
