/*
 * Writes the line width operator: one width number followed by the operator, emitted through the
 * base writer.
 */
using System;
using System.IO;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics.Operators
{
	public class PdfSetLineWidthOperator : PdfContentStreamOperator
	{
		private double lineWidth;

		public PdfSetLineWidthOperator() : base(PdfContentStreamOperatorType.SetLineWidth)
		{
		}

		public PdfSetLineWidthOperator(Double w) : base(PdfContentStreamOperatorType.SetLineWidth)
		{
			W = w;
		}

		public double W {
			get {
				return lineWidth;
			}
			set {
				// Any value is stored as given, including negative values and zero. Nothing is
				// clamped, unlike the gray and RGB setters.
				lineWidth = value;
			}
		}

		internal override void WriteTo(Stream output)
		{
			// Write the line width
            PdfTokenWriter.WriteNumbers(output, new double[] { lineWidth });

			// Write this operator
			base.WriteTo(output);
		}
	}
}
