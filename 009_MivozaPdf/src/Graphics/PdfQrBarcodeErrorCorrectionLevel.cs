/*
 * QR error correction levels L, M, Q and H as 0 to 3, in the standard's order of rising recovery
 * capacity; L is the default.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics
{
    public enum PdfQrBarcodeErrorCorrectionLevel
    {
        L,
        M,
        Q,
        H
    }
}
