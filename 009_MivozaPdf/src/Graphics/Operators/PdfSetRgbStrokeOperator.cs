/*
 * Writes the RGB stroke colour operator: three components in red, green, blue order, followed by
 * the operator.
 */
using System;
using System.IO;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics.Operators
{
	public class PdfSetRgbStrokeOperator : PdfContentStreamOperator
	{
		private double red;
		private double green;
		private double blue;

		public PdfSetRgbStrokeOperator() : base(PdfContentStreamOperatorType.SetRgbStroke)
		{
		}

		public PdfSetRgbStrokeOperator(Double r, Double g, Double b) : base(PdfContentStreamOperatorType.SetRgbStroke)
		{
			R = r;
			G = g;
			B = b;
		}

		public double R {
			get => red;
			// Each component setter clamps to 0..1. For example, (1.5, 0.5, -2) is stored as (1,
			// 0.5, 0). The constructor uses these setters, so the same applies to its arguments.
			set => red = value < 0 ? 0 : (value > 1 ? 1 : value);
		}

		public double G {
			get => green;
			set => green = value < 0 ? 0 : (value > 1 ? 1 : value);

		}

		public double B {
			get => blue;
			set => blue = value < 0 ? 0 : (value > 1 ? 1 : value);
		}

		internal override void WriteTo(Stream output)
		{
			// Write the rgb values
            PdfTokenWriter.WriteNumbers(output, new double[] { red, green, blue });

			// Write this operator
			base.WriteTo(output);
		}
	}
}
