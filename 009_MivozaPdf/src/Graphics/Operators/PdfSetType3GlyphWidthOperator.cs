/*
 * Holds a Type 3 glyph's width as an x and y pair; WriteTo emits wx then wy before the base class
 * output. The properties set the fields without checks, and the parameterless constructor leaves
 * both at zero.
 */
using System.IO;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics.Operators
{
	public class PdfSetType3GlyphWidthOperator : PdfContentStreamOperator
	{
		private double widthX;
		private double widthY;

		public double WX
		{
			get
			{
				return widthX;
			}
			set
			{
				widthX = value;
			}
		}

		public double WY
		{
			get
			{
				return widthY;
			}
			set
			{
				widthY = value;
			}
		}

		public PdfSetType3GlyphWidthOperator()
			: base(PdfContentStreamOperatorType.SetType3GlyphWidth)
		{
		}

		public PdfSetType3GlyphWidthOperator(double wx, double wy)
			: base(PdfContentStreamOperatorType.SetType3GlyphWidth)
		{
			widthX = wx;
			widthY = wy;
		}

		internal override void WriteTo(Stream stream)
		{
			PdfTokenWriter.WriteNumbers(stream, new double[2] { widthX, widthY });
			base.WriteTo(stream);
		}
	}
}
