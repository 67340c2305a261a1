/*
 * Line-end symbols; None is last (3), so the default value is Circle, not None.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Annotations
{
    public enum PdfLineEndSymbol
    {
        Circle,
        OpenArrow,
        ClosedArrow,
        None
    }
}
