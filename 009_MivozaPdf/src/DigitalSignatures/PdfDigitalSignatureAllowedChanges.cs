/*
 * Permitted changes start at 1, so default(PdfDigitalSignatureAllowedChanges), which is 0, names
 * none of them.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.DigitalSignatures
{
    public enum PdfDigitalSignatureAllowedChanges
    {
        NoChangesAllowed = 1,
        AllowFormFilling = 2,
        AllowFormFillingAndAnnotations = 3
    }
}
