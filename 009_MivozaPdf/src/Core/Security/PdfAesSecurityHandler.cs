using System;
using System.Security.Cryptography;
using System.Text;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Core.Security
{
    /// <summary>
    /// The standard security handler with AES encryption: 128-bit keys (V 4, R 4, AESV2); files
    /// with 256-bit keys (V 5, R 5/6, AESV3) can be opened.
    /// </summary>
    public class PdfAesSecurityHandler : PdfStandardSecurityHandler
    {
        private static readonly byte[] salt = { 0x73, 0x41, 0x6C, 0x54 };
        private byte[] fileKey;

        /// <summary>
        /// Revision 6 password hash (ISO 32000-2) instead of the plain SHA-256 of revision 5.
        /// </summary>
        internal bool UseEnhancedPasswordValidation { get; set; }

        internal override void ComputePublicKeyInternal()
        {
            Revision = 4;
            UseAes = true;
            base.ComputePublicKeyInternal();
        }

        private byte[] GetKey(int objectId, int generationNumber)
        {
            return fileKey ?? GetObjectEncryptionKey(objectId, generationNumber, salt);
        }

        /// <summary>
        /// Encrypts with a random 16-byte IV written before the data, PKCS#7 padding.
        /// </summary>
        internal override byte[] Encrypt(byte[] bytes, int objectId, int generationNumber)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;
                aes.Key = GetKey(objectId, generationNumber);
                aes.GenerateIV();
                byte[] data = aes.CreateEncryptor().TransformFinalBlock(bytes, 0, bytes.Length);
                byte[] result = new byte[16 + data.Length];
                Array.Copy(aes.IV, result, 16);
                Array.Copy(data, 0, result, 16, data.Length);
                return result;
            }
        }

        internal override byte[] Decrypt(byte[] bytes, int objectId, int generationNumber)
        {
            if (bytes.Length < 32)
            {
                return new byte[0];
            }
            using (Aes aes = Aes.Create())
            {
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;
                aes.Key = GetKey(objectId, generationNumber);
                byte[] iv = new byte[16];
                Array.Copy(bytes, iv, 16);
                aes.IV = iv;
                return aes.CreateDecryptor().TransformFinalBlock(bytes, 16, bytes.Length - 16);
            }
        }

        internal override PdfCosDictionaryContainer GetEncryptionDictionary()
        {
            PdfCosDictionaryContainer dict = base.GetEncryptionDictionary();
            dict[PdfNames.V] = new PdfCosNumber(4);
            dict[PdfNames.R] = new PdfCosNumber(4);
            PdfCosDictionary filter = new PdfCosDictionary();
            filter["/CFM"] = new PdfCosName("/AESV2");
            filter[PdfNames.Length] = new PdfCosNumber(16);
            filter["/AuthEvent"] = new PdfCosName("/DocOpen");
            PdfCosDictionary cf = new PdfCosDictionary();
            cf["/StdCF"] = filter;
            dict[PdfNames.CF] = cf;
            dict["/StmF"] = new PdfCosName("/StdCF");
            dict["/StrF"] = new PdfCosName("/StdCF");
            return dict;
        }

        /// <summary>
        /// Takes the 256-bit file key out of UE (user password) or OE (owner password): the
        /// intermediate key is the password hash with the key salt, and decrypts it with AES-256
        /// and a zero IV.
        /// </summary>
        internal void ComputeFileEncryptionKey(bool userMatch, byte[] uKey, byte[] uKeyEnc, byte[] oKey, byte[] oKeyEnc, byte[] permsKey)
        {
            string password = ContextProvider.RegisterGroup((userMatch ? UserPassword : OwnerPassword) ?? "");
            byte[] passwordBytes = Encoding.UTF8.GetBytes(password);
            if (passwordBytes.Length > 127)
            {
                Array.Resize(ref passwordBytes, 127);
            }
            byte[] keySalt = new byte[8];
            Array.Copy(userMatch ? uKey : oKey, 40, keySalt, 0, 8);
            byte[] u = null;
            if (!userMatch)
            {
                u = new byte[48];
                Array.Copy(uKey, u, 48);
            }

            byte[] intermediate;
            if (UseEnhancedPasswordValidation)
            {
                byte[] input = new byte[passwordBytes.Length + 8 + (u == null ? 0 : 48)];
                Array.Copy(passwordBytes, input, passwordBytes.Length);
                Array.Copy(keySalt, 0, input, passwordBytes.Length, 8);
                if (u != null)
                {
                    Array.Copy(u, 0, input, passwordBytes.Length + 8, 48);
                }
                intermediate = ComputeStrongHash(passwordBytes, new Sha256Digest().ComputeHash(input), u);
            }
            else
            {
                byte[] input = new byte[passwordBytes.Length + 8 + (u == null ? 0 : 48)];
                Array.Copy(passwordBytes, input, passwordBytes.Length);
                Array.Copy(keySalt, 0, input, passwordBytes.Length, 8);
                if (u != null)
                {
                    Array.Copy(u, 0, input, passwordBytes.Length + 8, 48);
                }
                intermediate = new Sha256Digest().ComputeHash(input);
            }

            byte[] encryptedKey = userMatch ? uKeyEnc : oKeyEnc;
            fileKey = new byte[32];
            AesCipher cipher = new AesCipher();
            cipher.Init(false, intermediate, new byte[16]);
            cipher.ProcessBlock(encryptedKey, 0, fileKey, 0);
            cipher.ProcessBlock(encryptedKey, 16, fileKey, 16);
        }
    }
}
