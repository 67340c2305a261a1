/*
 * Writes the text rise operator: one number followed by the operator, emitted through the base
 * writer.
 */
using System;
using System.IO;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics.Operators
{
	public class PdfSetTextRiseOperator : PdfContentStreamOperator
	{
		private double textRise;

		public PdfSetTextRiseOperator() : base(PdfContentStreamOperatorType.SetTextRise)
		{
		}

		public PdfSetTextRiseOperator(Double textRise) : base(PdfContentStreamOperatorType.SetTextRise)
		{
			this.textRise = textRise;
		}

		/// <summary>
		/// Despite its name, this property reads and writes the rise value itself, unclamped. That
		/// is the number WriteTo emits.
		/// </summary>
		public double TextRendering {
			get => textRise;
			set => textRise = value;
		}

		internal override void WriteTo(Stream output)
		{
			// Write the text rise
            PdfTokenWriter.WriteNumbers(output, new double[] { textRise });

			// Write this operator
			base.WriteTo(output);
		}
	}
}
