/*
 * Decodes sample streams through PdfCosStream.DecodedStream and compares the result byte for byte
 * with expected files from the Data folder beside this source. Each test builds a stream, names
 * its /Filter and, where needed, its /DecodeParms, sets the encoded bytes, and then lets Decode
 * drain the decoded stream into an array.
 */
using System.IO;
using System.Runtime.CompilerServices;
using Mivoza.Pdf.Core.Cos;
using Xunit;

namespace SketchChim.Tests.Part009Read
{
    public class FilterTests
    {
        /// <summary>
        /// CallerFilePath fills file with this source file's path, so samples are found next to the
        /// test source whatever the working directory is.
        /// </summary>
        private static byte[] Data(string name, [CallerFilePath] string file = "")
        {
            return File.ReadAllBytes(Path.Combine(Path.GetDirectoryName(file), "Data", name));
        }

        private static byte[] Decode(PdfCosStream stream)
        {
            MemoryStream decoded = new MemoryStream();
            stream.DecodedStream.CopyTo(decoded);
            return decoded.ToArray();
        }

        /// <summary>
        /// Every one of the four encodings must decode to the same raw.bin, so a single expected
        /// file checks all of them.
        /// </summary>
        [Theory]
        [InlineData("hex.bin", "/ASCIIHexDecode")]
        [InlineData("a85.bin", "/ASCII85Decode")]
        [InlineData("rl.bin", "/RunLengthDecode")]
        [InlineData("lzw.bin", "/LZWDecode")]
        public void DecodesTheFilter(string sample, string filter)
        {
            PdfCosStream stream = new PdfCosStream();
            stream["/Filter"] = new PdfCosName(filter);
            stream.Stream = Data("filters/" + sample);

            Assert.Equal(Data("filters/raw.bin"), Decode(stream));
        }

        [Fact]
        public void FlateWithPngPredictorGivesTheRowsOnly()
        {
            PdfCosStream stream = new PdfCosStream();
            stream["/Filter"] = new PdfCosName("/FlateDecode");
            PdfCosDictionary parameters = new PdfCosDictionary();
            // A Predictor of 10 or more selects PNG prediction, where each row starts with its own
            // tag byte; with Columns 10 a row is 10 data bytes, and the expected output holds the
            // data bytes without the tags.
            parameters["/Predictor"] = new PdfCosNumber(12);
            parameters["/Columns"] = new PdfCosNumber(10);
            stream["/DecodeParms"] = parameters;
            stream.Stream = Data("filters/flatepred.bin");

            Assert.Equal(Data("filters/flatepred_expected.bin"), Decode(stream));
        }

        [Fact]
        public void DecodedStreamSeeksBackFromItsEndByANegativeOffset()
        {
            // As with any Stream, e.g. for a zip reader that looks for its directory at the end.
            PdfCosStream stream = new PdfCosStream();
            stream.Stream = System.Text.Encoding.ASCII.GetBytes("Kehrbuch");
            Stream decoded = stream.DecodedStream;
            Stream memory = new Mivoza.Pdf.Core.PdfMemoryStream(stream.Stream);

            // "Kehrbuch" is 8 bytes, so -2 from the end lands on index 6, which holds 'c', and -1
            // lands on index 7, which holds the final 'h'.
            Assert.Equal(6, decoded.Seek(-2, SeekOrigin.End));
            Assert.Equal('c', decoded.ReadByte());
            Assert.Equal(7, memory.Seek(-1, SeekOrigin.End));
            Assert.Equal('h', memory.ReadByte());
        }

        [Fact]
        public void CcittGroup4RowsDecode()
        {
            PdfCosStream stream = new PdfCosStream();
            stream["/Filter"] = new PdfCosName("/CCITTFaxDecode");
            PdfCosDictionary parameters = new PdfCosDictionary();
            // A K below zero selects pure two-dimensional (Group 4) coding; Columns and Rows give
            // the 77 x 23 image size.
            parameters["/K"] = new PdfCosNumber(-1);
            parameters["/Columns"] = new PdfCosNumber(77);
            parameters["/Rows"] = new PdfCosNumber(23);
            stream["/DecodeParms"] = parameters;
            stream.Stream = Data("ccitt-g4.bin");

            Assert.Equal(Data("ccitt-expected.bin"), Decode(stream));
        }
    }
}
