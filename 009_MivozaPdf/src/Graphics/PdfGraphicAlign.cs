/*
 * Three alignments, Near = 0 (the default), Center = 1 and Far = 2.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics
{
    public enum PdfGraphicAlign
    {
#pragma warning disable SA1648 // inheritdoc should be used with inheriting class
        Near,
        Center,
        Far
#pragma warning restore SA1648 // inheritdoc should be used with inheriting class
    }
}
