/*
 * Round-trips a text through CryptoService with one passphrase and shows that a different
 * passphrase does not recover it.
 */
using MeldaVex.GZip;
using Xunit;

namespace SketchChim.Tests.Part006
{
   public class CryptoServiceTests
   {
      [Fact]
      public void EncryptThenDecryptGivesTheTextBack()
      {
         var service = new CryptoService("geheim");
         string cipher = service.Encrypt("Rauchfang 3, Stiege 2");
         Assert.NotEqual("Rauchfang 3, Stiege 2", cipher);
         Assert.Equal("Rauchfang 3, Stiege 2", service.Decrypt(cipher));
         Assert.NotEqual("Rauchfang 3, Stiege 2", new CryptoService("anders").Decrypt(cipher));
      }
   }
}
