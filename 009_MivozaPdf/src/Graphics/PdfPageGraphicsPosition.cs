/*
 * Where new drawing goes relative to existing page content; UnderExistingPageContent is 0 and the
 * default.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics
{
    public enum PdfPageGraphicsPosition
    {
        UnderExistingPageContent,
        OverExistingPageContent
    }
}
