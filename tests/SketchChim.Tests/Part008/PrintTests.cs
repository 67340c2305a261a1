using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using MDPlattformAdapter;
using Mivoza.Pdf;
using Mivoza.Pdf.Content;
using SketchChim.PlatformAdapter;
using SketchChim.Start;
using SkiaSharp;
using Xamarin.Forms;
using Xunit;

namespace SketchChim.Tests.Part008
{
    /// <summary>
    /// Print: the print dialog's Print makes the object's PDF with its views and property tables
    /// (VMPrintWindow's CreateAsPDF, as the print command runs it); a view exported as an image.
    /// </summary>
    public class PrintTests
    {
        private static string ObjektFolder => Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SketchChim", "100002")).FullName;

        [Fact]
        public void PrintingInThePrintDialogMakesThePdfWithTheViewsAndThePropertyTables()
        {
            // The print settings as the dialog stores them: the PDF is not opened in a viewer.
            File.WriteAllText(Path.Combine(ObjektFolder, "..", "PrintSettings.json"), "{\"ShowGrundriss\":true,\"ShowAufriss\":true,\"ShowTabelle\":true,\"PdfAnzeigen\":false,\"DirectPrint\":false}");

            StartedProgram.Run(new[] { "100002" }, async host =>
            {
                // The object's folder as it was opened, without an earlier print.
                File.Delete(Path.Combine(ObjektFolder, "Sketch.pdf"));
                host.Data.VMmain.PrintWindowCommand.Execute(null);
                await WaitForBusy(BUSYCIRCLEID.CREATE_PDF);
            });

            var document = new PdfFixedDocument(File.OpenRead(Path.Combine(ObjektFolder, "Sketch.pdf")));
            var text = string.Join("\n", document.Pages.Cast<PdfPage>().Select(page => new PdfContentExtractor(page).ExtractText()));
            // The title and plan on the first page, the elevation on the second, then the tables.
            Assert.True(document.Pages.Count > 2);
            Assert.Single(new PdfContentExtractor(document.Pages[0]).ExtractImages(false));
            Assert.Single(new PdfContentExtractor(document.Pages[1]).ExtractImages(false));
            Assert.Contains("Objektnr.: 100002", text);
            Assert.Contains("Aufriss:", text);
            // The chimney's table: its name, its properties and their values.
            Assert.Contains("Rauchfang", text);
            Assert.Contains("Durchmesser1", text);
            Assert.Contains("Haupthaus", text);
            // The object's address from the database, chimney F2 and fireplace FS2 (its table
            // goes on on the next page) in their floor.
            Assert.Contains("Strasse Kaminweg\r\nHnr 3\r\nOrt Wien", text);
            Assert.Contains("Rauchfang F2\r\nGebäude Haupthaus\r\nStockwerk 1. OG", text);
            Assert.Contains("Feuerstätte FS2\r\nStockwerk 1. OG", text);
        }

        [Fact]
        public void TheViewIsExportedAsAnImage()
        {
            StartedProgram.Run(new[] { "100002" }, async host =>
            {
                // The user waits until the sketch is drawn in place.
                for (int i = 0; i < 300 && !(host.Data.VMmain.paintedView.BoundingBoxesCorrect && host.Data.VMmain.paintedView.AllTextDrawn); i++)
                    await Task.Delay(100);
                // The object's folder as it was opened, without an earlier image.
                File.Delete(Path.Combine(ObjektFolder, "Snapshot.png"));
                host.Data.VMmain.AsImageCommand.Execute(null);
                for (int i = 0; i < 50 && !File.Exists(Path.Combine(ObjektFolder, "Snapshot.png")); i++)
                    await Task.Delay(100);
            });

            using (var bitmap = SKBitmap.Decode(Path.Combine(ObjektFolder, "Snapshot.png")))
            {
                Assert.Equal(800, bitmap.Width);
                Assert.True(bitmap.Pixels.Distinct().Count() > 1);
            }
        }

        /// <summary>
        /// Waits for the busy state the program starts on its own thread, then for its end.
        /// </summary>
        private static async Task WaitForBusy(BUSYCIRCLEID id)
        {
            var view = (ConsoleViewDependency)DependencyService.Get<IViewDependency>();
            for (int i = 0; i < 50 && !view.IsBusyCircleActive(id); i++)
                await Task.Delay(100);
            Assert.True(await view.WaitWhileBusy(id, TimeSpan.FromMinutes(1)));
        }
    }
}
