/*
 * Reads sample PDFs from the Data folder and checks what the library gets out of them: pages,
 * document information, form fields, annotations, JavaScript, encryption, text with positions,
 * images, redaction and page-tree edits. Most tests change a loaded document, pass it through
 * SaveAndLoad and check the reloaded copy, so the saved bytes are what gets tested. Data returns a
 * new stream on each call, which lets a single test open the same file several times.
 */
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Mivoza.Pdf;
using Mivoza.Pdf.Actions;
using Mivoza.Pdf.Annotations;
using Mivoza.Pdf.Content;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core.Exceptions;
using Mivoza.Pdf.Forms;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.Redaction;
using Mivoza.Pdf.Transforms;
using Xunit;

namespace SketchChim.Tests.Part009Read
{
    public class ReadTests
    {
        /// <summary>
        /// CallerFilePath resolves the Data folder next to this source file, not next to the test
        /// binaries.
        /// </summary>
        private static MemoryStream Data(string name, [CallerFilePath] string file = "")
        {
            return new MemoryStream(File.ReadAllBytes(Path.Combine(Path.GetDirectoryName(file), "Data", name)));
        }

        private static PdfFixedDocument SaveAndLoad(PdfFixedDocument document)
        {
            MemoryStream saved = new MemoryStream();
            document.Save(saved);
            // The saved bytes are copied into a new stream that starts at position 0, which the
            // loading constructor reads from.
            return new PdfFixedDocument(new MemoryStream(saved.ToArray()));
        }

        /// <summary>
        /// The two files must give identical results for pages, title, field text, annotation and
        /// JavaScript, so each reader path is held to the same assertions.
        /// </summary>
        [Theory]
        [InlineData("form.pdf")]
        [InlineData("form-objstm.pdf")]
        public void LoadsPagesInformationFieldsAnnotationsAndJavaScript(string name)
        {
            PdfFixedDocument document = new PdfFixedDocument(Data(name));

            Assert.Single(document.Pages);
            Assert.Equal("Sweep form", document.DocumentInformation.Title);
            Assert.Equal("Meier", (document.Form.Fields["Name"] as PdfTextBoxField).Text);
            Assert.Contains(document.Pages[0].Annotations.OfType<PdfTextAnnotation>(), a => a.Contents == "Check the chimney");
            // A fresh stream from Data is needed here because the document above has already
            // consumed its own.
            Assert.Contains("app.alert", new PdfFile(Data(name)).ExtractJavaScriptFragments()["Init"].SourceCode);
        }

        [Fact]
        public void EditedAndAddedJavaScriptBlocksOfALoadedDocumentReadBackAfterSaving()
        {
            PdfFixedDocument document = new PdfFixedDocument(Data("form.pdf"));
            document.JavaScriptBlocks["Init"].SourceCode = "app.alert('Kehrtag');";
            PdfJavaScriptBlock added = new PdfJavaScriptBlock("app.beep(0);");
            document.JavaScriptBlocks.Add(added);

            // A block added without a name can still be found by the Name it carries after Add,
            // which is then used to look it up after reloading.
            Assert.Same(added, document.JavaScriptBlocks[added.Name]);
            PdfFixedDocument loaded = SaveAndLoad(document);
            Assert.Equal("app.alert('Kehrtag');", loaded.JavaScriptBlocks["Init"].SourceCode);
            Assert.Equal("app.beep(0);", loaded.JavaScriptBlocks[added.Name].SourceCode);
        }

        [Fact]
        public void FilledFieldsReadBackAfterSaving()
        {
            PdfFixedDocument document = new PdfFixedDocument(Data("form.pdf"));
            (document.Form.Fields["Name"] as PdfTextBoxField).Text = "Huber";
            (document.Form.Fields["Paid"] as PdfCheckBoxField).Checked = true;
            (document.Form.Fields["Fuel"] as PdfListBoxField).SelectedIndex = 2;

            PdfFixedDocument loaded = SaveAndLoad(document);

            Assert.Equal("Huber", (loaded.Form.Fields["Name"] as PdfTextBoxField).Text);
            Assert.True((loaded.Form.Fields["Paid"] as PdfCheckBoxField).Checked);
            Assert.Equal("Wood", (loaded.Form.Fields["Fuel"] as PdfListBoxField).SelectedItem.Value);
        }

