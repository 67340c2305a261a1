/*
 * Four text markup kinds, 0 to 3, with Highlight as the default.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Annotations
{
    public enum PdfTextMarkupAnnotationType
    {
        Highlight,
        Underline,
        Squiggly,
        StrikeOut
    }
}
