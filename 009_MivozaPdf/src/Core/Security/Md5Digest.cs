using System.Security.Cryptography;

namespace Mivoza.Pdf.Core.Security
{
    /// <summary>
    /// MD5, for the keys of the RC4 and AES-128 handlers.
    /// </summary>
    internal class Md5Digest : HashDigest
    {
        internal Md5Digest()
            : base(MD5.Create())
        {
        }
    }
}
