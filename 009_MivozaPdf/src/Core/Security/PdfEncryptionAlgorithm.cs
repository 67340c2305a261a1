/*
 * Encryption algorithms; None is 0 and the default, while Unknown is the last value, 3.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Core.Security
{
    public enum PdfEncryptionAlgorithm
    {
#pragma warning disable SA1648 // inheritdoc should be used with inheriting class
        None,
        RC4,
        AES,
        Unknown
#pragma warning restore SA1648 // inheritdoc should be used with inheriting class
    }
}