        [Fact]
        public void HiddenFieldIsLeftOutWhenTheFieldsAreFlattened()
        {
            PdfFixedDocument document = new PdfFixedDocument(Data("form.pdf"));
            (document.Form.Fields["Name"].Widgets[0] as PdfFieldWidget).Visibility = PdfFieldWidgetVisibility.Hidden;
            document.Form.FlattenFields();

            string text = new PdfContentExtractor(SaveAndLoad(document).Pages[0]).ExtractText();

            Assert.DoesNotContain("Meier", text);
            Assert.Contains("Gas", text);
        }

        [Fact]
        public void ExtractedPageCarriesItsContentAndFieldsIntoANewDocument()
        {
            // The page is taken out of its file and added to a new document, which must then write
            // both its content and its fields.
            PdfPage page = new PdfFile(Data("form.pdf")).ExtractPage(0);
            PdfFixedDocument document = new PdfFixedDocument();
            document.Pages.Add(page);

            PdfFixedDocument loaded = SaveAndLoad(document);

            Assert.NotNull(loaded.Pages[0].Fields["Name"]);
            Assert.Contains("Hello Chimney", new PdfContentExtractor(loaded.Pages[0]).ExtractText());
        }

        [Fact]
        public void FormDataExportedAsFdfFillsTheFormAgain()
        {
            PdfFixedDocument document = new PdfFixedDocument(Data("form.pdf"));
            (document.Form.Fields["Name"] as PdfTextBoxField).Text = "Huber";
            MemoryStream fdf = new MemoryStream();
            // The third argument names the PDF file that the exported FDF refers to.
            document.Form.ExportData(fdf, PdfFormDataFormat.FDF, "form.pdf");

            PdfFixedDocument other = new PdfFixedDocument(Data("form.pdf"));
            // The import goes into a second, separately loaded copy, so the value can only come
            // from the FDF bytes.
            other.Form.ImportData(new MemoryStream(fdf.ToArray()), PdfFormDataFormat.FDF);

            Assert.Equal("Huber", (other.Form.Fields["Name"] as PdfTextBoxField).Text);
        }

        [Fact]
        public void CheckedAppearanceOfAnExportValueWithASpaceIsTheOnState()
        {
            PdfFixedDocument document = new PdfFixedDocument();
            PdfPage page = new PdfPage();
            document.Pages.Add(page);
            PdfCheckBoxField field = new PdfCheckBoxField("Bezahlt");
            page.Fields.Add(field);
            PdfCheckWidget widget = field.Widgets[0] as PdfCheckWidget;
            // An export value with a space is used as the name of the on state, so the /AS and /AP
            // /N keys after reloading must both be that name.
            widget.ExportValue = "Ja bitte";
            widget.CheckedStateNormalAppearance = new PdfAnnotationAppearance(15, 15);
            field.Checked = true;

            PdfCosDictionary loaded = SaveAndLoad(document).Pages[0].Annotations[0].CosDictionary;

            // ToString of the read-back name gives the leading slash and the space as plain
            // characters.
            Assert.Equal("/Ja bitte", loaded["/AS"].ToString());
            Assert.Contains("/Ja bitte", ((loaded["/AP"] as PdfCosDictionary)["/N"] as PdfCosDictionary).Keys);
        }

        [Theory]
        [InlineData("form-aes.pdf")]
        [InlineData("form-xmp-aes256.pdf")]
        public void EncryptedFileOpensOnlyWithItsPassword(string name)
        {
            // The same file opens with the user password and throws a dedicated exception type for
            // a wrong one.
            Assert.Equal("Meier", (new PdfFixedDocument(Data(name), "user").Form.Fields["Name"] as PdfTextBoxField).Text);
            Assert.Throws<PdfInvalidPasswordException>(() => new PdfFixedDocument(Data(name), "wrong"));
        }

        [Fact]
        public void Aes256PasswordIsPreparedBeforeItIsChecked()
        {
            // Full-width letters fold to "user" and the soft hyphen is dropped (SASLprep).
            Assert.Equal("Meier", (new PdfFixedDocument(Data("form-xmp-aes256.pdf"), "\uFF55\uFF53\uFF45\u00AD\uFF52").Form.Fields["Name"] as PdfTextBoxField).Text);
        }

        [Fact]
        public void EncryptedFileKeepsItsOpenActionAndCompressedXmpWhenSavedAgain()
        {
            // The document is loaded with its password and then saved and loaded again without
            // one.
            PdfFixedDocument loaded = SaveAndLoad(new PdfFixedDocument(Data("form-xmp-aes256.pdf"), "user"));

            Assert.Equal("app.alert('open');", (loaded.OpenAction as PdfJavaScriptAction).Script);
            Assert.Contains("Sweep form", loaded.XmpMetadata.Metadata);
        }

