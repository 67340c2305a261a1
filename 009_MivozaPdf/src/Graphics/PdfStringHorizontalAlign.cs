/*
 * Horizontal text alignments, Left being 0 and the default.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics
{
    public enum PdfStringHorizontalAlign
    {
        Left,
        Center,
        Right,
        Justified
    }
}
