/*
 * Writes the flatness tolerance operator: a single number followed by the operator through the
 * base writer.
 */
using System;
using System.IO;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics.Operators
{
	public class PdfSetFlatnessToleranceOperator : PdfContentStreamOperator
	{
		private double flatness;

		public PdfSetFlatnessToleranceOperator() : base(PdfContentStreamOperatorType.SetFlatnessTolerance)
		{
		}

		public PdfSetFlatnessToleranceOperator(Double i) : base(PdfContentStreamOperatorType.SetFlatnessTolerance)
		{
			flatness = i;
		}

		public double I {
			get => flatness;
			// The setter clamps the value to 0..100. For example, -3 becomes 0, 250 becomes 100,
			// and 1.5 is kept as it is.
			set => flatness = value < 0 ? 0 : value > 100 ? 100 : value;
		}

		internal override void WriteTo(Stream output)
		{
			// Write the flatness
			PdfTokenWriter.WriteNumbers(output, new double[] { flatness });

			// Write this operator
			base.WriteTo(output);
		}
	}
}
