/*
 * Packs signature bytes by gzip-compressing and then encrypting them with a key taken from the
 * timestamp, formatted to the second, and unpacks them in reverse. The same timestamp, to the
 * second, must be given to read the data back.
 */
using System;
using System.IO;

namespace MeldaVex.GZip
{
   public static class ClassSignature
   {
      public static byte[] GetSignedSignature(byte[] signature, DateTime datum)
      {
         return GetSignedSignature(new MemoryStream(signature), datum);
      }

      public static byte[] GetSignedSignature(MemoryStream stream, DateTime datum)
      {
         // Rewinds because Compress reads from the current position. An empty stream yields null
         // rather than an encrypted empty archive.
         stream.Position = 0;
         if (stream.Length == 0)
         {
            return null;
         }
         using (MemoryStream ms2 = new MemoryStream())
         {
            MeldaVex.GZip.GZIP.Compress(stream, ms2);
            CryptoService crypto = new CryptoService(string.Format("{0:dd.MM.yyyy HH:mm:ss}", datum));
            return crypto.Encrypt(ms2.ToArray());
         }
      }

      /// <summary>
      /// A null input gives an empty stream. Any failure in decrypting or decompressing is
      /// swallowed, so the caller gets an empty or partly filled stream, never an exception.
      /// </summary>
      public static MemoryStream GetBitmapFromData(this byte[] unterschrift, DateTime datum)
      {
         MemoryStream signature = new MemoryStream();
         try
         {
            CryptoService crypto = new CryptoService(string.Format("{0:dd.MM.yyyy HH:mm:ss}", datum));
            if (unterschrift == null)
            {
               return signature;
            }
            byte[] decrypt = crypto.Decrypt(unterschrift);
            using (MemoryStream zips = new MemoryStream())
            {
               zips.Write(decrypt, 0, decrypt.Length);
               zips.Position = 0;
               MeldaVex.GZip.GZIP.Decompress(zips, signature);
               signature.Position = 0;
            }
         }
         catch (Exception)
         {
         }
         return signature;
      }
   }
}
