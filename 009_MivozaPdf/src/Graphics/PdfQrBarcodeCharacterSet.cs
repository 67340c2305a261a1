/*
 * QR character sets, Cp437 being 0 and the default.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics
{
    public enum PdfQrBarcodeCharacterSet
    {
        Cp437,
        ShiftJIS,
        ISO88591,
        UTF8
    }
}
