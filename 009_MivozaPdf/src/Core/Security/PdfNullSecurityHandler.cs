using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Core.Security
{
    /// <summary>
    /// The handler of an unencrypted file: data is written as it is and there is no /Encrypt
    /// dictionary.
    /// </summary>
    public class PdfNullSecurityHandler : PdfSecurityHandler
    {
        internal override void ComputePublicKeyInternal()
        {
        }

        internal override byte[] Encrypt(byte[] bytes, int objectId, int generationNumber)
        {
            return bytes;
        }

        internal override byte[] Decrypt(byte[] bytes, int objectId, int generationNumber)
        {
            return bytes;
        }

        internal override PdfCosDictionaryContainer GetEncryptionDictionary()
        {
            return null;
        }
    }
}
