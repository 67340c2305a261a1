/*
 * Holds a rectangle as a corner plus a width and a height, and writes the four numbers before the
 * rectangle keyword. That keyword adds a closed rectangular subpath to the current path.
 */
using System.IO;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics.Operators
{
    public class PdfRectangleOperator : PdfContentStreamOperator
    {
        /// <summary>
        /// rectX and rectY give one corner, and the opposite corner is found by adding the width
        /// and height. For example, 10 20 100 50 spans x from 10 to 110 and y from 20 to 70.
        /// </summary>
        private double rectX;
        private double rectY;
        private double rectWidth;
        private double rectHeight;
        public PdfRectangleOperator()
          : base(PdfContentStreamOperatorType.Rectangle)
        {
        }
        public PdfRectangleOperator(double x, double y, double width, double height)
          : base(PdfContentStreamOperatorType.Rectangle)
        {
            rectX = x;
            rectY = y;
            rectWidth = width;
            rectHeight = height;
        }
        public double X
        {
            get
            {
                return rectX;
            }
            set
            {
                rectX = value;
            }
        }
        public double Y
        {
            get
            {
                return rectY;
            }
            set
            {
                rectY = value;
            }
        }
        public double Width
        {
            get
            {
                return rectWidth;
            }
            set
            {
                rectWidth = value;
            }
        }
        public double Height
        {
            get
            {
                return rectHeight;
            }
            set
            {
                rectHeight = value;
            }
        }
        internal override void WriteTo(Stream stream)
        {
            // There is no sign check: a negative width or height is written as given and extends
            // the rectangle toward the lower coordinate.
            PdfTokenWriter.WriteNumbers(stream, new double[4] { rectX, rectY, rectWidth, rectHeight });
            base.WriteTo(stream);
        }
    }
}
