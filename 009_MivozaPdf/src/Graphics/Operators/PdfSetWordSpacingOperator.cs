/*
 * Holds a word-spacing value and writes it as the only operand, ahead of the base class output;
 * the parameterless constructor leaves it at zero.
 */
using System.IO;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics.Operators
{
	public class PdfSetWordSpacingOperator : PdfContentStreamOperator
	{
		private double spacing;

		public double WordSpacing
		{
			get
			{
				return spacing;
			}
			set
			{
				spacing = value;
			}
		}

		public PdfSetWordSpacingOperator()
			: base(PdfContentStreamOperatorType.SetWordSpacing)
		{
		}

		public PdfSetWordSpacingOperator(double wordSpacing)
			: base(PdfContentStreamOperatorType.SetWordSpacing)
		{
			spacing = wordSpacing;
		}

		internal override void WriteTo(Stream stream)
		{
			PdfTokenWriter.WriteNumbers(stream, new double[1] { spacing });
			base.WriteTo(stream);
		}
	}
}
