using System.Security.Cryptography;

namespace Mivoza.Pdf.Core.Security
{
    /// <summary>
    /// SHA-256, for the keys of the AES-256 handler.
    /// </summary>
    internal class Sha256Digest : HashDigest
    {
        internal Sha256Digest()
            : base(SHA256.Create())
        {
        }
    }
}
