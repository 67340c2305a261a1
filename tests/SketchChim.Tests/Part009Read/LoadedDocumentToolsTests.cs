/*
 * Loads PDFs, changes them with the library's page and document tools, saves them, and then reads
 * the saved bytes back to check the result. The helpers share a single pattern: Saved writes a
 * document to memory and returns a fresh stream over those bytes, and each loaded document is
 * built from such a stream. Loading again after each change is what makes the checks apply to what
 * was actually written. The tests cover colour transforms, PDF/A output, portfolios, combo box
 * appearances, measures and layers.
 */
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Linq;
using Mivoza.Pdf;
using Mivoza.Pdf.Content;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Forms;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Graphics.OptionalContent;
using Mivoza.Pdf.Portfolios;
using Mivoza.Pdf.Spatial;
using Mivoza.Pdf.Standards;
using Mivoza.Pdf.Transforms;
using Xunit;

namespace SketchChim.Tests.Part009Read
{
    public class LoadedDocumentToolsTests
    {
        private static MemoryStream Data(string name, [CallerFilePath] string file = "")
        {
            return new MemoryStream(File.ReadAllBytes(Path.Combine(Path.GetDirectoryName(file), "Data", name)));
        }

        private static MemoryStream Saved(PdfDocument document)
        {
            // The bytes are copied into a new MemoryStream so that the returned stream starts at
            // position 0, independent of where Save left the writing stream.
            MemoryStream saved = new MemoryStream();
            document.Save(saved);
            return new MemoryStream(saved.ToArray());
        }

        private static string PageContent(PdfPage page)
        {
            StringBuilder text = new StringBuilder();
            // This expects /Contents to be an array of streams; each stream is decoded and
            // appended with a newline, so operators can be searched across every stream of the
            // page.
            PdfCosArray contents = page.CosDictionary["/Contents"] as PdfCosArray;
            for (int i = 0; i < contents.Length; i++)
            {
                MemoryStream decoded = new MemoryStream();
                (contents[i] as PdfCosStream).DecodedStream.CopyTo(decoded);
                text.Append(Encoding.ASCII.GetString(decoded.ToArray())).Append('\n');
            }
            return text.ToString();
        }

        private static PdfFixedDocument LoadedDocumentWithSquare(PdfColor color)
        {
            PdfFixedDocument document = new PdfFixedDocument();
            PdfPage page = new PdfPage();
            document.Pages.Add(page);
            page.Graphics.DrawRectangle(new PdfBrush(color), 10, 10, 50, 50);
            // The document is saved and built again from the saved bytes, so the tests work on a
            // loaded page rather than on one still being drawn.
            return new PdfFixedDocument(Saved(document));
        }

        [Fact]
        public void GrayTransformRewritesTheColoursOfALoadedPage()
        {
            PdfFixedDocument document = LoadedDocumentWithSquare(new PdfRgbColor(255, 0, 0));
            new PdfPageTransformer(document.Pages[0]).ApplyTransform(new PdfConvertToGrayTransform());

            string content = PageContent(new PdfFixedDocument(Saved(document)).Pages[0]);

            // In PDF content, rg sets an RGB fill colour and g sets a gray fill colour, so the red
            // square must now be painted with g alone.
            Assert.DoesNotContain(" rg", content);
            Assert.Contains(" g", content);

            // A compressed inline image is written back decoded, in gray.
            document = new PdfFixedDocument(Data("inline.pdf"));
            new PdfPageTransformer(document.Pages[0]).ApplyTransform(new PdfConvertToGrayTransform());

            content = PageContent(new PdfFixedDocument(Saved(document)).Pages[0]);

            // The inline image sits inside the content stream itself, so its colour space and its
            // missing /Filter show up in the page text.
            Assert.Contains("/ColorSpace /DeviceGray", content);
            Assert.DoesNotContain("/Filter", content);

            // An image stored with a PNG predictor is written back in plain Flate: each of its
            // pixels has equal red, green and blue, so each gray sample is that value.
            document = new PdfFixedDocument(Data("predictor.pdf"));
            new PdfPageTransformer(document.Pages[0]).ApplyTransform(new PdfConvertImagesToGrayTransform());

            PdfVisualImage image = new PdfContentExtractor(new PdfFixedDocument(Saved(document)).Pages[0]).ExtractImages(true).Single();
            MemoryStream samples = new MemoryStream();
            image.ImageStream.CopyTo(samples);
            // Twelve one-byte gray samples, read back from the image after the transform and a
            // save-and-load round.
            Assert.Equal(new byte[] { 0, 60, 120, 180, 20, 80, 140, 200, 40, 100, 160, 220 }, samples.ToArray());
        }

