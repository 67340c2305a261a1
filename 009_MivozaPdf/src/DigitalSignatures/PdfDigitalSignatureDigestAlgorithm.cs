/*
 * Digest algorithms, with Unknown as 0 and the default.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.DigitalSignatures
{
    public enum PdfDigitalSignatureDigestAlgorithm
    {
        Unknown,
        Sha1,
        Sha256,
        Sha384,
        Sha512
    }
}
