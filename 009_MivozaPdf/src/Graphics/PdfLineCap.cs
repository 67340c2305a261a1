/*
 * Line caps Flat, Round and Square as 0, 1 and 2, the numbering PDF uses for the J operator's cap
 * style.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics
{
    public enum PdfLineCap
    {
#pragma warning disable SA1648 // inheritdoc should be used with inheriting class
        Flat,
        Round,
        Square
#pragma warning restore SA1648 // inheritdoc should be used with inheriting class
    }
}
