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

            string file = PdfTestFiles.SaveToText(document);

            // Every bar is a filled closed path; Code 39 "*SKETCH*" alone has 8 x 5 bars.
            int bars = Regex.Matches(file, "\nh\nf\n").Count;
            Assert.True(bars > 150, "bars: " + bars);
            Assert.Contains("(SKETCH)", file);
        }
    }
}
