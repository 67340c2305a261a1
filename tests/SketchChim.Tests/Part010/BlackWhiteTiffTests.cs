/*
 * Renders a 200-point square page holding one black rectangle to a multipage TIFF through the
 * black-and-white surface, and exports it twice to check that the bytes repeat. It then walks the
 * first IFD for the compression, strip offset and strip length. The strip is decoded again as a
 * group 4 CCITTFax stream (K -1) and compared bit by bit with the rectangle.
 */
using System.IO;
using Mivoza.Pdf;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Rendering;
using Mivoza.Pdf.Rendering.RenderingSurfaces;
using Xunit;

namespace SketchChim.Tests.Part010
{
    /// <summary>
    /// Black-and-white TIFF output: the page is binarized and its strip CCITT group 4 coded.
    /// </summary>
    public class BlackWhiteTiffTests
    {
        [Fact]
        public void BlackWhiteTiffStripDecodesBackToThePage()
        {
            var document = new PdfFixedDocument();
            var page = document.Pages.Add();
            page.Width = 200;
            page.Height = 200;
            page.Graphics.DrawRectangle(new PdfBrush(new PdfRgbColor(0, 0, 0)), 30, 60, 100, 80);
            var tiff = new MemoryStream();
            // At 72 DPI one point is one pixel, so the image is 200 x 200 and the rectangle covers
            // x 30 to 130 and y 60 to 140.
            var settings = new PdfRendererSettings { DpiX = 72, DpiY = 72, RenderingSurface = new PdfBlackWhiteByteRenderingSurface() };
            new PdfDocumentRenderer(document).ConvertToMultipageImage(settings, tiff);
            // A second export with the same settings is black-and-white again.
            var again = new MemoryStream();
            new PdfDocumentRenderer(document).ConvertToMultipageImage(settings, again);
            Assert.Equal(tiff.ToArray(), again.ToArray());

            // The first IFD's compression (4, group 4) and its single strip.
            var reader = new BinaryReader(new MemoryStream(tiff.ToArray()));
            // Bytes 4 to 7 of the TIFF header hold the offset of the first IFD.
            reader.BaseStream.Position = 4;
            reader.BaseStream.Position = reader.ReadInt32();
            int entries = reader.ReadInt16(), compression = 0, offset = 0, length = 0;
            for (int i = 0; i < entries; i++)
            {
                int tag = reader.ReadUInt16(), type = reader.ReadInt16();
                reader.ReadInt32();
                // BinaryReader reads little-endian, so a type 3 (SHORT) value sits in the low 16
                // bits of the 4-byte value field.
                int value = type == 3 ? reader.ReadInt32() & 0xFFFF : reader.ReadInt32();
                // Tags 0x103, 0x111 and 0x117 are Compression, StripOffsets and StripByteCounts;
                // with a single strip, the value field holds the offset and the length themselves.
                if (tag == 0x103) compression = value;
                if (tag == 0x111) offset = value;
                if (tag == 0x117) length = value;
            }

            Assert.Equal(4, compression);
            reader.BaseStream.Position = offset;
            var stream = new PdfCosStream();
            stream["/Filter"] = new PdfCosName("/CCITTFaxDecode");
            var parameters = new PdfCosDictionary();
            parameters["/K"] = new PdfCosNumber(-1);
            parameters["/Columns"] = new PdfCosNumber(200);
            parameters["/Rows"] = new PdfCosNumber(200);
            parameters["/BlackIs1"] = new PdfCosBoolean(true);
            stream["/DecodeParms"] = parameters;
            stream.Stream = reader.ReadBytes(length);
            var pixels = new MemoryStream();
            stream.DecodedStream.CopyTo(pixels);
            var rows = pixels.ToArray();

            // Photometric BlackIsZero: 0 bits black inside the shape, 1 bits white elsewhere
            // (a pixel's margin is left for the edges).
            Assert.Equal(200 * 25, rows.Length);
            int wrong = 0;
            for (int y = 0; y < 200; y++)
            {
                for (int x = 0; x < 200; x++)
                {
                    // Pixels within about one pixel of an edge are neither inside nor outside, so
                    // they are not checked: x 29 to 30 and x 129 to 130 are examples.
                    bool inside = x > 30 && x < 129 && y > 60 && y < 139, outside = x < 29 || x > 130 || y < 59 || y > 140;
                    // Each row is 25 bytes, with the most significant bit first. For x = 13, the
                    // bit is in byte 1 at shift 7 - 5 = 2.
                    int bit = (rows[y * 25 + (x >> 3)] >> (7 - (x & 7))) & 1;
                    if ((inside && bit != 0) || (outside && bit != 1)) wrong++;
                }
            }

            Assert.Equal(0, wrong);
        }
    }
}