        [Fact]
        public void BrokenCrossReferenceIsRebuiltFromTheObjectsAndNoTrailerIsInvalidData()
        {
            // A file with a broken cross-reference table still opens, while bytes with no PDF
            // structure at all throw PdfInvalidDataException.
            Assert.Equal("Meier", (new PdfFixedDocument(Data("form-broken.pdf")).Form.Fields["Name"] as PdfTextBoxField).Text);
            Assert.Throws<PdfInvalidDataException>(() => new PdfFixedDocument(new MemoryStream(Encoding.ASCII.GetBytes("Kein PDF"))));
        }

        [Fact]
        public void TextWithPositionsImagesAndSearch()
        {
            PdfContentExtractor extractor = new PdfContentExtractor(new PdfFixedDocument(Data("form.pdf")).Pages[0]);

            PdfTextFragment fragment = extractor.ExtractTextFragments().Single();
            Assert.Equal("Hello Chimney", fragment.Text);
            // The third argument rounds both values to one decimal place before comparing them.
            Assert.Equal(20, fragment.FragmentCorners[0].X, 1);
            Assert.Equal(50, fragment.FragmentCorners[0].Y, 1);
            PdfVisualImage image = extractor.ExtractImages(true).Single();
            Assert.Equal(2, image.Width);
            // The search is given lower-case text and still matches the page's "Hello Chimney"
            // once.
            Assert.Single(extractor.SearchText("chimney"));
        }

        [Fact]
        public void ImageWithAPredictorDecodesAgain()
        {
            PdfContentExtractor extractor = new PdfContentExtractor(new PdfFixedDocument(Data("predictor.pdf")).Pages[0]);
            MemoryStream first = new MemoryStream();
            MemoryStream second = new MemoryStream();

            // Extracting and saving the same image twice must give equal PNG bytes, so decoding
            // the predicted image the first time must leave the stored data readable for the
            // second pass.
            extractor.ExtractImages(true).Single().Save(first, PdfVisualImageSaveFormat.Png);
            extractor.ExtractImages(true).Single().Save(second, PdfVisualImageSaveFormat.Png);

            Assert.Equal(first.ToArray(), second.ToArray());
        }

        [Fact]
        public void CompositeFontTextIsReadThroughItsToUnicodeMap()
        {
            Assert.Equal("Ruvv", new PdfContentExtractor(new PdfFixedDocument(Data("tounicode.pdf")).Pages[0]).ExtractText());
        }

        [Fact]
        public void TextIsReadThroughDifferencesOnABaseEncodingWithoutATable()
        {
            Assert.Equal("Kehr", new PdfContentExtractor(new PdfFixedDocument(Data("baseencoding.pdf")).Pages[0]).ExtractText());
        }

        [Fact]
        public void StringsLongerThanTheTokenBufferLeaveTheFollowingTextReadable()
        {
            // Lines of extracted text are separated by CRLF, so splitting on it gives each line of
            // the page.
            string[] lines = new PdfContentExtractor(new PdfFixedDocument(Data("longstrings.pdf")).Pages[0]).ExtractText().Split(new[] { "\r\n" }, System.StringSplitOptions.None);

            // Exactly four lines show that the long strings neither swallowed nor split the short
            // lines after them.
            Assert.Equal(4, lines.Length);
            Assert.StartsWith("xxxx", lines[0]);
            Assert.Equal("Nord", lines[1]);
            Assert.StartsWith("yyyy", lines[2]);
            Assert.Equal("Sued", lines[3]);
        }

        [Fact]
        public void FilledFieldIsWrittenThroughItsFontsDifferencesWhichLeaveOtherFontsAlone()
        {
            PdfFixedDocument form = new PdfFixedDocument(Data("differences.pdf"));
            (form.Form.Fields["Name"] as PdfTextBoxField).Text = "Kehr";
            // Flattening writes the filled text into the page through the field's font, which
            // carries a Differences encoding.
            form.Form.FlattenFields();
            PdfFixedDocument document = new PdfFixedDocument();
            document.Pages.Add(new PdfPage());
            // A plain Helvetica page acts as a second check: its text must still read as Kehr,
            // showing that the Differences were applied only to their own font.
            document.Pages[0].Graphics.DrawString("Kehr", new PdfStandardFont(PdfStandardFontFace.Helvetica, 12), new PdfBrush(), 20, 20);

            Assert.Equal("Kehr", new PdfContentExtractor(SaveAndLoad(form).Pages[0]).ExtractText());
            Assert.Equal("Kehr", new PdfContentExtractor(SaveAndLoad(document).Pages[0]).ExtractText());
        }

