/*
 * Visibility rules for optional content groups, VisibleWhenOn being 0 and the default.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics.OptionalContent
{
    public enum PdfOptionalContentGroupVisibilityState
    {
        VisibleWhenOn,
        AlwaysVisible,
        NeverVisible
    }
}
