/*
 * Widget visibility values are explicit and not consecutive; only VisibleNonPrintable is 0, so it
 * is the default value.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Forms
{
    public enum PdfFieldWidgetVisibility
    {
        Visible = 4,
        Hidden = 6,
        VisibleNonPrintable = 0,
        HiddenPrintable = 36
    }
}
