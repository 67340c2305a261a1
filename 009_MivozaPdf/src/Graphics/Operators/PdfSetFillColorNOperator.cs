/*
 * Writes a fill-colour operator whose operands are an optional list of colour components and an
 * optional pattern name. WriteTo emits the components first, then the pattern name, then the
 * operator through the base writer, so the operands always come before it.
 */
using System.IO;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics.Operators
{
	public class PdfSetFillColorNOperator : PdfContentStreamOperator
	{
		private double[] colorComponents;
		private PdfCosName patternID;

		public PdfSetFillColorNOperator() : base(PdfContentStreamOperatorType.SetFillColorN)
		{
		}

		public PdfSetFillColorNOperator(double[] colorComponents, PdfCosName patternID) : base(PdfContentStreamOperatorType.SetFillColorN)
		{
			ColorComponents = colorComponents;
			PatternID = patternID;
		}

		public double[] ColorComponents
		{
			get => colorComponents;
			set => colorComponents = value;
		}

		public PdfCosName PatternID
		{
			get => patternID;
			set => patternID = value;
		}

		internal override void WriteTo(Stream output)
		{
			// Check the color operands parameter
			if (colorComponents != null)
			{
				PdfTokenWriter.WriteNumbers(output, colorComponents);
			}

			// Check the pattern id
			if (patternID != null)
			{
				PdfTokenWriter.WriteString(output, patternID.Value);
				// A space separates the pattern name from the operator. When both fields are null,
				// only the operator is written.
				output.WriteByte(32);
			}

			// Write this operator
			base.WriteTo(output);
		}
	}
}
