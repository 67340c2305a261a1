/*
 * Holds the operands of a Bézier curve segment given only its second control point (X2, Y2) and
 * end point (X3, Y3). With this operand list, the first control point is the current point, as PDF
 * defines for this curve form. WriteTo writes the four numbers in that order before the base class
 * output.
 */
using System.IO;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics.Operators
{
	public class PdfVCurveToOperator : PdfContentStreamOperator
	{
		private double pointX2;

		private double pointY2;

		private double pointX3;

		private double pointY3;

		public double X2
		{
			get
			{
				return pointX2;
			}
			set
			{
				pointX2 = value;
			}
		}

		public double Y2
		{
			get
			{
				return pointY2;
			}
			set
			{
				pointY2 = value;
			}
		}

		public double X3
		{
			get
			{
				return pointX3;
			}
			set
			{
				pointX3 = value;
			}
		}

		public double Y3
		{
			get
			{
				return pointY3;
			}
			set
			{
				pointY3 = value;
			}
		}

		public PdfVCurveToOperator()
			: base(PdfContentStreamOperatorType.VCurveTo)
		{
		}

		public PdfVCurveToOperator(double x2, double y2, double x3, double y3)
			: base(PdfContentStreamOperatorType.VCurveTo)
		{
			pointX2 = x2;
			pointY2 = y2;
			pointX3 = x3;
			pointY3 = y3;
		}

		internal override void WriteTo(Stream stream)
		{
			PdfTokenWriter.WriteNumbers(stream, new double[4] { pointX2, pointY2, pointX3, pointY3 });
			base.WriteTo(stream);
		}
	}
}
