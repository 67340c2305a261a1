/*
 * Attaches a CMS signature to a signature field, saves the document and checks the raw output. The
 * checks cover the detached PKCS#7 subfilter, a byte range starting at 0, and the DER SEQUENCE and
 * signedData OID in the contents. Finally the test rebuilds the bytes the byte range covers,
 * hashes them with SHA-256 and finds that hash as the messageDigest attribute inside the hex
 * signature contents.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Mivoza.Pdf;
using Mivoza.Pdf.DigitalSignatures;
using Mivoza.Pdf.Forms;
using Xunit;

namespace SketchChim.Tests.Part009
{
    public class PdfSignatureTests
    {
        /// <summary>
        /// A self-signed test certificate with its key (password "test").
        /// </summary>
        private const string TestCertificate = "MIIJWQIBAzCCCR8GCSqGSIb3DQEHAaCCCRAEggkMMIIJCDCCA78GCSqGSIb3DQEHBqCCA7AwggOsAgEAMIIDpQYJKoZIhvcNAQcBMBwGCiqGSIb3DQEMAQMwDgQIFCmFqJF3XAACAggAgIIDeLNZeMCeHKs/EqHnc8JWpOQocQB/mXUvRdxhVzOHxdb2//DCueXKJ0DNhSzXot33Qfa7Av5NG9G4zXNcl7ilmXHdxL2V3JCvZW7F2ZKMNLsGs/kw62+zd0DOkA5NcizSOJdHO2jA0Aj9frA578zNwGpdQsxPsYXUIryCpvGkqnk+ODZzaJH15W2Dr1M87XQ1WehYbjvhgtwYHixicP5YNK3vaQW5w5R6x2U8+5OctLh6jeC1n+33jj8j55RjmqSB1NjzBihBpOKsa9086tL542/cInn5O8ayXNwEEl9IMbAoc42sUMpwq6mMiwoC4Wo6v0wR3HuZYhYQBUr8yOszTqD3zuEm5vTVvPlyinm6F/vHuhoWyWIs5mO9M00xXfywo5X1JkzSTjq0f+9R7TFy6sJsVId6v2NahNSVffklDkpa9V4d6n1fFkwlT9lmBkMvEkQxkl8eHjOjuLyStxfDe2DRJj36jF6fYnT9+kXsBno7y3RldksiBRBB/n1SU1CiMaUyyd0MoVdJ4yNRMcJtTYmiJJ297pA4Ri+QVtBxoC5PczPbMR3fZ4S8apGMYW4Vx40Fh8/WZg1VhUFkaKjAPKj7pTaZ8MUvoVAxLTx9pz4XwUwbPXA0HrVoj8ZK4I2XUdr5HPJ3xi2pJO++nl6iv/NNJLDJpuS5wT56mII5MMv5cbn2pX1iGl4bVeXeSgF6/GS91adGO8tuTSKUxAhMgk9eNJTZQVacDqbid61Pi+TR/Cl02wDRZASlERz28kdGTXMKW3tLVca1DzDTuVXR+v96FX7p7VIetMVST/hj1vAYjM7k0xh2o2l+bjpTKI9l4oWVlND2enqwy5nihWOTzwTbru14oU9UkEVtucVkYkXkWwkOJlvfQ2Fp8wJeCOBdnNdWJ/LH+zSIDC5vQnFO2fPOwiwxhVpKIbQT7MpvQusE+Q4Zb3S/t+n0hqUPLK2podSTCsmTwmGMWy1THplfRNWkYYf2RwfpSvsbDW0dVPRMrE6FL5eVfR2PWePYpDTQ1Thzc4+kN6uhycwmbnLQyoGaqpM65l6E981VDedHQ+vRKz2FLie1kuo4KOTCnkNPJxJsJd4dSu2oms79z9DvTxRPsbDG+A95Ppwxp5il9ppPZNbYkUUkGYb6Z+EjQ4eywO08u9B/CkQ9kc4qG1C2mTtdEvQGf2paKzCCBUEGCSqGSIb3DQEHAaCCBTIEggUuMIIFKjCCBSYGCyqGSIb3DQEMCgECoIIE7jCCBOowHAYKKoZIhvcNAQwBAzAOBAg8WdURQ3lM2gICCAAEggTIe7qop1zxdxZ8EZlgxXjqPHgD528iHnGmuKZo7X3w31nrye6nV9xkIf/It10tAzP+f8r6FtW7eQPILvjy7nf3mr9mCcKZROACZv1IRIst9kJ1Mxb1WftKdULcm02QvuRj8TmwSfRYIxCZ7CNKKP767rGBr27l9tW9225Pmy2jkEZJLKh9nEPOzI6MZFjTiKkJENgsU6PX+czAsjXi+hPsjQrhdz2WW8SAmoME9OJweSf/aK/IhVGLbap5I045F2OI7b77L4qmt5WkImx5eq7kDdt1BKALJzqCOSTJMpbD3SHzJ4fmKsPY8oIwE9sSZKqb06juENzwBIaSJE1ZMg+G1ZDGiZ583p2Rda5Ghm+k8U2FOiO99NEFmioauRH/zdL6jxhHhd22Z60mWOkmcovHXqhnbqU+cyh/9tNhy1a2TZCxotuaSpnM5R+nWQrgBOpVg84nFF/lGaXqnca//gMOKjGHJZ3+IF250N6fnVP5h60zYRvs4SoJBqip8rEIo4d1/QLA+ceJZSV1ujp7kCvazYuEm5XRMvTCY/0IUiu64DGad8P1Mpqu5yVYFRNxXxuhCZzbi5DbmdzXz5+esN/CFs5uGmsZ4JkCN4BcS1tIqVBqVGIKabU+5V7Gpa/Gg438bkS5gV8yEAjD0HeMmaF4scA1DWlbVKGGPLHP7ou4KAy6gB5OMG6WNLNTfo16c0qICFbT9Zn0cpBLBwgES8oX13ssuws3ik/OP7WlqZbMsbTwkPoKDl8uxWaHeapAkgBqYBmZXaZ4NfSj0muAkFC76Vlupimm/A+CO08FNtqEuxiglDbPf5aVOOpmZMQ9pKG3CIvv36ivMC327SGM0FwqOt0Bbr2ReOdm4e5AB4Hrh+xaHMApYy0GL4UONPDPonnfqw59n6PRae3oSfZS2db6Lpxy2yJSeQBCuh9vMLQk0HTtYVz058W9/Dfi3jQtGnsoJeS5h5LkNUBMahBLQQ5+suul2+io4yh8wwiCEuPAZy/L0CDXdibMrTkxbjlowuZOL4xCkj9Xcrwta41mY9UD51f72Ea0p+9mM8fzeME7Jk2fi48xARfffkFQksC3xrHoDBAYxZPDV0/+46vYOFPq7QEW1gTCERPBYEN0ZtXRm9i3qw0A3rcPEOzLbny8zFt7z6jHZqEtD96aGqmw8fiSaXNbQniduKBNP9Lwci1OptZihixDEBD9f259dakfjwWMqKKuHSZAX+zFfFEk5Xh8CKIJiX65qhJ68UQ2UVbGNzwBEftBj0U+EDrEvJGlHvejEOMz6v0If+RZlX/+G48s87Jk5jFXEtAFeDFycIka0ewi+abICAH26pOHGtTDA4SYQ3JTRqTouVdFQ1D89PptXJpUCLPD0koIpLLPh98Fnf6Ru0FgqniNR0UHqBuElwHXk0vlsLBPDG+r2jGDq+nmgTLqxU0voge4JXCrsmhzS+s0bJ7axTx4xjy2fWUTiUKjT7NqQPNdBNLL40TKirspCChwZMSpMWMPzXfWLo1+QbgslOEFh9YT/nqeEl8y7ostPeYXvDL7gU7Pb1uoUwDsGqRE57Udw1MrKkpNY2DBilxm3R01l3dvj3rD3XqcyaIXXZOaJtK09GLw0lYB23TAwJ8UqctLmi+5MSUwIwYJKoZIhvcNAQkVMRYEFOiUL1iQ7imYakswNmOkwAcBDqDuMDEwITAJBgUrDgMCGgUABBQsGyHJT7h69W/vOgejzeUloN1LigQIzi4kvPVUD/MCAggA";

        [Fact]
        public void SignsTheSavedFile()
        {
            PdfFixedDocument document = new PdfFixedDocument();
            PdfPage page = new PdfPage();
            document.Pages.Add(page);
            PdfSignatureField field = new PdfSignatureField("Unterschrift");
            page.Fields.Add(field);
            PdfCmsDigitalSignature signature = new PdfCmsDigitalSignature();
            // The base64 text is PKCS#12 data opened with its password, and Exportable keeps the
            // loaded private key exportable.
            signature.Certificate = new X509Certificate2(Convert.FromBase64String(TestCertificate), "test", X509KeyStorageFlags.Exportable);
            signature.Reason = "Protokoll";
            field.Signature = signature;

            MemoryStream stream = new MemoryStream();
            document.Save(stream);
            // ISO-8859-1 keeps one char per byte, so string indexes equal byte offsets, and
            // file.Length and Substring below can be compared directly with the /ByteRange
            // numbers.
            string file = Encoding.GetEncoding("iso-8859-1").GetString(stream.ToArray());

            Assert.Contains("/SubFilter /adbe.pkcs7.detached", file);
            Assert.Contains("/ByteRange [0 ", file);
            // The CMS SignedData starts with a SEQUENCE and the signedData content type.
            Assert.Contains("<3082", file);
            Assert.Contains("06092A864886F70D010702", file);

            // The signature verifies against the bytes /ByteRange names.
            Match range = Regex.Match(file, @"/ByteRange \[0 (\d+) (\d+) (\d+)\]");
            // Without a match the groups would be empty and int.Parse would throw, so this
            // assertion gives the clearer failure.
            Assert.True(range.Success);
            // /ByteRange is [offset1 length1 offset2 length2]. The first range runs from 0 to
            // length1 and the second from offset2 to its end, and the /Contents hex string sits
            // unsigned in the gap between them.
            int length1 = int.Parse(range.Groups[1].Value);
            int offset2 = int.Parse(range.Groups[2].Value);
            int length2 = int.Parse(range.Groups[3].Value);
            // The second range must reach the last byte, so nothing written after the signature is
            // left unsigned.
            Assert.Equal(file.Length, offset2 + length2);
            byte[] bytes = stream.ToArray();
            // The covered bytes are the two ranges joined in order without the gap, which is
            // exactly what the digest is taken over.
            byte[] covered = new byte[length1 + length2];
            Array.Copy(bytes, 0, covered, 0, length1);
            Array.Copy(bytes, offset2, covered, length1, length2);
            // The gap starts with '<' at length1 and ends with '>' at offset2 - 1, so one char is
            // skipped on each side. For length1 1000 and offset2 9194 this is Substring(1001,
            // 8192), only the hex digits.
            string contents = file.Substring(length1 + 1, offset2 - length1 - 2);
            using (SHA256 sha = SHA256.Create())
            {
                // The signed attributes hold the messageDigest (1.2.840.113549.1.9.4) of those bytes.
                string digest = BitConverter.ToString(sha.ComputeHash(covered)).Replace("-", "");
                // After the attribute OID, 31 22 opens a 34-byte SET holding 04 20, a 32-byte
                // OCTET STRING, the size of a SHA-256 hash. The match needs the signer to use
                // SHA-256 and to write uppercase hex, as BitConverter does.
                Assert.Contains("06092A864886F70D01090431220420" + digest, contents);
            }
        }
    }
}
