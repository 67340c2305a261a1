/*
 * Holds the six operands of a cubic Bezier path segment and writes them ahead of the curve
 * keyword. The first two pairs are the control points and the third is the end point. No start
 * point is stored, because the segment continues from the current point that the preceding path
 * operators left.
 */
using System.IO;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics.Operators
{
    public class PdfCCurveToOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// The control point pairs are (x1, y1) and (x2, y2); endX and endY are the point where the
        /// curve ends.
        /// </summary>
        private double controlX1;
        private double controlY1;
        private double controlX2;
        private double controlY2;
        private double endX;
        private double endY;
        /// <summary>
        /// Leaves all six coordinates at 0, which writes a degenerate curve at the origin until the
        /// properties are set.
        /// </summary>
        public PdfCCurveToOperator()
          : base(PdfContentStreamOperatorType.CCurveTo)
        {
        }
        public PdfCCurveToOperator(double x1, double y1, double x2, double y2, double x3, double y3)
          : base(PdfContentStreamOperatorType.CCurveTo)
        {
            controlX1 = x1;
            controlY1 = y1;
            controlX2 = x2;
            controlY2 = y2;
            endX = x3;
            endY = y3;
        }
        public double X1
        {
            get
            {
                return controlX1;
            }
            set
            {
                controlX1 = value;
            }
        }
        public double Y1
        {
            get
            {
                return controlY1;
            }
            set
            {
                controlY1 = value;
            }
        }
        public double X2
        {
            get
            {
                return controlX2;
            }
            set
            {
                controlX2 = value;
            }
        }
        public double Y2
        {
            get
            {
                return controlY2;
            }
            set
            {
                controlY2 = value;
            }
        }
        public double X3
        {
            get
            {
                return endX;
            }
            set
            {
                endX = value;
            }
        }
        public double Y3
        {
            get
            {
                return endY;
            }
            set
            {
                endY = value;
            }
        }
        internal override void WriteTo(Stream stream)
        {
            // The order matters: the content stream syntax is postfix, so the numbers must appear
            // as x1 y1 x2 y2 x3 y3 before the keyword.
            PdfTokenWriter.WriteNumbers(stream, new double[6] { controlX1, controlY1, controlX2, controlY2, endX, endY });
            base.WriteTo(stream);
        }
    }
}
