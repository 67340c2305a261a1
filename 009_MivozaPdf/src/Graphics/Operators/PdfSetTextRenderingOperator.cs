/*
 * Writes the text rendering mode operator: one integer followed by the operator, emitted through
 * the base writer.
 */
using System;
using System.IO;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics.Operators
{
	public class PdfSetTextRenderingOperator : PdfContentStreamOperator
	{
		private int textRendering;

		public PdfSetTextRenderingOperator() : base(PdfContentStreamOperatorType.SetTextRendering)
		{
		}

		public PdfSetTextRenderingOperator(Int32 textRendering) : base(PdfContentStreamOperatorType.SetTextRendering)
		{
			this.textRendering = textRendering;
		}

		public int TextRendering {
			get => textRendering;
			// The setter clamps the mode to 0..7. For example, -1 becomes 0, 9 becomes 7, and 3
			// stays 3.
			set => textRendering = value < 0 ? 0 : value > 7 ? 7 : value;
		}

		internal override void WriteTo(Stream output)
		{
			// Write the text rendering mode
			PdfTokenWriter.WriteInteger(output, new long[] { textRendering });

			// Write this operator
			base.WriteTo(output);
		}
	}
}
