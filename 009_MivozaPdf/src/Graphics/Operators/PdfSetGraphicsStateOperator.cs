/*
 * Writes the operator that selects a named graphics state parameter dictionary. Its only operand
 * is that name, followed by a space and then the operator.
 */
using System;
using System.IO;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics.Operators
{
	public class PdfSetGraphicsStateOperator : PdfContentStreamOperator
	{
		private PdfCosName graphicsStateID;

		public PdfSetGraphicsStateOperator() : base(PdfContentStreamOperatorType.SetGraphicsState)
		{
		}

		public PdfSetGraphicsStateOperator(PdfCosName graphicsStateID) : base(PdfContentStreamOperatorType.SetGraphicsState)
		{
			this.graphicsStateID = graphicsStateID;
		}

		public PdfCosName GraphicsStateID {
			get {
				return graphicsStateID;
			}
			set {
				if (value == null) {
					throw new System.ArgumentNullException("GraphicsStateID");
				}
				graphicsStateID = value;
			}
		}

		internal override void WriteTo(Stream output)
		{
			// With no name set, WriteTo writes nothing at all, not even the operator. The setter
			// rejects null, so only a default-constructed instance reaches this case.
			if (graphicsStateID != null)
			{
				PdfTokenWriter.WriteString(output, graphicsStateID.Value);
				output.WriteByte(32);

				// Write this operator
				base.WriteTo(output);
			}
		}
	}
}
