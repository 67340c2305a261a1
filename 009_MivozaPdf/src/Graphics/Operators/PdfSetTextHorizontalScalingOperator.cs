/*
 * Writes the text horizontal scaling operator: one number followed by the operator, emitted
 * through the base writer.
 */
using System;
using System.IO;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics.Operators
{
	public class PdfSetTextHorizontalScalingOperator : PdfContentStreamOperator
	{
		private double horizontalScaling;

		public PdfSetTextHorizontalScalingOperator() : base(PdfContentStreamOperatorType.SetTextHorizontalScaling)
		{
		}

		public PdfSetTextHorizontalScalingOperator(Double horizontalScaling) : base(PdfContentStreamOperatorType.SetTextHorizontalScaling)
		{
			HorizontalScaling = horizontalScaling;
		}

		public Double HorizontalScaling {
			get => horizontalScaling;
			// The value is neither clamped nor converted. In PDF this operand is a percentage, so
			// 100 means unscaled and 50 halves glyph widths.
			set => horizontalScaling = value;
		}

		internal override void WriteTo(Stream output)
		{
			// Write the horizontal scaling 
            PdfTokenWriter.WriteNumbers(output, new double[] { horizontalScaling });

			// Write this operator
			base.WriteTo(output);
		}
	}
}
