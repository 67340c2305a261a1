/*
 * Tests PDF encryption with the standard security handlers. SaveEncrypted draws the text "Geheim"
 * on one page, sets a user and an owner password, saves through the given handler and returns the
 * file as a string, so tests can search it or edit it and turn it back into bytes. The tests check
 * the encryption dictionary written for RC4 and AES, reopen an AES-256 file with each password,
 * and open files whose crypt filter entries were altered.
 */
using System.IO;
using System.Text;
using Mivoza.Pdf;
using Mivoza.Pdf.Content;
using Mivoza.Pdf.Core.Exceptions;
using Mivoza.Pdf.Core.Security;
using Mivoza.Pdf.Graphics;
using Xunit;

namespace SketchChim.Tests.Part009
{
    public class PdfEncryptionTests
    {
        private static string SaveEncrypted(PdfStandardSecurityHandler handler)
        {
            PdfFixedDocument document = new PdfFixedDocument();
            PdfPage page = new PdfPage();
            document.Pages.Add(page);
            page.Graphics.DrawString("Geheim", new PdfStandardFont(PdfStandardFontFace.Helvetica, 12), new PdfBrush(), 50, 50);
            handler.UserPassword = "user";
            handler.OwnerPassword = "owner";
            MemoryStream stream = new MemoryStream();
            document.Save(stream, handler);
            // ISO-8859-1 maps every byte to one char and back, so the string can be searched for
            // dictionary keys and turned back into the same bytes, as the AES-256 test does.
            return Encoding.GetEncoding("iso-8859-1").GetString(stream.ToArray());
        }

        [Fact]
        public void EncryptsWithRc4AndAesUnderUserAndOwnerPassword()
        {
            string rc4 = SaveEncrypted(new PdfRc4SecurityHandler());
            string aes = SaveEncrypted(new PdfAesSecurityHandler());

            Assert.Contains("/Encrypt", rc4);
            Assert.Contains("/Filter /Standard", rc4);
            Assert.Contains("/R 3", rc4);
            // The text would show as the literal "(Geheim)" in an unencrypted content stream, so
            // its absence shows the stream was encrypted.
            Assert.DoesNotContain("(Geheim)", rc4);
            Assert.Contains("/CFM /AESV2", aes);
            Assert.Contains("/R 4", aes);
            Assert.DoesNotContain("(Geheim)", aes);
        }

        [Fact]
        public void Aes256FileOpensWithItsUserAndOwnerPassword()
        {
            PdfAesSecurityHandler handler = new PdfAesSecurityHandler();
            // A key size of 256 makes the handler write AESV3 instead of AESV2, as the next
            // assertion checks.
            handler.KeySize = 256;
            byte[] file = Encoding.GetEncoding("iso-8859-1").GetBytes(SaveEncrypted(handler));

            Assert.Contains("/CFM /AESV3", Encoding.ASCII.GetString(file));
            // Both passwords must decrypt the content, so the extracted text is the drawn string
            // in both cases.
            Assert.Equal("Geheim", new PdfContentExtractor(new PdfFixedDocument(new MemoryStream(file), "user").Pages[0]).ExtractText());
            Assert.Equal("Geheim", new PdfContentExtractor(new PdfFixedDocument(new MemoryStream(file), "owner").Pages[0]).ExtractText());
            Assert.Throws<PdfInvalidPasswordException>(() => new PdfFixedDocument(new MemoryStream(file), "wrong"));
        }

        [Fact]
        public void AnAesFileWhoseStreamFilterIsNotInItsCryptFiltersIsAnEncryptionError()
        {
            string file = SaveEncrypted(new PdfAesSecurityHandler());
            Encoding latin1 = Encoding.GetEncoding("iso-8859-1");

            // Same-length edits: StmF names no crypt filter, or the CF dictionary is gone.
            Assert.Throws<PdfEncryptionException>(() => new PdfFixedDocument(new MemoryStream(latin1.GetBytes(file.Replace("/StmF /StdCF", "/StmF /Other"))), "user"));
            Assert.Throws<PdfEncryptionException>(() => new PdfFixedDocument(new MemoryStream(latin1.GetBytes(file.Replace("/CF <<", "/XX <<"))), "user"));
        }
    }
}
