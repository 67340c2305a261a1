using System;
using System.Security.Cryptography;
using System.Text;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Core.Security
{
    /// <summary>
    /// The standard security handler with AES encryption: 128-bit keys (V 4, R 4, AESV2) and
    /// 256-bit keys (V 5, R 6, AESV3); files of revision 5 can be opened.
    /// </summary>
    public class PdfAesSecurityHandler : PdfStandardSecurityHandler
    {
        private static readonly byte[] salt = { 0x73, 0x41, 0x6C, 0x54 };
        private byte[] fileKey;
        private byte[] userKeyEnc;
        private byte[] ownerKeyEnc;
        private byte[] permsValue;

        /// <summary>
        /// Revision 6 password hash (ISO 32000-2) instead of the plain SHA-256 of revision 5.
        /// </summary>
        internal bool UseEnhancedPasswordValidation { get; set; }

        internal override void ComputePublicKeyInternal()
        {
            UseAes = true;
            if (KeySize == 256)
            {
                Revision = 6;
                UseEnhancedPasswordValidation = true;
                ComputeRevision6Keys();
                return;
            }
            Revision = 4;
            base.ComputePublicKeyInternal();
        }

        /// <summary>
        /// A random file key; U and O are the hash of each password with a random validation salt,
        /// followed by that salt and a random key salt; UE and OE hold the file key encrypted with
        /// the hash of the password and the key salt (the owner's hashes take U in as well); Perms
        /// holds P, 'T' or 'F' for EncryptMetadata and "adb", encrypted with the file key.
        /// </summary>
        private void ComputeRevision6Keys()
        {
            RandomNumberGenerator random = RandomNumberGenerator.Create();
            fileKey = new byte[32];
            random.GetBytes(fileKey);
            userKey = new byte[48];
            ownerKey = new byte[48];
            random.GetBytes(userKey);
            random.GetBytes(ownerKey);

            byte[] password = PasswordBytes(UserPassword);
            Array.Copy(HashPassword(password, userKey, 32, null), userKey, 32);
            userKeyEnc = EncryptKeyBlocks(HashPassword(password, userKey, 40, null), fileKey);
            password = PasswordBytes(OwnerPassword);
            Array.Copy(HashPassword(password, ownerKey, 32, userKey), ownerKey, 32);
            ownerKeyEnc = EncryptKeyBlocks(HashPassword(password, ownerKey, 40, userKey), fileKey);

            byte[] perms = new byte[16];
            random.GetBytes(perms);
            long p = (int)Permissions;
            for (int i = 0; i < 8; i++)
            {
                perms[i] = (byte)(p >> (8 * i));
            }
            perms[8] = (byte)(EncryptMetadata ? 'T' : 'F');
            perms[9] = (byte)'a';
            perms[10] = (byte)'d';
            perms[11] = (byte)'b';
            permsValue = EncryptKeyBlocks(fileKey, perms);
        }

        /// <summary>
        /// AES-256 with a zero IV and no padding over whole 16-byte blocks.
        /// </summary>
        private static byte[] EncryptKeyBlocks(byte[] key, byte[] data)
        {
            byte[] result = new byte[data.Length];
            AesCipher cipher = new AesCipher();
            cipher.Init(true, key, new byte[16]);
            for (int i = 0; i < data.Length; i += 16)
            {
                cipher.ProcessBlock(data, i, result, i);
            }
            return result;
        }

        /// <summary>
        /// The password prepared (SASLprep) and cut to 127 UTF-8 bytes.
        /// </summary>
        private static byte[] PasswordBytes(string password)
        {
            byte[] passwordBytes = Encoding.UTF8.GetBytes(SaslPrep.Prepare(password ?? ""));
            if (passwordBytes.Length > 127)
            {
                Array.Resize(ref passwordBytes, 127);
            }
            return passwordBytes;
        }

        /// <summary>
        /// SHA-256 of the password, the 8-byte salt at saltOffset of key and, for the owner, the 48
        /// bytes of U; revision 6 hashes that on with ComputeStrongHash.
        /// </summary>
        private byte[] HashPassword(byte[] passwordBytes, byte[] key, int saltOffset, byte[] u)
        {
            byte[] input = new byte[passwordBytes.Length + 8 + (u == null ? 0 : 48)];
            Array.Copy(passwordBytes, input, passwordBytes.Length);
            Array.Copy(key, saltOffset, input, passwordBytes.Length, 8);
            if (u != null)
            {
                Array.Copy(u, 0, input, passwordBytes.Length + 8, 48);
            }
            byte[] hash = new Sha256Digest().ComputeHash(input);
            return UseEnhancedPasswordValidation ? ComputeStrongHash(passwordBytes, hash, u) : hash;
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
            bool aes256 = KeySize == 256;
            dict[PdfNames.V] = new PdfCosNumber(aes256 ? 5 : 4);
            dict[PdfNames.R] = new PdfCosNumber(Revision);
            if (aes256)
            {
                dict["/UE"] = new PdfCosString(userKeyEnc);
                dict["/OE"] = new PdfCosString(ownerKeyEnc);
                dict["/Perms"] = new PdfCosString(permsValue);
            }
            PdfCosDictionary filter = new PdfCosDictionary();
            filter["/CFM"] = new PdfCosName(aes256 ? "/AESV3" : "/AESV2");
            filter[PdfNames.Length] = new PdfCosNumber(aes256 ? 32 : 16);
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
            byte[] u = null;
            if (!userMatch)
            {
                u = new byte[48];
                Array.Copy(uKey, u, 48);
            }
            byte[] intermediate = HashPassword(PasswordBytes(userMatch ? UserPassword : OwnerPassword), userMatch ? uKey : oKey, 40, u);

            byte[] encryptedKey = userMatch ? uKeyEnc : oKeyEnc;
            fileKey = new byte[32];
            AesCipher cipher = new AesCipher();
            cipher.Init(false, intermediate, new byte[16]);
            cipher.ProcessBlock(encryptedKey, 0, fileKey, 0);
            cipher.ProcessBlock(encryptedKey, 16, fileKey, 16);
        }
    }
}
