using System;
using System.IO;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics.Operators
{
	/// <summary>
	/// Writes the stroke-color operator from a plain list of numeric components.
	/// </summary>
	public class PdfSetStrokeColorOperator : PdfContentStreamOperator
	{
		private double[] colorComponents;

		public PdfSetStrokeColorOperator() : base(PdfContentStreamOperatorType.SetStrokeColor)
		{
		}

		public PdfSetStrokeColorOperator(Double[] colorComponents) : base(PdfContentStreamOperatorType.SetStrokeColor)
		{
			this.colorComponents = colorComponents;
		}

		public double[] ColorComponents {
			get {
				return colorComponents;
			}
			// Null is rejected here; the writer skips the operands only while none were given.
			set {
				if (value == null) {
					throw new System.ArgumentNullException("ColorComponents");
				}
				colorComponents = value;
			}
		}

		internal override void WriteTo(Stream output)
		{
			// Write the color operands
			if (colorComponents != null) {
				PdfTokenWriter.WriteNumbers(output, colorComponents);
			}

			// Write this operator
			base.WriteTo(output);
		}
	}
}
