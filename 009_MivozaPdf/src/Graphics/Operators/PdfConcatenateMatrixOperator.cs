/*
 * Holds the six numbers of a matrix that is multiplied into the current transformation, and writes
 * them before the matrix keyword. M11, M12, M21 and M22 form the linear part (scale, rotation and
 * skew), and DX and DY form the translation. Nothing is checked, so a singular matrix such as all
 * zeros is stored and written exactly as given.
 */
using System.IO;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics.Operators
{
    public class PdfConcatenateMatrixOperator : PdfContentStreamOperator
    {
        private double matrixM11;
        private double matrixM12;
        private double matrixM21;
        private double matrixM22;
        private double offsetX;
        private double offsetY;
        /// <summary>
        /// The parameterless constructor leaves every entry at 0, not at the identity matrix;
        /// callers that want the identity must set M11 and M22 to 1.
        /// </summary>
        public PdfConcatenateMatrixOperator()
          : base(PdfContentStreamOperatorType.ConcatenateMatrix)
        {
        }
        public PdfConcatenateMatrixOperator(double m11, double m12, double m21, double m22, double dx, double dy)
          : base(PdfContentStreamOperatorType.ConcatenateMatrix)
        {
            matrixM11 = m11;
            matrixM12 = m12;
            matrixM21 = m21;
            matrixM22 = m22;
            offsetX = dx;
            offsetY = dy;
        }
        public double M11
        {
            get
            {
                return matrixM11;
            }
            set
            {
                matrixM11 = value;
            }
        }
        public double M12
        {
            get
            {
                return matrixM12;
            }
            set
            {
                matrixM12 = value;
            }
        }
        public double M21
        {
            get
            {
                return matrixM21;
            }
            set
            {
                matrixM21 = value;
            }
        }
        public double M22
        {
            get
            {
                return matrixM22;
            }
            set
            {
                matrixM22 = value;
            }
        }
        public double DX
        {
            get
            {
                return offsetX;
            }
            set
            {
                offsetX = value;
            }
        }
        public double DY
        {
            get
            {
                return offsetY;
            }
            set
            {
                offsetY = value;
            }
        }
        internal override void WriteTo(Stream stream)
        {
            // Written in the a b c d e f order of a PDF matrix. For example, 1 0 0 1 50 100 shifts
            // all later drawing 50 units across and 100 units up.
            PdfTokenWriter.WriteNumbers(stream, new double[6] { matrixM11, matrixM12, matrixM21, matrixM22, offsetX, offsetY });
            base.WriteTo(stream);
        }
    }
}
