/*
 * Gives names to the dotted object identifier strings that signing code uses. They cover the CMS
 * content types (data, signed, enveloped), the digests SHA-1 to SHA-512 and RIPEMD-160, and
 * AES-128 in CBC mode. They also cover the signed attributes (content type, message digest,
 * signing certificate, time-stamp token, signature policy), the authority information access and
 * CRL distribution point extensions, and a revocation information archival attribute.
 */
namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// The class holds only const strings, which the compiler copies into each place that names
    /// them, so no instance is ever needed.
    /// </summary>
    internal class Oids
    {
        // 1.2.840.113549.1.7.1
        internal const string Data = "1.2.840.113549.1.7.1";

        // 1.2.840.113549.1.7.2
        internal const string SignedData = "1.2.840.113549.1.7.2";

        // 1.2.840.113549.1.7.3
        internal const string EnvelopedData = "1.2.840.113549.1.7.3";

        // 1.3.14.3.2.26
        internal const string Sha1 = "1.3.14.3.2.26";

        // 2.16.840.1.101.3.4.2.1
        internal const string Sha256 = "2.16.840.1.101.3.4.2.1";

        // 2.16.840.1.101.3.4.2.2
        internal const string Sha384 = "2.16.840.1.101.3.4.2.2";

        // 2.16.840.1.101.3.4.2.3
        internal const string Sha512 = "2.16.840.1.101.3.4.2.3";

        // 1.3.36.3.2.1
        internal const string Ripemd160 = "1.3.36.3.2.1";

        // 2.16.840.1.101.3.4.1.2
        internal const string Aes128Cbc = "2.16.840.1.101.3.4.1.2";

        // 1.2.840.113549.1.9.3
        internal const string ContentType = "1.2.840.113549.1.9.3";

        // 1.2.840.113549.1.9.4
        internal const string MessageDigest = "1.2.840.113549.1.9.4";

        // 1.2.840.113549.1.9.16.2.47
        internal const string SigningCertificateV2 = "1.2.840.113549.1.9.16.2.47";

        // 1.2.840.113549.1.9.16.2.14
        internal const string TimeStampToken = "1.2.840.113549.1.9.16.2.14";

        // 1.2.840.113549.1.9.16.2.15
        internal const string SignaturePolicyIdentifier = "1.2.840.113549.1.9.16.2.15";

        // 1.3.6.1.5.5.7.1.1
        internal const string AuthorityInfoAccess = "1.3.6.1.5.5.7.1.1";

        // 2.5.29.31
        internal const string CrlDistributionPoints = "2.5.29.31";

        // 1.2.840.113583.1.1.8
        internal const string AdobeRevocationInfoArchival = "1.2.840.113583.1.1.8";
    }
}
