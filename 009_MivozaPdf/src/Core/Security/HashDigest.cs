using System.Security.Cryptography;

namespace Mivoza.Pdf.Core.Security
{
    /// <summary>
    /// A message digest used by the standard security handler, computed by the framework's hash
    /// algorithm.
    /// </summary>
    internal abstract class HashDigest
    {
        private HashAlgorithm algorithm;

        protected HashDigest(HashAlgorithm algorithm)
        {
            this.algorithm = algorithm;
        }

        internal byte[] ComputeHash(byte[] data)
        {
            return algorithm.ComputeHash(data);
        }

        internal byte[] ComputeHash(byte[] data, int offset, int count)
        {
            return algorithm.ComputeHash(data, offset, count);
        }

        internal void Reset()
        {
            algorithm.Initialize();
        }
    }
}
