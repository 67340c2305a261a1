namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// A colour that paints with the pattern of its pattern colour space.
	/// </summary>
	public class PdfPatternColor : PdfColor
	{
		public PdfPatternColor(PdfPatternColorSpace colorSpace)
			: base(colorSpace)
		{
		}

		public override PdfColor Copy()
		{
			return new PdfPatternColor(ColorSpace as PdfPatternColorSpace);
		}

		internal override int GetComponents(double[] values, int offset)
		{
			return 0;
		}
	}
}
