/*
 * Holds the end point of a straight path segment and writes it ahead of the line keyword. The
 * segment starts at whatever point the preceding path operator left as current.
 */
using System.IO;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics.Operators
{
    public class PdfLineToOperator : PdfContentStreamOperator
    {
        private double pointX;
        private double pointY;
        public PdfLineToOperator()
          : base(PdfContentStreamOperatorType.LineTo)
        {
        }
        public PdfLineToOperator(double x, double y)
          : base(PdfContentStreamOperatorType.LineTo)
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
            // X comes before Y, so 72 144 followed by the keyword draws a line to that point. The
            // parameterless constructor would give 0 0.
            PdfTokenWriter.WriteNumbers(stream, new double[2] { pointX, pointY });
            base.WriteTo(stream);
        }
    }
}
