/*
 * Stored image encodings; Raw is 0 here but 1 in PdfVisualImageSaveFormat, so a cast between the
 * two changes the meaning.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Content
{
    public enum PdfVisualImageFormat
    {
        Raw,
        Jpeg,
        Jpeg2000
    }
}