        [Fact]
        public void TextUnderConcatenatedMatricesIsPlacedByTheirProduct()
        {
            PdfTextFragment fragment = new PdfContentExtractor(new PdfFixedDocument(Data("matrix.pdf")).Pages[0]).ExtractTextFragments().Single();

            // The expected corner is where the text lands after every concatenated matrix has been
            // applied.
            Assert.Equal(120, fragment.FragmentCorners[0].X, 1);
            Assert.Equal(160, fragment.FragmentCorners[0].Y, 1);
        }

        [Fact]
        public void TextAfterHorizontallyScaledTextStartsWhereThatEnds()
        {
            // Helvetica A and B are 667 wide: at size 10 and 50% scaling "AB" ends at 26.67, and
            // the TJ adjustment of -1000 after it adds 5 more.
            PdfTextFragment[] fragments = new PdfContentExtractor(new PdfFixedDocument(Data("hscale.pdf")).Pages[0]).ExtractTextFragments().ToArray();

            // The page shows AB and CD twice; fragments[1] is the CD with no adjustment before it,
            // and fragments[3] is the CD after the TJ adjustment.
            Assert.Equal(new[] { "AB", "CD", "AB", "CD" }, fragments.Select(f => f.Text));
            Assert.Equal(26.67, fragments[1].FragmentCorners[0].X, 2);
            Assert.Equal(31.67, fragments[3].FragmentCorners[0].X, 2);
        }

        [Theory]
        [InlineData(0, 70)]
        [InlineData(1, 20)]
        [InlineData(2, 70)]
        public void LayerTextIsCopiedWhereThePageShowsIt(int page, double x)
        {
            // Page 1 opens the layer after 20 100 Td inside BT under 1 0 0 1 50 0 cm; page 2 after
            // a Flate-compressed inline image of 10 x 10 RGB pixels; page 3 under 1 0 0 1 50 0 cm
            // and 1 0 0 1 0 10 cm, each after a q.
            PdfFixedDocument document = new PdfFixedDocument();
            document.Pages.Add(new PdfPage());
            // The layer of the chosen source page is drawn as a form XObject, so the extracted x
            // shows whether the matrices, the BT and the inline image in front of it were taken
            // into account.
            document.Pages[0].Graphics.DrawFormXObject(new PdfFile(Data("layerpages.pdf")).ExtractPageOptionalContentGroup(page, "Chimneys"), 0, 0, 300, 200);

            PdfTextFragment fragment = new PdfContentExtractor(SaveAndLoad(document).Pages[0]).ExtractTextFragments().Single();
            Assert.Equal("Layer text", fragment.Text);
            Assert.Equal(x, fragment.FragmentCorners[0].X, 1);
        }

        [Fact]
        public void RedactedTextIsGoneFromTheSavedFile()
        {
            PdfFixedDocument document = new PdfFixedDocument(Data("form.pdf"));
            PdfContentRedactor redactor = new PdfContentRedactor(document.Pages[0]);
            redactor.BeginRedaction();
            // The area runs from y 30 to y 60 and covers the line whose first corner is at y 50.
            redactor.RedactArea(new PdfVisualRectangle(0, 30, 300, 30));
            redactor.ApplyRedaction();

            PdfFixedDocument loaded = SaveAndLoad(document);

            Assert.DoesNotContain("Hello", new PdfContentExtractor(loaded.Pages[0]).ExtractText());

            // Its second line is shown with ', its third under a text matrix scaled by 10 with a
            // 1 point font; the third is redacted on the saved and loaded page, whose content
            // streams are read joined: the " 12" after each redacted word stays where it was.
            document = new PdfFixedDocument(Data("redact.pdf"));
            // Here RedactArea is called without BeginRedaction and ApplyRedaction, and its effect
            // is still checked after saving.
            new PdfContentRedactor(document.Pages[0]).RedactArea(new PdfVisualRectangle(15, 52, 72, 12));
            document = SaveAndLoad(document);
            // The second area is redacted only after a save-and-load round, so it acts on the page
            // rewritten by the first redaction.
            new PdfContentRedactor(document.Pages[0]).RedactArea(new PdfVisualRectangle(15, 110, 72, 12));

            PdfTextFragment[] kept = new PdfContentExtractor(SaveAndLoad(document).Pages[0]).ExtractTextFragments().ToArray();
            Assert.Equal(new[] { "Kehrbezirk Nord", " 12", " 12" }, kept.Select(f => f.Text));
            // Both kept fragments start at the same x, so each redacted word still advances the
            // text position by its width.
            Assert.Equal(89.48, kept[1].FragmentCorners[0].X, 2);
            Assert.Equal(62, kept[1].FragmentCorners[0].Y, 2);
            Assert.Equal(89.48, kept[2].FragmentCorners[0].X, 2);
            Assert.Equal(120, kept[2].FragmentCorners[0].Y, 2);
        }

