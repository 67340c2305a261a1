using System.IO;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Imaging.Tiff;
using Xunit;

namespace SketchChim.Tests.Part009
{
    /// <summary>
    /// TIFF output of an image: its directory lists the entries in ascending tag order.
    /// </summary>
    public class TiffEncoderTests
    {
        [Fact]
        public void RgbaTiffListsItsTagsInAscendingOrder()
        {
            var pixel = new PdfBlockStream();
            pixel.Write(new byte[] { 255, 0, 0, 255 }, 0, 4);
            pixel.Position = 0;
            var encoder = new TiffEncoder(1, 1, pixel) { BitsPerComponent = 8, PhotometricInterpretation = 2, IncludeAlphaChannel = true };
            var tiff = new MemoryStream();
            encoder.Encode(tiff);

            // The directory follows the 8 byte header; each entry is 12 bytes, the tag first.
            var reader = new BinaryReader(new MemoryStream(tiff.ToArray()));
            reader.BaseStream.Position = 8;
            int entries = reader.ReadInt16(), previous = 0;
            for (int i = 0; i < entries; i++)
            {
                int tag = reader.ReadUInt16();
                reader.ReadBytes(10);
                Assert.True(tag > previous, $"tag 0x{tag:X} after 0x{previous:X}");
                previous = tag;
            }

            // ExtraSamples (the alpha channel) is the last.
            Assert.Equal(0x152, previous);
        }
    }
}
