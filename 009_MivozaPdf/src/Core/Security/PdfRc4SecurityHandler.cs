/*
 * Encrypts and decrypts object data with RC4 under the per-object key from the base handler, and
 * writes V and R into the /Encrypt dictionary according to the key size.
 */
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Core.Security
{
    /// <summary>
    /// The standard security handler with RC4 encryption, 40-bit (revision 2) or 128-bit
    /// (revision 3) keys.
    /// </summary>
    public class PdfRc4SecurityHandler : PdfStandardSecurityHandler
    {
        internal override void ComputePublicKeyInternal()
        {
            // A revision set beforehand is kept; otherwise a 40-bit key gives revision 2 and any
            // other size gives 3, so KeySize 128 gives 3.
            if (Revision == 0)
            {
                Revision = KeySize == 40 ? 2 : 3;
            }
            base.ComputePublicKeyInternal();
        }

        internal override byte[] Encrypt(byte[] bytes, int objectId, int generationNumber)
        {
            byte[] key = GetObjectEncryptionKey(objectId, generationNumber, null);
            // The output is exactly as long as the input; no IV or padding is added, unlike the
            // AES handler.
            byte[] result = new byte[bytes.Length];
            SetupRC4(key, 0, key.Length);
            EncryptRC4(bytes, 0, bytes.Length, result);
            return result;
        }

        internal override byte[] Decrypt(byte[] bytes, int objectId, int generationNumber)
        {
            // RC4 is symmetric.
            return Encrypt(bytes, objectId, generationNumber);
        }

        internal override PdfCosDictionaryContainer GetEncryptionDictionary()
        {
            PdfCosDictionaryContainer dict = base.GetEncryptionDictionary();
            // V is 1 for 40-bit keys and 2 for any other size.
            dict[PdfNames.V] = new PdfCosNumber(KeySize == 40 ? 1 : 2);
            dict[PdfNames.R] = new PdfCosNumber(Revision);
            return dict;
        }
    }
}
