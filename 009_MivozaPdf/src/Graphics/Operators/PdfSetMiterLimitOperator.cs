/*
 * Writes the miter limit operator: one number followed by the operator, emitted through the base
 * writer.
 */
using System;
using System.IO;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics.Operators
{
	public class PdfSetMiterLimitOperator : PdfContentStreamOperator
	{
		private double miterLimit;

		public PdfSetMiterLimitOperator() : base(PdfContentStreamOperatorType.SetMiterLimit)
		{
		}

		public PdfSetMiterLimitOperator(Double m) : base(PdfContentStreamOperatorType.SetMiterLimit)
		{
			M = m;
		}

		public double M {
			get {
				return miterLimit;
			}
			set {
				// The value is stored unchanged with no range check, so whatever is set here is
				// what WriteTo emits.
				miterLimit = value;
			}
		}

		internal override void WriteTo(Stream output)
		{
			// Write the miter limit
            PdfTokenWriter.WriteNumbers(output, new double[] { miterLimit });

			// Write this operator
			base.WriteTo(output);
		}
	}
}
