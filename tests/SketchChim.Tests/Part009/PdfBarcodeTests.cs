using System.Text.RegularExpressions;
using Mivoza.Pdf;
using Mivoza.Pdf.Graphics;
using Xunit;

namespace SketchChim.Tests.Part009
{
    public class PdfBarcodeTests
    {
        [Fact]
        public void DrawsLinearAndPostalBarcodes()
        {
            PdfFixedDocument document = new PdfFixedDocument();
            PdfPage page = new PdfPage();
            document.Pages.Add(page);
            PdfPageGraphics graphics = page.Graphics;

            graphics.DrawBarcode(new PdfCode39Barcode("SKETCH"), 50, 50);
            graphics.DrawBarcode(new PdfEan13Barcode("400638133393"), 50, 150);
            graphics.DrawBarcode(new PdfPostNetBarcode("12345"), 50, 250);
            graphics.DrawBarcode(new PdfPharmacodeBarcode("1234"), 50, 350);
            graphics.DrawBarcode(new PdfMatrix25Barcode("123456"), 50, 450);
            graphics.DrawBarcode(new PdfRm4sccBarcode("SN34RD1A"), 50, 550);
            PdfCode128Barcode code128 = new PdfCode128Barcode("SKETCH");
            code128.XDimension = 1;
            // Start, six characters and check symbol of 11 modules each, the stop of 13, quiet
            // zones of 2.
            Assert.Equal(2 + 8 * 11 + 13 + 2, code128.Width);
            graphics.DrawBarcode(code128, 50, 650);

            string file = PdfTestFiles.SaveToText(document);

            // Every bar is a filled closed path; Code 39 "*SKETCH*" alone has 8 x 5 bars.
            int bars = Regex.Matches(file, "\nh\nf\n").Count;
            Assert.True(bars > 150, "bars: " + bars);
            Assert.Contains("(SKETCH)", file);
        }

        [Fact]
        public void DrawsQrCode()
        {
            PdfFixedDocument document = new PdfFixedDocument();
            PdfPage page = new PdfPage();
            document.Pages.Add(page);
            PdfQrBarcode numeric = new PdfQrBarcode();
            numeric.Data = "01234567";
            numeric.XDimension = 4;
            PdfQrBarcode text = new PdfQrBarcode();
            text.Data = "https://example.com/SketchChim?Seite=1";
            text.ErrorCorrectionLevel = PdfQrBarcodeErrorCorrectionLevel.M;
            text.XDimension = 3;

            // Version 1 (8 digits, level L) is 21 modules square, version 3 (38 bytes, level M) 29.
            Assert.Equal(21 * 4, numeric.Width);
            Assert.Equal(29 * 3, text.Height);

            page.Graphics.DrawBarcode(numeric, 50, 50);
            page.Graphics.DrawBarcode(text, 50, 250);
            string file = PdfTestFiles.SaveToText(document);

            // The three finder patterns start with a 7 module dark square at the symbol corners.
            Assert.Contains("50 50 m\n54 50 l", file);
        }

        [Fact]
        public void DrawsDataMatrix()
        {
            PdfFixedDocument document = new PdfFixedDocument();
            PdfPage page = new PdfPage();
            document.Pages.Add(page);
            PdfDataMatrixBarcode barcode = new PdfDataMatrixBarcode();
            barcode.Data = "SketchChim 2026";
            barcode.XDimension = 4;

            // 15 characters ("20" and "26" packed) need 13 data codewords: an 18 x 18 symbol with a
            // one module quiet zone on each side.
            Assert.Equal(20 * 4, barcode.Width);

            page.Graphics.DrawBarcode(barcode, 50, 50);
            string file = PdfTestFiles.SaveToText(document);

            // The solid left finder edge is one rectangle as high as the symbol.
            Assert.Contains("54 54 m\n58 54 l\n58 126 l", file);
        }
    }
}
