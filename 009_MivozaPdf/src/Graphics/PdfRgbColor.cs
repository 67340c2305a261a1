namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// Represents RGB color. (Device RGB color space.)
	/// </summary>
	public partial class PdfRgbColor : PdfColor
	{
		/// <summary>
		/// Components are stored as bytes 0 to 255 and only scaled to the 0 to 1 PDF range when
		/// written out.
		/// </summary>
		private byte m_r;
		private byte m_g;
		private byte m_b;

		/// <summary>
		/// Creates new instance of PdfRgbColor class.
		/// </summary>
		public PdfRgbColor() : base(new PdfRgbColorSpace())
		{

		}

		/// <summary>
		/// Creates new instance of PdfRgbColor class.
		/// </summary>
		/// <param name="r">Red component of the color.</param>
		/// <param name="g">Green component of the color.</param>
		/// <param name="b">Blue component of the color.</param>
		public PdfRgbColor(byte r, byte g, byte b)
			: this()
		{
			m_r = r;
			m_g = g;
			m_b = b;
		}

		/// <summary>
		/// Gets or sets red component of the color.
		/// </summary>
		public byte R
		{
			get
			{
				return m_r;
			}

			set
			{
				m_r = value;
			}
		}

		/// <summary>
		/// Gets or sets green component of the color.
		/// </summary>
		public byte G
		{
			get
			{
				return m_g;
			}

			set
			{
				m_g = value;
			}
		}

		/// <summary>
		/// Gets or sets blue component of the color
		/// </summary>
		public byte B
		{
			get
			{
				return m_b;
			}

			set
			{
				m_b = value;
			}
		}

		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="obj">The object to compare with the current object.</param>
		/// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
		public override bool Equals(object obj)
		{
			// Only another PdfRgbColor can match; the color space is not compared because every
			// RGB color uses an equal device RGB space.
			var color = obj as PdfRgbColor;

			if (color == null)
			{
				return false;
			}

			if (color.R == m_r &&
				color.G == m_g &&
				color.B == m_b)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		public override int GetHashCode()
		{
			// Packs the three bytes into one 24-bit value, so equal colors always hash alike, e.g.
			// (1, 2, 3) gives 66051.
			return ((m_r << 16) + (m_g << 8) + m_b).GetHashCode();
		}

		/// <summary>
		/// Creates copy of the color.
		/// </summary>
		/// <returns>Returned color is not part of any document.</returns>
		public override PdfColor Copy()
		{
			// The copy gets its own new color space instance.
			return new PdfRgbColor(m_r, m_g, m_b);
		}

		/// <summary>
		/// Converts the color to RGB color model.
		/// </summary>
		/// <returns>RGB color that is equal to this color.</returns>
		public override PdfRgbColor ToRgbColor()
		{
			// Returns this same instance, not a copy, so changing the result changes this color.
			return this;
		}

		internal override int GetComponents(double[] i_Options, int i_Index)
		{
			// Writes three values at i_Index, so the array needs room for i_Index + 3 entries;
			// e.g. 128 becomes about 0.502.
			i_Options[i_Index] = (double)m_r / 255;
			i_Options[i_Index + 1] = (double)m_g / 255;
			i_Options[i_Index + 2] = (double)m_b / 255;

			// Reports how many slots were used so the caller can advance its index.
			return 3;
		}
	}
}
