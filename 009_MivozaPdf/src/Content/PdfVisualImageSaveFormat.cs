/*
 * Image save targets, Native being 0 and the default.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Content
{
    public enum PdfVisualImageSaveFormat
    {
        Native,
        Raw,
        Tiff,
        Png
    }
}
