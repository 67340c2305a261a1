/*
 * Certificate chain inclusion choices; None is last (3), so the default is EndCertOnly.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.DigitalSignatures
{
    public enum PdfX509CertificateIncludeOption
    {
        EndCertOnly,
        ExcludeRoot,
        WholeChain,
        None
    }
}