        [Fact]
        public void PdfAFormatterWritesTheConformanceOfALoadedDocument()
        {
            // PDF/A asks for metadata, and without an output profile for gray colours only.
            PdfFixedDocument document = LoadedDocumentWithSquare(new PdfGrayColor(0.5));
            document.XmpMetadata = new PdfXmpMetadata();
            document.DocumentInformation.Title = "Plan";
            MemoryStream output = new MemoryStream();
            // The formatter writes the PDF/A identification into the XMP metadata that was set on
            // the document above.
            PdfAFormatter.Save(document, output, PdfAFormat.PdfA1b);

            // ISO-8859-1 maps each byte to exactly one character, so binary parts of the file
            // cannot break the search for the XMP text.
            string text = Encoding.GetEncoding("iso-8859-1").GetString(output.ToArray());
            Assert.Contains("<pdfaid:part>1</pdfaid:part>", text);
            Assert.Contains("<pdfaid:conformance>B</pdfaid:conformance>", text);
        }

        [Fact]
        public void PdfAFormatterChecksAPageUnderANestedPageTreeNode()
        {
            // The page fills in RGB, and the document has no output intent.
            PdfFixedDocument document = new PdfFixedDocument(Data("pagetree.pdf"));
            document.XmpMetadata = new PdfXmpMetadata();

            // The formatter gathers its conformance errors into a single aggregate exception; the
            // test only needs the RGB error to be among them, which shows that the page under the
            // nested node was visited.
            PdfAAggregateException error = Assert.Throws<PdfAAggregateException>(() => PdfAFormatter.Save(document, new MemoryStream(), PdfAFormat.PdfA1b));

            Assert.Contains(error.InnerExceptions, e => e.ErrorCode == PdfAError.RgbCmykMixIsNotAllowed);
        }

        [Fact]
        public void PortfolioItemsReadBack()
        {
            PdfPortfolio portfolio = new PdfPortfolio();
            PdfPortfolioItem item = new PdfPortfolioItem();
            item.FileName = "plan.txt";
            item.Payload = Encoding.ASCII.GetBytes("chimney plan");
            // The time is given to the second, so it can be compared for equality after the item
            // is saved and read again.
            item.CreationDate = new System.DateTime(2020, 5, 4, 3, 2, 1);
            portfolio.Items.Add(item);

            PdfPortfolio loaded = new PdfPortfolio(Saved(portfolio));

            Assert.Equal("plan.txt", loaded.Items[0].FileName);
            Assert.Equal("chimney plan", Encoding.ASCII.GetString(loaded.Items[0].Payload));
            // Loading keeps the stored date.
            Assert.Equal(new System.DateTime(2020, 5, 4, 3, 2, 1), loaded.Items[0].CreationDate);
        }

        [Fact]
        public void PortfolioStartupDocumentClearedAfterLoadingStaysCleared()
        {
            PdfPortfolio portfolio = new PdfPortfolio();
            PdfPortfolioItem item = new PdfPortfolioItem();
            item.FileName = "plan.txt";
            item.Payload = Encoding.ASCII.GetBytes("chimney plan");
            portfolio.Items.Add(item);
            // The startup document refers to an item that is already in Items.
            portfolio.StartupDocument = item;
            PdfPortfolio loaded = new PdfPortfolio(Saved(portfolio));
            Assert.Equal("plan.txt", loaded.StartupDocument.FileName);

            // Clearing it on the loaded portfolio has to remove the stored entry, and the second
            // round trip shows that it is not read back.
            loaded.StartupDocument = null;

            Assert.Null(new PdfPortfolio(Saved(loaded)).StartupDocument);
        }

