/*
 * Writes the line dash pattern operator. Its operands are a bracketed array of dash lengths
 * followed by the dash phase, then the operator is emitted through the base writer.
 */
using System;
using System.IO;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics.Operators
{
	public class PdfSetLineDashPatternOperator : PdfContentStreamOperator
	{
		private double[] dashArray;
		private double dashPhase;

		public PdfSetLineDashPatternOperator() : base(PdfContentStreamOperatorType.SetLineDashPattern)
		{
		}

		public PdfSetLineDashPatternOperator(Double[] dashArray, double dashPhase) : base(PdfContentStreamOperatorType.SetLineDashPattern)
		{
			DashArray = dashArray;
			DashPhase = dashPhase;
		}

		public double[] DashArray {
			get {
				return dashArray;
			}
			set {
				dashArray = value;
			}
		}

		public double DashPhase {
			get {
				return dashPhase;
			}
			set {
				dashPhase = value;
			}
		}

		internal override void WriteTo(Stream output)
		{
			// Write the dash array
			output.WriteByte(91);
			// A null array still produces the opening and closing brackets, so the output is an
			// empty array. PDF treats an empty dash array as a solid line.
			if (dashArray != null)
			{
                PdfTokenWriter.WriteNumbers(output, dashArray);
			}

			// This closes the array and adds a space so the phase number does not run into the
			// bracket.
			output.WriteByte(93);
            output.WriteByte(32);

			// Write the dash phase
            PdfTokenWriter.WriteNumbers(output, new double[] { dashPhase });

			// Write this operator
			base.WriteTo(output);
		}
	}
}
