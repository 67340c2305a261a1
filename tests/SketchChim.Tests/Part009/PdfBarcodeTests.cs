using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Mivoza.Pdf;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Rendering;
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
        public void CodabarEndsWithTheStopSymbolB()
        {
            PdfFixedDocument document = new PdfFixedDocument();
            PdfPage page = new PdfPage();
            document.Pages.Add(page);
            PdfCodabarBarcode codabar = new PdfCodabarBarcode("123456");
            codabar.XDimension = 1;
            page.Graphics.DrawBarcode(codabar, 0, 0);
            string file = PdfTestFiles.SaveToText(document);

            // Each bar is a path from its left to its right edge. B is the bars 1, 1, 1, 2 with
            // the spaces 2, 2, 1 between them.
            double[][] bars = Regex.Matches(file, "\n(\\d+) (\\d+) m\n(\\d+) \\2 l\n").Cast<Match>()
                .Select(m => new[] { double.Parse(m.Groups[1].Value), double.Parse(m.Groups[3].Value) }).ToArray();
            double[][] stop = bars.Skip(bars.Length - 4).ToArray();
            Assert.Equal(new double[] { 2, 2, 1 }, new[] { stop[1][0] - stop[0][1], stop[2][0] - stop[1][1], stop[3][0] - stop[2][1] });
        }

        [Fact]
        public void Code128OfOneCharacterCarriesItsCheckSymbol()
        {
            // "A" takes subset A (check symbol 33), "a" subset B (check symbol (104 + 65) mod 103).
            PdfFixedDocument document = new PdfFixedDocument();
            PdfPage page = new PdfPage();
            document.Pages.Add(page);
            page.Graphics.DrawBarcode(new PdfCode128Barcode("A") { XDimension = 3 }, 50, 50);
            page.Graphics.DrawBarcode(new PdfCode128Barcode("a") { XDimension = 3 }, 50, 250);
            string png = Path.Combine(Path.GetTempPath(), "code128-" + Path.GetRandomFileName() + ".png");
            using (FileStream file = File.Create(png))
                new PdfPageRenderer(page).ConvertPageToImage(file, new PdfRendererSettings { DpiX = 72, DpiY = 72 });

            // zbarimg (zbar-tools) reads both symbols only when their check symbols are right.
            Process zbar = Process.Start(new ProcessStartInfo("zbarimg", "-q --raw " + png) { RedirectStandardOutput = true, UseShellExecute = false });
            string[] read = zbar.StandardOutput.ReadToEnd().Split('\n').Where(line => line != "").OrderBy(line => line, System.StringComparer.Ordinal).ToArray();
            zbar.WaitForExit();
            File.Delete(png);
            Assert.Equal(new[] { "A", "a" }, read);
        }

        [Fact]
        public void PlanetBarcodeDigitsAreThreeFullBarsAndTwoShortOnes()
        {
            PdfFixedDocument document = new PdfFixedDocument();
            PdfPage page = new PdfPage();
            document.Pages.Add(page);
            PdfPlanetBarcode planet = new PdfPlanetBarcode("12345678901");
            planet.XDimension = 1;
            page.Graphics.DrawBarcode(planet, 0, 0);

            // Each bar after the background is a path from its top, 3 for a full bar and lower for
            // a short one: two frame bars and five for each of the 11 digits and the check digit.
            string bars = string.Concat(Regex.Matches(PdfTestFiles.SaveToText(document), "\n\\d+ ([\\d.]+) m\n").Cast<Match>()
                .Skip(1).Select(m => m.Groups[1].Value == "3" ? "1" : "0"));
            Assert.Equal(62, bars.Length);
            // The digits add up to 46, so the check digit is 4. PLANET digits are POSTNET's
            // inverted: three full bars and two short ones each.
            Assert.Equal("1" + "11100" + "11010" + "11001" + "10110" + "10101" + "10011" + "01110" + "01101" + "01011" + "00111" + "11100" + "10110" + "1", bars);
            // Twelve digits would make thirteen with the check digit, which PLANET has not.
            Assert.Throws<System.ArgumentOutOfRangeException>(() => new PdfPlanetBarcode("123456789012"));
        }

        [Fact]
        public void Code93DigitFourIsNineModulesWide()
        {
            // "4" and "5" each give their digit and a C check symbol of the same value, then a K
            // check symbol: barcodes of the same number of 9 module symbols.
            Assert.Equal(new PdfCode93Barcode("5").Width, new PdfCode93Barcode("4").Width);
        }

        [Fact]
        public void Code128CEncodesTheFunction1Character()
        {
            PdfCode128CBarcode gs1 = new PdfCode128CBarcode("\u00f0" + "0112345678901231");
            gs1.XDimension = 1;

            // Start, FNC1, eight digit pairs and the check symbol of 11 modules each, the stop of
            // 13, quiet zones of 2.
            Assert.Equal(2 + 11 * 11 + 13 + 2, gs1.Width);
        }

        [Fact]
        public void UspsPicBarcodeOf21DigitsShowsThemInFours()
        {
            PdfFixedDocument document = new PdfFixedDocument();
            PdfPage page = new PdfPage();
            document.Pages.Add(page);
            page.Graphics.DrawBarcode(new PdfUspsPicBarcode("940010000000000000000"), 50, 50);

            Assert.Contains("(9400 1000 0000 0000 0000 06)", PdfTestFiles.SaveToText(document));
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
