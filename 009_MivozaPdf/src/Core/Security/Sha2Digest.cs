/*
 * Picks which SHA-2 algorithm backs the digest from a bit count.
 */
using System.Security.Cryptography;

namespace Mivoza.Pdf.Core.Security
{
    /// <summary>
    /// SHA-2 with 256, 384 or 512 bits, for the revision 6 password hash.
    /// </summary>
    internal class Sha2Digest : HashDigest
    {
        internal Sha2Digest(int bits)
            : base(Create(bits))
        {
        }

        private static HashAlgorithm Create(int bits)
        {
            if (bits == 384)
            {
                return SHA384.Create();
            }
            if (bits == 512)
            {
                return SHA512.Create();
            }
            // Any count other than 384 or 512, such as 256 or 0, gives SHA-256.
            return SHA256.Create();
        }
    }
}