        [Fact]
        public void FormStoredWithAPredictorKeepsItsOtherTextWhenRedactedOrTransformed()
        {
            // The form's content is one PNG row (tag 0, no prediction) under Flate, as some
            // writers store it; redaction and the gray transform both write it back plain Flate.
            PdfFixedDocument document = new PdfFixedDocument();
            document.Pages.Add(new PdfPage());
            PdfFormXObject form = new PdfFormXObject(250, 40);
            PdfStandardFont font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 12);
            form.Graphics.DrawString("Kehrbuch", font, new PdfBrush(new PdfRgbColor(255, 0, 0)), 0, 10);
            form.Graphics.DrawString("Nord", font, new PdfBrush(new PdfRgbColor(255, 0, 0)), 150, 10);
            PdfCosStream stream = (PdfCosStream)form.CosDictionary;
            MemoryStream row = new MemoryStream();
            // Tag byte 0 opens the single PNG row; the content bytes follow unchanged.
            row.WriteByte(0);
            // The drawn content leaves the stream positioned at its end, so it has to be rewound
            // before it is copied.
            stream.InternalStream.Position = 0;
            stream.InternalStream.CopyTo(row);
            stream.InternalStream = new PdfBlockStream();
            stream.InternalStream.Write(row.ToArray(), 0, (int)row.Length);
            // The rewritten row replaces the internal stream before compression, so the Flate data
            // holds the tag byte too.
            form.Graphics.CompressAndClose();
            PdfCosDictionary parameters = new PdfCosDictionary();
            parameters["/Predictor"] = new PdfCosNumber(12);
            // With the default of one colour and 8 bits per component, a PNG row is Columns bytes
            // plus the tag byte, so row.Length - 1 makes the whole content a single row.
            parameters["/Columns"] = new PdfCosNumber(row.Length - 1);
            stream["/DecodeParms"] = parameters;
            document.Pages[0].Graphics.DrawFormXObject(form, 20, 20, 250, 40);

            PdfFixedDocument redacted = SaveAndLoad(document);
            Assert.Equal("Kehrbuch Nord", new PdfContentExtractor(redacted.Pages[0]).ExtractText());
            // The area starts at x 15 and spans 100 points, so it covers Kehrbuch, drawn at x 20,
            // but not Nord, drawn 150 points further right.
            new PdfContentRedactor(redacted.Pages[0]).RedactArea(new PdfVisualRectangle(15, 20, 100, 40));
            // The gray copy is loaded from the unredacted document, so the two checks do not
            // affect each other.
            PdfFixedDocument gray = SaveAndLoad(document);
            new PdfPageTransformer(gray.Pages[0]).ApplyTransform(new PdfConvertToGrayTransform());

            string kept = new PdfContentExtractor(SaveAndLoad(redacted).Pages[0]).ExtractText();
            Assert.DoesNotContain("Kehrbuch", kept);
            Assert.Contains("Nord", kept);
            Assert.Equal("Kehrbuch Nord", new PdfContentExtractor(SaveAndLoad(gray).Pages[0]).ExtractText());
        }

