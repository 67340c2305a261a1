/*
 * Four link highlight styles, None being 0 and the default; names and order match
 * PdfPushButtonHighlightMode, so a cast between them keeps the name.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Annotations
{
    public enum PdfLinkAnnotationHighlightStyle
    {
#pragma warning disable SA1648 // inheritdoc should be used with inheriting class
        None,
        Invert,
        Outline,
        Push
#pragma warning restore SA1648 // inheritdoc should be used with inheriting class
    }
}
