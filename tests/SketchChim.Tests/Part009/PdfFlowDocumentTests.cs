/*
 * Lays out a flow document of a margined text block, a 500 by 500 JPEG image and a two-column
 * table with a bold header and sixty rows. It saves the document to memory and searches the raw
 * PDF as text for the content, the image filter, the page count and the repeated header.
 */
using System.IO;
using System.Text;
using Mivoza.Pdf.FlowDocument;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.FormattedContent;
using Xunit;

namespace SketchChim.Tests.Part009
{
    public class PdfFlowDocumentTests
    {
        [Fact]
        public void LaysOutTextImageAndTableWithHeaderAsThePrintWindowDoes()
        {
            PdfFlowDocument document = new PdfFlowDocument();
            PdfFlowTextContent text = new PdfFlowTextContent(new PdfFormattedContent("Objektnr.: 4711"));
            text.OuterMargins = new PdfFlowContentMargins(5d, 5d, 5d, 5d);
            document.AddContent(text);
            PdfFlowImageContent image = new PdfFlowImageContent(new PdfJpegImage(new MemoryStream(PdfTestFiles.Jpeg)), 500d, 500d);
            image.OuterMargins = new PdfFlowContentMargins(10d, 10d, 10d, 10d);
            document.AddContent(image);

            PdfFlowTableContent table = new PdfFlowTableContent(2);
            PdfFlowTableRow header = table.HeaderRows.AddRowWithCells("Schornstein", "Kamin 1");
            foreach (PdfFlowTableCell cell in header.Cells)
            {
                (cell as PdfFlowTableStringCell).Font = new PdfStandardFont(PdfStandardFontFace.HelveticaBold, 16);
            }
            table.Border = new PdfPen(new PdfRgbColor(50, 50, 50), 1);
            table.MinRowHeight = 14d;
            for (int i = 0; i < 60; i++)
            {
                table.Rows.AddRowWithCells("Eigenschaft " + i, "Wert " + i);
            }
            document.AddContent(table);

            MemoryStream output = new MemoryStream();
            document.Save(output);
            // ISO-8859-1 maps each byte to exactly one char, so the binary PDF becomes a
            // searchable string without altering its literal text strings.
            string file = Encoding.GetEncoding("iso-8859-1").GetString(output.ToArray());

            Assert.Contains("(Objektnr.:", file);
            // /DCTDecode is the JPEG filter, so this shows the image went in as JPEG data.
            Assert.Contains("/DCTDecode", file);
            Assert.Contains("(Wert 59)", file);
            // The 60 rows do not fit below the image: the table goes on to a second page and
            // the header row is repeated on it.
            Assert.Contains("/Count 2", file);
            // Splitting on the header text gives more than two parts only if "(Schornstein)"
            // occurs at least twice, which is once per page.
            Assert.True(file.Split(new[] { "(Schornstein)" }, System.StringSplitOptions.None).Length > 2);
        }
    }
}
