/*
 * Callback shape for OCSP requests; like the CRL one it returns void and receives a single
 * PdfOcspEventData.
 */
using Mivoza.Pdf.DigitalSignatures;

namespace Mivoza.Pdf.DigitalSignatures
{
    public delegate void OcspInformationNeeded(PdfOcspEventData eventData);
}
