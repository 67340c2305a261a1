/*
 * Callback shape for CRL requests; it returns nothing, so a handler can answer only through
 * eventData or other shared state.
 */
using Mivoza.Pdf.DigitalSignatures;

namespace Mivoza.Pdf.DigitalSignatures
{
    public delegate void CrlInformationNeeded(PdfCrlEventData eventData);
}
