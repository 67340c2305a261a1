namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// Represents gray color (device gray color space), 0 black to 1 white.
	/// </summary>
	public class PdfGrayColor : PdfColor
	{
		private double gray;

		/// <summary>
		/// Creates new instance of PdfGrayColor class (black).
		/// </summary>
		public PdfGrayColor() : base(new PdfGrayColorSpace())
		{
		}

		/// <summary>
		/// Creates new instance of PdfGrayColor class.
		/// </summary>
		public PdfGrayColor(double gray)
			: this()
		{
			this.gray = gray;
		}

		/// <summary>
		/// Gets or sets the gray level.
		/// </summary>
		public double Gray
		{
			get { return gray; }
			set { gray = value; }
		}

		public override bool Equals(object obj)
		{
			PdfGrayColor color = obj as PdfGrayColor;
			return color != null && color.gray == gray;
		}

		public override int GetHashCode()
		{
			return gray.GetHashCode();
		}

		public override PdfColor Copy()
		{
			return new PdfGrayColor(gray);
		}

		internal override int GetComponents(double[] values, int offset)
		{
			values[offset] = gray;
			return 1;
		}
	}
}
