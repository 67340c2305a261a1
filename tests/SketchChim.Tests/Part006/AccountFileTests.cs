/*
 * Checks that an account saved to XML keeps the plain password out of the file text yet reads back
 * whole, and that a signature wrapped with a date unwraps only with that exact date.
 */
using System;
using System.IO;
using LorleVel;
using MeldaVex.GZip;
using Xunit;

namespace SketchChim.Tests.Part006
{
   public class AccountFileTests
   {
      [Fact]
      public void AccountFileKeepsTheLoginEncryptedAndSignatureNeedsItsDate()
      {
         Directory.CreateDirectory(Part006Host.TempDir);
         var file = Path.Combine(Part006Host.TempDir, "MEISTER.xml");
         new AccountBase(file, UnitLogin.GetPw("")).SaveToXml(new AccountParams { Username = "meister", Password = "kehr2024", Role = "ROLLE_SYNC" }, file);

         // The plain password must not appear anywhere in the saved text. A fresh AccountBase
         // reading the same file must still give back all three values.
         Assert.DoesNotContain("kehr2024", File.ReadAllText(file));
         var account = new AccountBase(file, UnitLogin.GetPw("")).Account;
         Assert.Equal(("meister", "kehr2024", "ROLLE_SYNC"), (account.Username, account.Password, account.Role));

         var signature = new byte[] { 1, 2, 3, 4, 5 };
         var datum = new DateTime(2024, 3, 1, 10, 30, 0);
         var signed = ClassSignature.GetSignedSignature(signature, datum);
         Assert.Equal(signature, signed.GetBitmapFromData(datum).ToArray());
         // One second later already gives different bytes, so the exact date is part of what
         // restores the signature.
         Assert.NotEqual(signature, signed.GetBitmapFromData(datum.AddSeconds(1)).ToArray());
      }
   }
}
