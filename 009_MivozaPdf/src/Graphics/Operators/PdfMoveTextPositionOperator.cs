/*
 * Holds the offsets that move the start of the text line, and writes them before the keyword. The
 * values are offsets, not absolute positions: in the content stream they are added to the start of
 * the current line.
 */
using System.IO;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics.Operators
{
    public class PdfMoveTextPositionOperator : PdfContentStreamOperator
    {
        private double offsetX;
        private double offsetY;
        public PdfMoveTextPositionOperator()
          : base(PdfContentStreamOperatorType.MoveTextPosition)
        {
        }
        public PdfMoveTextPositionOperator(double tx, double ty)
          : base(PdfContentStreamOperatorType.MoveTextPosition)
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
            // For example, 0 -14 moves down one 14-unit line with no horizontal shift.
            PdfTokenWriter.WriteNumbers(stream, new double[2] { offsetX, offsetY });
            base.WriteTo(stream);
        }
    }
}
