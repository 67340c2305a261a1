/*
 * Writes the text leading operator: one number followed by the operator, emitted through the base
 * writer.
 */
using System;
using System.IO;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics.Operators
{
	public class PdfSetTextLeadingOperator : PdfContentStreamOperator
	{
		private double textLeading;

		public PdfSetTextLeadingOperator() : base(PdfContentStreamOperatorType.SetTextLeading)
		{
		}

		public PdfSetTextLeadingOperator(Double textLeading) : base(PdfContentStreamOperatorType.SetTextLeading)
		{
			TextLeading = textLeading;
		}

		public double TextLeading {
			get => textLeading;
			// The value is stored as given. Negative values and zero pass through to the output
			// unchanged.
			set => textLeading = value;
		}

		internal override void WriteTo(Stream output)
		{
			// Write the text leading
            PdfTokenWriter.WriteNumbers(output, new double[] { textLeading });

			// Write this operator
			base.WriteTo(output);
		}
	}
}
