/*
 * Fill rules with explicit values, NonZeroWinding = 2 and EvenOdd = 1; the default, 0, is neither.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics
{
    public enum PdfFillMode
    {
        NonZeroWinding = 2,
        EvenOdd = 1
    }
}