        [Fact]
        public void PageReplacedInANestedPageTreeTakesTheOldPagesPlace()
        {
            // pagetree.pdf holds its page under an intermediate node; a second page joins it there.
            PdfFixedDocument document = new PdfFixedDocument(Data("pagetree.pdf"));
            // Add places the new page under the same intermediate node as the existing page.
            PdfPage added = document.Pages.Add();
            added.Graphics.DrawString("Zwei", new PdfStandardFont(PdfStandardFontFace.Helvetica, 12), new PdfBrush(new PdfRgbColor(0, 0, 0)), 20, 20);
            PdfPage replacement = new PdfPage();
            replacement.Graphics.DrawString("Eins", new PdfStandardFont(PdfStandardFontFace.Helvetica, 12), new PdfBrush(new PdfRgbColor(0, 0, 0)), 20, 20);
            // Assigning at index 0 puts the replacement where the old page was, and the page added
            // above stays second.
            document.Pages[0] = replacement;

            PdfFixedDocument loaded = SaveAndLoad(document);

            Assert.Equal(2, loaded.Pages.Count);
            Assert.Equal("Eins", new PdfContentExtractor(loaded.Pages[0]).ExtractText());
            Assert.Equal("Zwei", new PdfContentExtractor(loaded.Pages[1]).ExtractText());
        }

        [Fact]
        public void FaxImageKeepsItsPixelsOutsideTheRedactedArea()
        {
            // A 77 x 23 group 4 image with BlackIs1 left at false, whose top left corner is
            // redacted: the rows below the area keep their pixels.
            PdfFixedDocument document = new PdfFixedDocument();
            document.Pages.Add(new PdfPage());
            PdfRawImage image = new PdfRawImage(new MemoryStream(new byte[1]));
            image.Width = 77;
            image.Height = 23;
            image.BitsPerComponent = 1;
            image.ColorSpace = new PdfGrayColorSpace();
            PdfCosStream stream = (PdfCosStream)image.CosDictionary;
            stream.Stream = Data("ccitt-g4.bin").ToArray();
            stream["/Filter"] = new PdfCosName("/CCITTFaxDecode");
            PdfCosDictionary parameters = new PdfCosDictionary();
            parameters["/K"] = new PdfCosNumber(-1);
            parameters["/Columns"] = new PdfCosNumber(77);
            stream["/DecodeParms"] = parameters;
            document.Pages[0].Graphics.DrawImage(image, 0, 0, 77, 23);
            // The image is redacted on a loaded page, so it is read back from the saved file
            // through its CCITT filter.
            document = SaveAndLoad(document);
            new PdfContentRedactor(document.Pages[0]).RedactArea(new PdfVisualRectangle(0, 0, 10, 10));

            // The image is the only entry under /XObject after redaction, which is why Single
            // finds it.
            PdfCosDictionary images = (SaveAndLoad(document).Pages[0].CosDictionary["/Resources"] as PdfCosDictionary)["/XObject"] as PdfCosDictionary;
            MemoryStream decoded = new MemoryStream();
            (images[images.Keys.Single()] as PdfCosStream).DecodedStream.CopyTo(decoded);
            // Rows are 10 bytes; the last 3 bits of each are padding.
            System.Func<byte[], int[]> lowerRows = rows => rows.Select((b, i) => i % 10 == 9 ? b & 0xF8 : b).Skip(12 * 10).ToArray();
            Assert.Equal(lowerRows(Data("ccitt-expected.bin").ToArray()), lowerRows(decoded.ToArray()));
        }

        [Fact]
        public void TextDrawnOnAPageLoadedAgainIsRedactedAndTheRedactionAnnotationRemoved()
        {
            // Saved and loaded twice, the page's content is many streams that are read joined.
            PdfFixedDocument document = SaveAndLoad(new PdfFixedDocument(Data("redact.pdf")));
            PdfPage page = document.Pages[0];
            page.Graphics.DrawString("Schornstein", new PdfStandardFont(PdfStandardFontFace.Helvetica, 12), new PdfBrush(new PdfRgbColor(0, 0, 0)), 20, 180);
            PdfRedactionAnnotation annotation = new PdfRedactionAnnotation();
            page.Annotations.Add(annotation);
            annotation.VisualRectangle = new PdfVisualRectangle(10, 170, 200, 20);
            // RedactAnnotations removes the content under each redaction annotation and then the
            // annotation itself, as the final assertions check.
            new PdfContentRedactor(page).RedactAnnotations();

            PdfFixedDocument loaded = SaveAndLoad(document);

            Assert.DoesNotContain("Schornstein", new PdfContentExtractor(loaded.Pages[0]).ExtractText());
            // Text outside the annotation's area, drawn before the two earlier round trips, must
            // survive.
            Assert.Contains("Kehrbezirk Nord", new PdfContentExtractor(loaded.Pages[0]).ExtractText());
            Assert.Empty(loaded.Pages[0].Annotations);
        }
    }
}
