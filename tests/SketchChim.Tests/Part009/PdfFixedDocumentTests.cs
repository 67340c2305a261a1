/*
 * Tests the PDF writer and its font and image readers. The first test draws standard and embedded
 * TrueType text, a line, a rectangle, an ellipse, a closed Bezier path, a JPEG and a PNG image,
 * then searches the saved text for the matching objects and operators. Other tests check that a
 * free-text note with CJK contents gets a CJK font, that PNG alpha becomes a soft mask with one
 * byte per pixel, and that AFM metrics with decimals parse the same under a culture that uses a
 * decimal comma.
 */
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using Mivoza.Pdf;
using Mivoza.Pdf.Annotations;
using Mivoza.Pdf.Core.Cos;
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
            // The Bezier segment produces the " c" operator and the line segments " l", both
            // checked below.
            path.AddBezierTo(160, 270, 200, 280, 250, 220);
            path.CloseSubpath();
            graphics.DrawPath(pen, path);
            graphics.DrawImage(new PdfJpegImage(new MemoryStream(PdfTestFiles.Jpeg)), 50, 300, 32, 32);
            graphics.DrawImage(new PdfPngImage(new MemoryStream(PdfTestFiles.Png)), 100, 300, 32, 32);

            string file = PdfTestFiles.SaveToText(document);

            Assert.StartsWith("%PDF-1.4", file);
            Assert.Contains("/Type /Page", file);
            Assert.Contains("/BaseFont /Helvetica", file);
            // FontFile2 holds an embedded TrueType font program, which only the Liberation text
            // brings in.
            Assert.Contains("/FontFile2", file);
            Assert.Contains("(Standard Helvetica)", file);
            // DCTDecode is the JPEG filter, so the JPEG image is stored in its compressed form.
            Assert.Contains("/DCTDecode", file);
            Assert.Contains(" l\n", file);
            Assert.Contains(" c\n", file);
            // Do paints an XObject, which is how the drawn images appear in the content stream.
            Assert.Contains(" Do\n", file);
            Assert.EndsWith("%%EOF\r\n", file);
        }

        [Fact]
        public void FreeTextNoteInChineseIsShownInACjkFont()
        {
            PdfFixedDocument document = new PdfFixedDocument();
            PdfPage page = new PdfPage();
            document.Pages.Add(page);
            PdfFreeTextAnnotation note = new PdfFreeTextAnnotation();
            page.Annotations.Add(note);
            note.VisualRectangle = new PdfVisualRectangle(50, 50, 200, 100);
            // Characters outside the standard fonts' encodings, so the note's appearance needs the
            // STSong-Light CJK font.
            note.Contents = "\u70DF\u56F1";

            Assert.Contains("/BaseFont /STSong-Light", PdfTestFiles.SaveToText(document));
        }

        [Fact]
        public void PngTransparencyBecomesASoftMaskWithOneValuePerPixel()
        {
            // The indexed PNG has eight pixels, and its transparency gives one mask byte for each
            // of them.
            Assert.Equal(new byte[] { 0, 255, 128, 255, 128, 128, 0, 0 }, SoftMask(PdfTestFiles.IndexedPng));
            // 16-bit alpha keeps its high byte.
            Assert.Equal(new byte[] { 0x80, 0xFF }, SoftMask(PdfTestFiles.Rgba16Png));
        }

        private static byte[] SoftMask(byte[] png)
        {
            PdfCosStream mask = new PdfPngImage(new MemoryStream(png)).CosDictionary["/SMask"] as PdfCosStream;
            MemoryStream decoded = new MemoryStream();
            // The decoded stream is read so that the comparison sees the alpha values, not the
            // compressed bytes.
            mask.DecodedStream.CopyTo(decoded);
            return decoded.ToArray();
        }

        [Fact]
        public void Type1FontMetricsWithDecimalsReadTheSameUnderAGermanCulture()
        {
            const string Afm = "StartFontMetrics 4.1\nFontName Ofenrohr-Italic\nItalicAngle -12.5\nFontBBox -170.5 -225 1116 931\n" +
                "StartCharMetrics 2\nC 32 ; WX 277.5 ; N space ;\nC 65 ; WX 667 ; N A ;\nEndCharMetrics\nEndFontMetrics\n";
            // The thread culture is saved here and restored in finally, so a failing parse does
            // not leave de-DE set for later tests on this thread.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            PdfType1Font font;
            try
            {
                // de-DE uses a comma as decimal separator, so a culture-dependent parse of values
                // such as 277.5 or -12.5 would misread them.
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                font = PdfType1Font.CreateWithAfmMetrics(new MemoryStream(Encoding.ASCII.GetBytes(Afm)), null, 10, false);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
            PdfFixedDocument document = new PdfFixedDocument();
            PdfPage page = new PdfPage();
            document.Pages.Add(page);
            // Drawing "A A" uses both defined characters, space (code 32) and A (code 65), so the
            // space width 277.5 is written into the font's widths.
            page.Graphics.DrawString("A A", font, new PdfBrush(), 50, 50);

            string file = PdfTestFiles.SaveToText(document);

            // The decimals must come back with a point, as in the AFM input.
            Assert.Contains("/ItalicAngle -12.5", file);
            Assert.Contains("/FontBBox [-170.5 ", file);
            Assert.Contains(" 277.5 ", file);
        }
    }
}
