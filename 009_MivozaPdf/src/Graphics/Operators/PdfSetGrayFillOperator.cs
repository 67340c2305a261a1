/*
 * Writes the gray fill operator: one gray level followed by the operator, emitted through the base
 * writer.
 */
using System;
using System.IO;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics.Operators
{
	public class PdfSetGrayFillOperator : PdfContentStreamOperator
	{
		private double gray;

		public PdfSetGrayFillOperator() : base(PdfContentStreamOperatorType.SetGrayFill)
		{
		}

		public PdfSetGrayFillOperator(Double g) : base(PdfContentStreamOperatorType.SetGrayFill)
		{
			G = g;
		}

		public double G {
			get => gray;
			// The setter clamps to 0..1. For example, -0.2 gives 0, 1.5 gives 1, and 0.4 stays
			// 0.4. The constructor goes through this setter.
			set => gray = value < 0 ? 0 : (value > 1 ? 1 : value);
		}

		internal override void WriteTo(Stream output)
		{
			// Write the gray
			PdfTokenWriter.WriteNumbers(output, new double[] { gray });

			// Write this operator
			base.WriteTo(output);
		}
	}
}
