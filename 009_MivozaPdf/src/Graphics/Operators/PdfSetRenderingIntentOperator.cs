/*
 * Writes the rendering intent operator, whose only operand is the intent name. The name is
 * followed by a space and then the operator.
 */
using System;
using System.IO;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics.Operators
{
	public class PdfSetRenderingIntentOperator : PdfContentStreamOperator
	{
		private PdfCosName renderingIntent;

		public PdfSetRenderingIntentOperator() : base(PdfContentStreamOperatorType.SetRenderingIntent)
		{
		}

		public PdfSetRenderingIntentOperator(PdfCosName renderingIntent) : base(PdfContentStreamOperatorType.SetRenderingIntent)
		{
			this.renderingIntent = renderingIntent;
		}

		public PdfCosName RenderingIntent {
			get {
				return renderingIntent;
			}
			set {
				if (value == null) {
					throw new System.ArgumentNullException("RenderingIntent");
				}
				renderingIntent = value;
			}
		}

		internal override void WriteTo(Stream output)
		{
			// If no intent name is set, the whole operator is omitted from the output. The setter
			// rejects null, so this only happens for an instance built with the parameterless
			// constructor or given a null name in the constructor.
			if (renderingIntent != null)
			{
				PdfTokenWriter.WriteString(output, renderingIntent.Value);
				output.WriteByte(32);

				// Write this operator
				base.WriteTo(output);
			}
		}
	}
}
