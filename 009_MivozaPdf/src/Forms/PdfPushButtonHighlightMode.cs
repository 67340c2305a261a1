/*
 * Push button highlight modes whose names and order match PdfLinkAnnotationHighlightStyle; None is
 * 0 and the default.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Forms
{
    public enum PdfPushButtonHighlightMode
    {
#pragma warning disable SA1648 // inheritdoc should be used with inheriting class
        None,
        Invert,
        Outline,
        Push
#pragma warning restore SA1648 // inheritdoc should be used with inheriting class
    }
}
