/*
 * Encrypts and decrypts strings and byte arrays with Rijndael in CFB mode and PKCS7 padding. The
 * key and the IV are both derived from the constructor's password through SHA-1, so one password
 * always gives the same key and IV. String ciphertext travels as Base64. Every method returns null
 * instead of throwing when anything fails.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace MeldaVex.GZip
{
   public class CryptoService
   {
      private const string KO_KEY = "KO_KEY_PLACEHOLDER";
      private readonly byte[] iv;
      private readonly byte[] key;

      public CryptoService(string password)
      {
         iv = new byte[16];
         key = new byte[32];
         HashIvPassword(password);
         HashKey(password);
      }

      /// <summary>
      /// The IV is the first 16 of SHA-1's 20 bytes. ASCII turns non-ASCII characters into '?', so
      /// passwords that differ only there give the same key.
      /// </summary>
      private void HashIvPassword(string pw)
      {
         using (SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider())
         {
            byte[] p = Encoding.ASCII.GetBytes(pw);
            Array.Copy(sha1.ComputeHash(p), iv, 16);
         }
      }

      /// <summary>
      /// Builds the 32-byte key from two hashes: all 20 bytes of the hash of password plus
      /// constant, then 12 bytes, from index 1 on, of the hash of constant plus password, filling
      /// positions 20 to 31.
      /// </summary>
      private void HashKey(string pw)
      {
         using (SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider())
         {
            byte[] p = Encoding.ASCII.GetBytes(pw + KO_KEY);
            Array.Copy(sha1.ComputeHash(p), key, 20);
            p = Encoding.ASCII.GetBytes(KO_KEY + pw);
            Array.Copy(sha1.ComputeHash(p), 1, key, 20, 12);
         }
      }

      /// <summary>
      /// Disposing the writer flushes and closes the crypto stream, which writes the final padded
      /// block, so the array is taken only after those usings end. The text is written as UTF-8.
      /// </summary>
      public string Encrypt(string plainText)
      {
         try
         {
            using (SymmetricAlgorithm algorithm = new RijndaelManaged())
            {
               algorithm.Key = key;
               algorithm.IV = iv;
               algorithm.Mode = CipherMode.CFB;
               algorithm.Padding = PaddingMode.PKCS7;
               using (ICryptoTransform encryptor = algorithm.CreateEncryptor())
               {
                  using (MemoryStream memoryStream = new MemoryStream())
                  {
                     using (Stream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                     {
                        using (StreamWriter writer = new StreamWriter(cryptoStream))
                        {
                           writer.Write(plainText);
                        }
                     }
                     return Convert.ToBase64String(memoryStream.ToArray());
                  }
               }
            }
         }
         catch (Exception)
         {
            return null;
         }
      }

      /// <summary>
      /// A null input throws inside the try and so returns null.
      /// </summary>
      public byte[] Encrypt(byte[] plainText)
      {
         try
         {
            using (SymmetricAlgorithm algorithm = new RijndaelManaged())
            {
               algorithm.Key = key;
               algorithm.IV = iv;
               algorithm.Mode = CipherMode.CFB;
               algorithm.Padding = PaddingMode.PKCS7;
               using (ICryptoTransform encryptor = algorithm.CreateEncryptor())
               {
                  using (MemoryStream memoryStream = new MemoryStream())
                  {
                     using (Stream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                     {
                        cryptoStream.Write(plainText, 0, plainText.Length);
                        cryptoStream.Flush();
                     }
                     return memoryStream.ToArray();
                  }
               }
            }
         }
         catch (Exception)
         {
            return null;
         }
      }

      // decrypt
      public string Decrypt(string encrypted)
      {
         // Null or empty input returns null. Bad Base64 or a wrong key also ends in the catch and
         // returns null.
         if (string.IsNullOrEmpty(encrypted))
         {
            return null;
         }
         try
         {
            using (SymmetricAlgorithm algorithm = new RijndaelManaged())
            {
               algorithm.Key = key;
               algorithm.IV = iv;
               algorithm.Mode = CipherMode.CFB;
               algorithm.Padding = PaddingMode.PKCS7;
               byte[] bytes = Convert.FromBase64String(encrypted);
               using (ICryptoTransform decryptor = algorithm.CreateDecryptor())
               {
                  using (MemoryStream memoryStream = new MemoryStream(bytes))
                  {
                     using (Stream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
                     {
                        using (StreamReader reader = new StreamReader(cryptoStream))
                        {
                           return reader.ReadToEnd();
                        }
                     }
                  }
               }
            }
         }
         catch (Exception)
         {
            return null;
         }
      }

      /// <summary>
      /// The buffer can be sized to the ciphertext because the plaintext is never longer than it.
      /// The result is cut to the count of bytes that the single read returned.
      /// </summary>
      public byte[] Decrypt(byte[] encrypted)
      {
         try
         {
            using (SymmetricAlgorithm algorithm = new RijndaelManaged())
            {
               algorithm.Key = key;
               algorithm.IV = iv;
               algorithm.Mode = CipherMode.CFB;
               algorithm.Padding = PaddingMode.PKCS7;
               byte[] byteArr = new byte[encrypted.Length];
               using (ICryptoTransform decryptor = algorithm.CreateDecryptor())
               {
                  int len;
                  using (MemoryStream memoryStream = new MemoryStream(encrypted))
                  {
                     using (Stream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
                     {
                        len = cryptoStream.Read(byteArr, 0, byteArr.Length);
                     }
                  }
                  byte[] dec = new byte[len];
                  Array.Copy(byteArr, dec, len);
                  return dec;
               }
            }
         }
         catch (Exception)
         {
            return null;
         }
      }
   }
}
