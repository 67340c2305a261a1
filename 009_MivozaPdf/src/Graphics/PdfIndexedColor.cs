using System;

namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// Represents indexed color.
	/// </summary>
	/// <remarks>
	/// Color space initial color is 0 indexed color.
	/// </remarks>
	public class PdfIndexedColor : PdfColor
	{
		/// <summary>
		/// Starts at 0, the initial colour of an indexed space.
		/// </summary>
		private int _colorIndex;

		/// <summary>
		/// Creates new instance of Indexed color.
		/// </summary>
		/// <param name="colorSpace">
		/// Color space.
		/// </param>
		public PdfIndexedColor(PdfIndexedColorSpace colorSpace)
			: base(colorSpace)
		{
			if (colorSpace == null)
				throw new ArgumentNullException("colorSpace", "colorSpace cannot be null");

		}

		/// <summary>
		/// Gets/Sets index of color in color space.
		/// </summary>
		public int ColorIndex
		{
			get
			{
				return _colorIndex;
			}

			set
			{
				PdfIndexedColorSpace space = ColorSpace as PdfIndexedColorSpace;
				// The bounds test checks the new value against the space's colour count.
				if (value < 0 || value >= space.ColorCount)
					throw new ArgumentOutOfRangeException("ColorIndex", "ColorIndex cannot be less than 0 or greater than number of colors defined in the colorspace.");

				_colorIndex = value;
			}
		}

		/// <summary>
		/// Determines whether the specified System.Object is equal to the current PdfIndexedColor object.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override bool Equals(object obj)
		{
			PdfIndexedColor other = obj as PdfIndexedColor;
			if (other == null)
				return false;
			if (!other.ColorSpace.Equals(this.ColorSpace))
				return false;
			return (other.ColorIndex == _colorIndex);
		}

		/// <summary>
		/// Computes hash code.
		/// </summary>
		/// <returns>
		/// Hash code.
		/// </returns>
		public override int GetHashCode()
		{
			// The hash is built from the index alone, so equal colours from the same space share a
			// hash.
			return _colorIndex.GetHashCode();
		}

		/// <summary>
		/// Creates deep copy of the color.
		/// </summary>
		/// <returns>
		/// Color copy.
		/// </returns>
		public override PdfColor Copy()
		{
			// Copying goes through the ColorIndex setter, so the copy is checked against the
			// space's colour count.
			return new PdfIndexedColor(ColorSpace as PdfIndexedColorSpace) { ColorIndex = this.ColorIndex };
		}

		internal override int GetComponents(double[] values, int offset)
		{
			values[offset] = _colorIndex;
			// An indexed colour always writes a single value, the index.
			return 1;

		}
	}
}
