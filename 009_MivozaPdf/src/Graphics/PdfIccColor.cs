namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// A colour of an ICC based colour space: one value per component of the profile.
	/// </summary>
	public class PdfIccColor : PdfColor
	{
		public PdfIccColor(PdfIccColorSpace colorSpace)
			: base(colorSpace)
		{
			ColorComponents = new double[colorSpace.ColorComponentCount];
		}

		/// <summary>
		/// Gets or sets the colour components.
		/// </summary>
		public double[] ColorComponents { get; set; }

		public override PdfColor Copy()
		{
			PdfIccColor color = new PdfIccColor(ColorSpace as PdfIccColorSpace);
			color.ColorComponents = (double[])ColorComponents.Clone();
			return color;
		}

		internal override int GetComponents(double[] values, int offset)
		{
			ColorComponents.CopyTo(values, offset);
			return ColorComponents.Length;
		}
	}
}
