/*
 * Vertical alignments Top, Middle and Bottom as 0 to 2; Top is the default and SA1648 is
 * suppressed over the list.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics
{
    public enum PdfStringVerticalAlign
    {
#pragma warning disable SA1648 // inheritdoc should be used with inheriting class
        Top,
        Middle,
        Bottom
#pragma warning restore SA1648 // inheritdoc should be used with inheriting class
    }
}
