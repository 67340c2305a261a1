namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// Represents color in SeparationColorSpace.
	/// </summary>
	public class PdfSeparationColor : PdfColor
	{
		/// <summary>
		/// A new color starts at full tint.
		/// </summary>
		private double m_tint = 1;

		/// <summary>
		/// Creates new SeparationColor instance.
		/// </summary>
		/// <param name="colorSpace">Valid SeparationColorSpace.</param>
		public PdfSeparationColor(PdfSeparationColorSpace colorSpace)
			: base(colorSpace)
		{

		}

		/// <summary>
		/// Gets or sets tint.
		/// </summary>
		public double Tint
		{
			get
			{
				return m_tint;
			}

			set
			{
				m_tint = value;
				// Out-of-range values are clamped to 0 to 1 rather than rejected; e.g. 1.5 is
				// stored as 1.
				if (m_tint < 0)
				{
					m_tint = 0;
				}

				if (m_tint > 1)
				{
					m_tint = 1;
				}
			}
		}

		#region [ System.Object ]

		/// <summary>
		/// Determines whether the specified object is equal to the current object.
		/// </summary>
		/// <param name="obj">The object to compare with the current object.</param>
		/// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
		public override bool Equals(object obj)
		{
			var objValue = obj as PdfSeparationColor;
			if (objValue == null)
			{
				return false;
			}

			// Colors count as equal only when they share the very same color space instance, not
			// just an equal one.
			if (!ReferenceEquals(ColorSpace, objValue.ColorSpace))
			{
				return false;
			}

			return (objValue.Tint == Tint);
		}

		/// <summary>
		/// Serves as a hash function for a particular type. 
		/// </summary>
		public override int GetHashCode()
		{
			// Hashes only the tint, so colors in different spaces with the same tint collide but
			// stay consistent with Equals.
			return m_tint.GetHashCode();
		}

		#endregion

		#region [ PdfColor ]

		internal override int GetComponents(double[] i_Options, int i_Index)
		{
			// A separation color has a single component, so exactly one slot is written.
			i_Options[i_Index] = m_tint;
			return 1;
		}

		/// <summary>
		/// Creates copy of the color.
		/// </summary>
		/// <returns>Returned color is not part of any document and uses the same color space.</returns>
		public override PdfColor Copy()
		{
			// The copy shares this color's color space object instead of duplicating it.
			return new PdfSeparationColor(ColorSpace as PdfSeparationColorSpace)
			{
				Tint = Tint
			};
		}

		#endregion
	}
}
