using System.IO;
using Mivoza.Pdf;
using Mivoza.Pdf.Graphics;
using Xunit;

namespace SketchChim.Tests.Part009
{
    public class PdfFixedDocumentTests
    {
        [Fact]
        public void SavesPageWithTextShapesAndImages()
        {
            PdfFixedDocument document = new PdfFixedDocument();
            PdfPage page = new PdfPage();
            document.Pages.Add(page);
            PdfPageGraphics graphics = page.Graphics;
            PdfBrush brush = new PdfBrush(new PdfRgbColor(255, 0, 0));
            PdfPen pen = new PdfPen(new PdfRgbColor(0, 0, 255), 2);

            graphics.DrawString("Standard Helvetica", new PdfStandardFont(PdfStandardFontFace.Helvetica, 12), brush, 50, 50);
            using (FileStream fontFile = File.OpenRead(PdfTestFiles.TrueTypeFont))
            {
                graphics.DrawString("TrueType Liberation", new PdfUnicodeTrueTypeFont(fontFile, 12, true), brush, 50, 80);
            }
            graphics.DrawLine(pen, 50, 120, 300, 120);
            graphics.DrawRectangle(pen, brush, 50, 140, 100, 50);
            graphics.DrawEllipse(pen, null, 200, 140, 80, 50);
            PdfPath path = new PdfPath();
            path.StartSubpath(50, 220);
            path.AddLineTo(150, 260);
            path.AddBezierTo(160, 270, 200, 280, 250, 220);
            path.CloseSubpath();
            graphics.DrawPath(pen, path);
            graphics.DrawImage(new PdfJpegImage(new MemoryStream(PdfTestFiles.Jpeg)), 50, 300, 32, 32);
            graphics.DrawImage(new PdfPngImage(new MemoryStream(PdfTestFiles.Png)), 100, 300, 32, 32);

            string file = PdfTestFiles.SaveToText(document);

            Assert.StartsWith("%PDF-1.4", file);
            Assert.Contains("/Type /Page", file);
            Assert.Contains("/BaseFont /Helvetica", file);
            Assert.Contains("/FontFile2", file);
            Assert.Contains("(Standard Helvetica)", file);
            Assert.Contains("/DCTDecode", file);
            Assert.Contains(" l\n", file);
            Assert.Contains(" c\n", file);
            Assert.Contains(" Do\n", file);
            Assert.EndsWith("%%EOF\r\n", file);
        }
    }
}
