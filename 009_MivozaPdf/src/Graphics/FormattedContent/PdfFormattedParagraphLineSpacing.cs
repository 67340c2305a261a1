/*
 * Paragraph line spacing rules, Single being 0 and the default.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics.FormattedContent
{
    public enum PdfFormattedParagraphLineSpacing
    {
        Single,
        Exact,
        Multiple
    }
}
