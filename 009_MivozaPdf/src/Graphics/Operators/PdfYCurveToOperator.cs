/*
 * Holds the operands of a Bézier curve segment given its first control point (X1, Y1) and end
 * point (X3, Y3). With this operand list, the end point also serves as the second control point,
 * as PDF defines for this curve form. WriteTo writes the four numbers in that order before the
 * base class output.
 */
using System.IO;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics.Operators
{
	public class PdfYCurveToOperator : PdfContentStreamOperator
	{
		private double pointX1;

		private double pointY1;

		private double pointX3;

		private double pointY3;

		public double X1
		{
			get
			{
				return pointX1;
			}
			set
			{
				pointX1 = value;
			}
		}

		public double Y1
		{
			get
			{
				return pointY1;
			}
			set
			{
				pointY1 = value;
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

		public PdfYCurveToOperator()
			: base(PdfContentStreamOperatorType.YCurveTo)
		{
		}

		public PdfYCurveToOperator(double x1, double y1, double x3, double y3)
			: base(PdfContentStreamOperatorType.YCurveTo)
		{
			pointX1 = x1;
			pointY1 = y1;
			pointX3 = x3;
			pointY3 = y3;
		}

		internal override void WriteTo(Stream stream)
		{
			PdfTokenWriter.WriteNumbers(stream, new double[4] { pointX1, pointY1, pointX3, pointY3 });
			base.WriteTo(stream);
		}
	}
}
