using System;

namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// Represents color in Lab Colorspace.
	/// </summary>
	public class PdfLabColor : PdfColor
	{
		private double _l; // Lightness from black (0) to white (100)
		private double _a; // From green (-100) to red (+100)
		private double _b; // From blue (-100) to yellow (+100)

		/// <summary>
		/// Create new instance of Lab color.
		/// </summary>
		/// <param name="colorSpace">
		/// Color space.
		/// </param>
		public PdfLabColor(PdfLabColorSpace colorSpace)
			: base(colorSpace)
		{
		}

		/// <summary>
		/// Gets/Sets lightness component of the color.
		/// </summary>
		public double L
		{
			get
			{
				return _l;
			}

			set
			{
				if (value < 0 || value > 100)
					throw new ArgumentOutOfRangeException("L", "L cannot be less than 0 or greater than 100");
				_l = value;
			}
		}

		/// <summary>
		/// Gets/Sets A component of the color.
		/// </summary>
		public double A
		{
			get
			{
				return _a;
			}

			set
			{
				PdfLabColorSpace space = ColorSpace as PdfLabColorSpace;
				// When Range is null, A and B are not checked at all.
				if (space.Range != null)
				{
					// Range holds amin, amax, bmin, bmax; A is checked against the first two.
					if (value < space.Range[0] || value > space.Range[1])
						throw new ArgumentOutOfRangeException("A", "A cannot be outside the Lab colorspace range.");
				}
				_a = value;
			}
		}

		/// <summary>
		/// Gets/Sets B component fo the color.
		/// </summary>
		public double B
		{
			get
			{
				return _b;
			}

			set
			{
				PdfLabColorSpace space = ColorSpace as PdfLabColorSpace;
				if (space.Range != null)
				{
					// B is checked against elements 2 and 3 of Range.
					if (value < space.Range[2] || value > space.Range[3])
						throw new ArgumentOutOfRangeException("B", "B cannot be outside the Lab colorspace range.");
				}
				_b = value;
			}
		}

		/// <summary>
		/// Determines whether the specified System.Object is equal to the current PdfLabColor object.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override bool Equals(object obj)
		{
			PdfLabColor other = obj as PdfLabColor;
			if (other == null)
				return false;
			if (!this.ColorSpace.Equals(other.ColorSpace))
				return false;
			return (other.L == _l && other.A == _a && other.B == _b);
		}

		/// <summary>
		/// Computes hash code.
		/// </summary>
		/// <returns>
		/// Hash code.
		/// </returns>
		public override int GetHashCode()
		{
			// Different L, a, b values can give the same hash, which is allowed because Equals
			// compares all three.
			return (int)(_l * 100 + _a * 10 + _b).GetHashCode();
		}

		/// <summary>
		/// Creates deep copy of the color.
		/// </summary>
		/// <returns>
		/// Color copy.
		/// </returns>
		public override PdfColor Copy()
		{
			// The initializer runs the setters, so a copy is checked against the space's current
			// Range.
			return new PdfLabColor(ColorSpace as PdfLabColorSpace) { L = this.L, A = this.A, B = this.B };
		}

		internal override int GetComponents(double[] values, int offset)
		{
			values[offset] = _l;
			values[offset + 1] = _a;
			values[offset + 2] = _b;
			return 3;
		}
	}
}
