/*
 * Print rules for optional content groups, PrintWhenVisible being 0 and the default.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics.OptionalContent
{
    public enum PdfOptionalContentGroupPrintState
    {
        PrintWhenVisible,
        AlwaysPrint,
        NeverPrint
    }
}
