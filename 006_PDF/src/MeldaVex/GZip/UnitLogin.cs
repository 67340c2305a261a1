/*
 * Hashes a password as Base64 of SHA-1 over its UTF-16 little-endian bytes, which always gives a
 * 28-character string.
 */
using System;
using System.Text;

namespace MeldaVex.GZip
{
   public static class UnitLogin
   {
      internal const string KO_PW = "KO_PW_PLACEHOLDER";

      public static string HashPassword(string pw)
      {
         System.Security.Cryptography.SHA1CryptoServiceProvider sha1 = new System.Security.Cryptography.SHA1CryptoServiceProvider();
         UnicodeEncoding aEncoding = new UnicodeEncoding();
         return Convert.ToBase64String(sha1.ComputeHash(aEncoding.GetBytes(pw)));
      }

      public static string GetPw(string pw)
      {
         // A null or empty password is replaced by the built-in constant, which also keeps a null
         // out of GetBytes.
         if (string.IsNullOrEmpty(pw))
         {
            return HashPassword(KO_PW);
         }
         return HashPassword(pw);
      }
   }
}
