/*
 * Form data exchange formats, FDF being 0 and the default.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Forms
{
    public enum PdfFormDataFormat
    {
        FDF,
        XFDF,
        XML
    }
}
