/*
 * Holds the two offsets of the text-move operator that also sets the leading, and writes them
 * before its keyword. The class stores and writes only tx and ty. Under the content stream rules
 * the leading becomes the negated ty, so 0 -12 moves down 12 units and sets the leading to 12.
 */
using System.IO;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics.Operators
{
    public class PdfMoveTextPositionSetLeadingOperator : PdfContentStreamOperator
    {
        private double offsetX;
        private double offsetY;
        public PdfMoveTextPositionSetLeadingOperator()
          : base(PdfContentStreamOperatorType.MoveTextPositionSetLeading)
        {
        }
        public PdfMoveTextPositionSetLeadingOperator(double tx, double ty)
          : base(PdfContentStreamOperatorType.MoveTextPositionSetLeading)
        {
            offsetX = tx;
            offsetY = ty;
        }
        public double TX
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
        public double TY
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
            // The order is the same as for the plain text move: tx first, then ty.
            PdfTokenWriter.WriteNumbers(stream, new double[2] { offsetX, offsetY });
            base.WriteTo(stream);
        }
    }
}