        [Fact]
        public void ComboBoxOfALoadedDocumentCentresItsCjkTextByTheFontsCapHeight()
        {
            PdfFixedDocument document = new PdfFixedDocument();
            PdfPage page = new PdfPage();
            document.Pages.Add(page);
            PdfComboBoxField stove = new PdfComboBoxField("Ofen");
            page.Fields.Add(stove);
            stove.Widgets[0].VisualRectangle = new PdfVisualRectangle(50, 50, 100, 20);
            (stove.Widgets[0] as PdfFieldWidget).Font = new PdfStandardFont(PdfStandardFontFace.SinoTypeSongLight, 10);
            stove.Items.Add(new PdfListItem("A", "A"));
            stove.Items.Add(new PdfListItem("B", "B"));
            stove.Value = "A";
            PdfComboBoxField loaded = new PdfFixedDocument(Saved(document)).Form.Fields["Ofen"] as PdfComboBoxField;

            // The value is changed on the field of the loaded document, so the appearance checked
            // below is the one produced after loading.
            loaded.Value = "B";

            // STSong-Light's cap height is 880, so 10-point text sits (20 - 8.8) / 2 up.
            MemoryStream appearance = new MemoryStream();
            ((loaded.Widgets[0].CosDictionary["/AP"] as PdfCosDictionary)["/N"] as PdfCosStream).DecodedStream.CopyTo(appearance);
            // The normal appearance stream (/AP /N) is decoded, and its text positioning operator
            // is searched for the vertical offset.
            Assert.Contains("2 5.6 Td", Encoding.ASCII.GetString(appearance.ToArray()));
        }

        [Fact]
        public void TheRectilinearMeasureOfALoadedViewportReadsItsNumberFormats()
        {
            PdfFixedDocument document = new PdfFixedDocument();
            PdfPage page = new PdfPage();
            document.Pages.Add(page);
            PdfRectilinearMeasure measure = new PdfRectilinearMeasure();
            measure.ScaleRatio = "1 in = 1 m";
            measure.X = new PdfNumberFormatCollection { new PdfNumberFormat { MeasureUnit = "m", ConversionFactor = 0.0254 } };
            // Distance shares the same collection as X, so both read-back collections have to
            // carry the one number format.
            measure.Distance = measure.X;
            page.Viewports = new PdfViewportCollection { new PdfViewport { Measure = measure } };

            PdfRectilinearMeasure loaded = new PdfFixedDocument(Saved(document)).Pages[0].Viewports[0].Measure as PdfRectilinearMeasure;

            Assert.Equal("m", loaded.X[0].MeasureUnit);
            Assert.Equal(0.0254, loaded.Distance[0].ConversionFactor);
        }

        [Fact]
        public void LayersOfALoadedDocument()
        {
            // Loaded as a document, the page exposes its optional content groups together with
            // their names and default states.
            PdfOptionalContentGroup layer = new PdfFixedDocument(Data("layers.pdf")).Pages[0].OptionalContentGroups[0];
            Assert.Equal("Chimneys", layer.Name);
            Assert.Equal(PdfOptionalContentGroupDefaultState.On, layer.DefaultState);

            PdfFile file = new PdfFile(Data("layers.pdf"));
            // PdfFile reads the same file at a lower level; a group name the page does not use,
            // such as Roofs, gives null.
            Assert.Equal(new[] { "Chimneys" }, file.ExtractPageOptionalContentGroupNames(0));
            Assert.NotNull(file.ExtractPageOptionalContentGroup(0, "Chimneys"));
            Assert.Null(file.ExtractPageOptionalContentGroup(0, "Roofs"));
        }
    }
}
