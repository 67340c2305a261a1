/*
 * Stores four ink values without clamping and gives each instance its own device CMYK space.
 * Equality and hashing compare only the inks, and GetComponents writes them in cyan, magenta,
 * yellow, black order for a colour array.
 */
namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// Represents CMYK color (device CMYK color space), each ink 0 to 1.
	/// </summary>
	public class PdfCmykColor : PdfColor
	{
		private double cyan;
		private double magenta;
		private double yellow;
		private double black;

		/// <summary>
		/// Creates new instance of PdfCmykColor class (no ink).
		/// </summary>
		public PdfCmykColor() : base(new PdfCmykColorSpace())
		{
		}

		/// <summary>
		/// Creates new instance of PdfCmykColor class.
		/// </summary>
		public PdfCmykColor(double cyan, double magenta, double yellow, double black)
			: this()
		{
			this.cyan = cyan;
			this.magenta = magenta;
			this.yellow = yellow;
			this.black = black;
		}

		public double Cyan
		{
			get { return cyan; }
			set { cyan = value; }
		}

		public double Magenta
		{
			get { return magenta; }
			set { magenta = value; }
		}

		public double Yellow
		{
			get { return yellow; }
			set { yellow = value; }
		}

		public double Black
		{
			get { return black; }
			set { black = value; }
		}

		public override bool Equals(object obj)
		{
			PdfCmykColor color = obj as PdfCmykColor;
			return color != null && color.cyan == cyan && color.magenta == magenta && color.yellow == yellow && color.black == black;
		}

		public override int GetHashCode()
		{
			// XOR of the four hashes: equal colours hash alike, but swapped inks such as (1,0,0,0)
			// and (0,1,0,0) get the same hash.
			return cyan.GetHashCode() ^ magenta.GetHashCode() ^ yellow.GetHashCode() ^ black.GetHashCode();
		}

		public override PdfColor Copy()
		{
			// The copy gets a new colour space instance too, through the parameterless
			// constructor.
			return new PdfCmykColor(cyan, magenta, yellow, black);
		}

		internal override int GetComponents(double[] values, int offset)
		{
			values[offset] = cyan;
			values[offset + 1] = magenta;
			values[offset + 2] = yellow;
			values[offset + 3] = black;
			// The count tells callers such as Components how many array slots to keep.
			return 4;
		}
	}
}
