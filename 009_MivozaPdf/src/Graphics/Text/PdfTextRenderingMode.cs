/*
 * Text rendering modes; Default is -1, so FillText through ClipText take 0 to 7, the PDF Tr
 * operand values, and a cast to int gives that operand directly for every member but Default.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics.Text
{
    public enum PdfTextRenderingMode
    {
#pragma warning disable SA1648 // inheritdoc should be used with inheriting class
        Default = -1,
        FillText,
        StrokeText,
        FillStrokeText,
        NoFillNoStrokeText,
        FillAndClipText,
        StrokeAndClipText,
        FillStrokeAndClipText,
        ClipText
#pragma warning restore SA1648 // inheritdoc should be used with inheriting class
    }
}
