/*
 * Line joins Miter, Round and Bevel as 0, 1 and 2, matching the numbers the PDF j operator takes.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics
{
    public enum PdfLineJoin
    {
#pragma warning disable SA1648 // inheritdoc should be used with inheriting class
        Miter,
        Round,
        Bevel
#pragma warning restore SA1648 // inheritdoc should be used with inheriting class
    }
}
