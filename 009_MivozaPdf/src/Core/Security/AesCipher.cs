using System.Security.Cryptography;

namespace Mivoza.Pdf.Core.Security
{
    /// <summary>
    /// AES in CBC mode without padding, one 16-byte block at a time; the chaining carries from one
    /// block to the next.
    /// </summary>
    internal class AesCipher
    {
        private ICryptoTransform transform;

        internal void Init(bool forEncryption, byte[] key, byte[] iv)
        {
            Aes aes = Aes.Create();
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.None;
            aes.Key = key;
            aes.IV = iv;
            transform = forEncryption ? aes.CreateEncryptor() : aes.CreateDecryptor();
        }

        internal void ProcessBlock(byte[] input, int inputOffset, byte[] output, int outputOffset)
        {
            transform.TransformBlock(input, inputOffset, 16, output, outputOffset);
        }
    }
}
