/*
 * Encrypts and decrypts strings with Rijndael, deriving the key and IV from a SecureString
 * password and a salt through PasswordDeriveBytes. Output is the Base64 form of the encrypted
 * UTF-16 bytes. Overloads without a salt use the password's length as the salt. Decryption turns
 * failures into an empty string, and null input gives null in both directions.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Text;

using System.Globalization;


namespace CloudLibrary
{
    public class Encryptor : IEncryptor
    {
        private readonly SecureString _password;

        public Encryptor(SecureString password)
        {
            _password = password;
        }

        public string Encrypt(string text)
        {
            return Encrypt(text, GetDefaultSalt());
        }

        public string Encrypt(string text, string salt)
        {
            if (text == null) return null;

            byte[] encrypted;
            byte[] bText = Encoding.Unicode.GetBytes(text);
            ICryptoTransform ct;
            using (var rm = new RijndaelManaged())
            {
                // Key and IV come from successive GetBytes calls on one derivation, so Decrypt
                // must request them in the same 32-then-16 order to reproduce the same pair.
                PasswordDeriveBytes secretKey = GetSecretKey(salt);
                ct = rm.CreateEncryptor(secretKey.GetBytes(32), secretKey.GetBytes(16));
            }

            using (MemoryStream msEncrypt = new MemoryStream())
            using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, ct, CryptoStreamMode.Write))
            {
                csEncrypt.Write(bText, 0, bText.Length);
                // Writes the final padded block; without it the last partial block would be
                // missing from the output.
                csEncrypt.FlushFinalBlock();
                encrypted = msEncrypt.ToArray();
                msEncrypt.Close();
                csEncrypt.Close();
            }
            return Convert.ToBase64String(encrypted);
        }

        public string Decrypt(string encryptedText)
        {
            return Decrypt(encryptedText, GetDefaultSalt());
        }

        public string Decrypt(string encryptedText, string salt)
        {
            try
            {

                if (encryptedText == null) return null;

                byte[] encryptedBytes;
                ICryptoTransform ct;
                using (var rm = new RijndaelManaged())
                {
                    PasswordDeriveBytes secretKey = GetSecretKey(salt);
                    encryptedBytes = Convert.FromBase64String(encryptedText);
                    ct = rm.CreateDecryptor(secretKey.GetBytes(32), secretKey.GetBytes(16));
                }

                int count = 0;
                using (MemoryStream msDecrypt = new MemoryStream(encryptedBytes))
                using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, ct, CryptoStreamMode.Read))
                {
                    // Padding only lengthens data, so the plaintext is never longer than the
                    // ciphertext and this buffer is big enough.
                    byte[] buffer = new byte[encryptedBytes.Length];
                    try
                    {
                        count = csDecrypt.Read(buffer, 0, buffer.Length);
                    }
                    catch
                    {
                        // A wrong password or corrupt data fails here, and the outer catch then
                        // turns this exception into an empty result.
                        throw new CryptographicException("Unable to decrypt string");

                    }
                    csDecrypt.Close();
                    msDecrypt.Close();

                    return Encoding.Unicode.GetString(buffer, 0, count);
                }
            }
            catch (FormatException)
            {
                // FromBase64String raises this when the input is not valid Base64.
                return "";
            }
            catch (Exception)
            {
                return "";
            }
        }

        private PasswordDeriveBytes GetSecretKey(string salt)
        {
            // Non-ASCII salt characters become '?'. With the default salt, a 12-character password
            // gives the salt "12", which becomes the bytes 0x31 0x32.
            byte[] bSalt = Encoding.ASCII.GetBytes(salt);

            var passwordPointer = IntPtr.Zero;
            try
            {
                passwordPointer = Marshal.SecureStringToGlobalAllocUnicode(_password);
                return new PasswordDeriveBytes(Marshal.PtrToStringUni(passwordPointer), bSalt);
            }
            finally
            {
                // Runs whether or not derivation succeeds, wiping the unmanaged copy of the
                // password.
                Marshal.ZeroFreeGlobalAllocUnicode(passwordPointer);
            }
        }

        private string GetDefaultSalt()
        {
            return _password.Length.ToString(CultureInfo.InvariantCulture);
        }
    }
}
