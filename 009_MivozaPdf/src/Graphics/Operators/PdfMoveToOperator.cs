/*
 * Holds the point where a new subpath starts and writes its coordinates before the move keyword,
 * which makes that point current for the path operators that follow.
 */
using System.IO;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics.Operators
{
    public class PdfMoveToOperator : PdfContentStreamOperator
    {
        private double pointX;
        private double pointY;
        public PdfMoveToOperator()
          : base(PdfContentStreamOperatorType.MoveTo)
        {
        }
        public PdfMoveToOperator(double x, double y)
          : base(PdfContentStreamOperatorType.MoveTo)
        {
            pointX = x;
            pointY = y;
        }
        public double X
        {
            get
            {
                return pointX;
            }
            set
            {
                pointX = value;
            }
        }
        public double Y
        {
            get
            {
                return pointY;
            }
            set
            {
                pointY = value;
            }
        }
        internal override void WriteTo(Stream stream)
        {
            // The values pass through unchanged. Negative or very large coordinates are written as
            // given, and the parameterless constructor yields 0 0.
            PdfTokenWriter.WriteNumbers(stream, new double[2] { pointX, pointY });
            base.WriteTo(stream);
        }
    }
}
