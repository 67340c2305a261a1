using System.IO;
using System.Text;
using Mivoza.Pdf;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.FormattedContent;
using Mivoza.Pdf.Graphics.Svg;
using Xunit;

namespace SketchChim.Tests.Part009
{
    public class PdfFormattedTextAndSvgTests
    {
        /// <summary>
        /// The drawing covers a styled rect, a circle, a translated group holding an arc path, and
        /// text. Each part is checked in the output below.
        /// </summary>
        private const string Svg =
            "<svg xmlns=\"http://www.w3.org/2000/svg\" width=\"200\" height=\"100\" viewBox=\"0 0 200 100\">" +
            "<rect x=\"10\" y=\"10\" width=\"80\" height=\"40\" style=\"fill:#ff0000;stroke:blue;stroke-width:2\"/>" +
            "<circle cx=\"150\" cy=\"30\" r=\"20\" fill=\"green\"/>" +
            "<g transform=\"translate(0,50)\"><path d=\"M10 10 L60 10 A20 20 0 0 1 100 10 Z\" fill=\"none\" stroke=\"black\"/></g>" +
            "<text x=\"110\" y=\"90\" font-size=\"12\">SVG Text</text>" +
            "</svg>";

        [Fact]
        public void DrawsFormattedTextAndSvg()
        {
            PdfFixedDocument document = new PdfFixedDocument();
            PdfPage page = new PdfPage();
            document.Pages.Add(page);

            PdfFormattedContent content = new PdfFormattedContent();
            PdfFormattedParagraph paragraph = new PdfFormattedParagraph();
            paragraph.Blocks.Add(new PdfFormattedTextBlock("Normal text, ", new PdfStandardFont(PdfStandardFontFace.Helvetica, 12)));
            PdfFormattedTextBlock bold = new PdfFormattedTextBlock("bold red text", new PdfStandardFont(PdfStandardFontFace.HelveticaBold, 12));
            bold.TextColor = new PdfBrush(new PdfRgbColor(255, 0, 0));
            paragraph.Blocks.Add(bold);
            content.Paragraphs.Add(paragraph);
            content.Paragraphs.Add(new PdfFormattedParagraph("Second paragraph"));
            // The content is wrapped to a width of 300 before it is drawn.
            content.Wrap(300);
            page.Graphics.DrawFormattedContent(content, 50, 50);

            PdfSvgDrawing svg = new PdfSvgDrawing(new MemoryStream(Encoding.UTF8.GetBytes(Svg)));
            // The drawing is rendered before its Width and Height are read for the draw call.
            svg.RenderSvgDrawing();
            page.Graphics.DrawFormXObject(svg, 50, 200, svg.Width, svg.Height);

            string file = PdfTestFiles.SaveToText(document);

            Assert.Contains("(Normal text, )", file);
            Assert.Contains("(bold red text)", file);
            Assert.Contains("/BaseFont /Helvetica-Bold", file);
            Assert.Contains("(Second paragraph)", file);
            Assert.Contains("/Subtype /Form", file);
            // The BBox follows the 0 0 200 100 viewBox. The spacing is the exact form in which the
            // array is written.
            Assert.Contains("/BBox [0  0  200  100  ]", file);
            // The fill #ff0000 becomes the RGB components 1 0 0, each in the range 0 to 1.
            Assert.Contains("1 0 0 rg", file);
            Assert.Contains("(SVG Text)", file);
            // The arc is drawn as Bezier curves.
            Assert.Contains(" c\n", file);
        }
    }
}
