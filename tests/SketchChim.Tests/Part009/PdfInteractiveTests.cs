/*
 * Tests interactive PDF features by building documents, saving them with PdfTestFiles.SaveToText
 * and either searching the file text or loading it back through the private Load helper. They
 * cover annotations, actions, outlines, attachments and metadata, scripts replaced before saving,
 * same-named form fields across pages, named destinations renamed after being added, FDF import of
 * field flags, list selection, push-button appearances and 3D backgrounds. ImportFdf wraps the
 * given field dictionaries in a one-object FDF file, so the flag tests import straight into a
 * document without saving it first.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Mivoza.Pdf;
using Mivoza.Pdf.Actions;
using Mivoza.Pdf.Annotations;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Destinations;
using Mivoza.Pdf.Forms;
using Mivoza.Pdf.Graphics;
using Xunit;

namespace SketchChim.Tests.Part009
{
    public class PdfInteractiveTests
    {
        [Fact]
        public void WritesAnnotationsActionsOutlineAttachmentMetadataViewerPreferencesAndOutputIntents()
        {
            PdfFixedDocument document = new PdfFixedDocument();
            PdfPage first = new PdfPage();
            PdfPage second = new PdfPage();
            document.Pages.Add(first);
            document.Pages.Add(second);

            // The GoTo action points at the second page object itself, and the link is added to
            // its page before its rectangle and action are set.
            PdfGoToAction goTo = new PdfGoToAction();
            goTo.Destination = new PdfPageDirectDestination { Page = second };
            PdfLinkAnnotation link = new PdfLinkAnnotation();
            first.Annotations.Add(link);
            link.VisualRectangle = new PdfVisualRectangle(50, 50, 100, 20);
            link.Action = goTo;
            PdfTextAnnotation note = new PdfTextAnnotation();
            first.Annotations.Add(note);
            note.Author = "Kaminkehrer";

            PdfJavaScriptAction script = new PdfJavaScriptAction();
            script.Script = "app.alert('Hallo');";
            document.OpenAction = script;
            PdfOutlineItem chapter = new PdfOutlineItem();
            chapter.Title = "Grundriss";
            chapter.Destination = new PdfPageNumberDestination { PageNumber = 0 };
            // The child outline item is given only a title.
            chapter.Items.Add(new PdfOutlineItem { Title = "Aufriss" });
            document.Outline.Add(chapter);

            // The attachment's payload is the ASCII bytes of the text "data.sc".
            PdfDocumentFileAttachment attachment = new PdfDocumentFileAttachment(Encoding.ASCII.GetBytes("data.sc"));
            attachment.FileName = "data.sc";
            document.FileAttachments.Add(attachment);
            document.DocumentInformation.Title = "Objekt 4711";
            document.XmpMetadata = new PdfXmpMetadata();
            document.ViewerPreferences = new PdfViewerPreferences { DisplayDocumentTitle = true };
            document.OutputIntents = new PdfOutputIntentCollection();
            document.OutputIntents.Add(new PdfOutputIntent { OutputConditionIdentifier = "sRGB" });

            string file = PdfTestFiles.SaveToText(document);
            // The saved text is turned back into bytes with the same ISO 8859-1 encoding, which
            // maps each char to its original byte, so the loaded file is the one that was written.
            PdfFixedDocument loaded = new PdfFixedDocument(new MemoryStream(Encoding.GetEncoding("iso-8859-1").GetBytes(file)));

            Assert.Contains("/Subtype /Link", file);
            Assert.Contains("/S /GoTo", file);
            // A destination given no position keeps the viewer's (null); the link's empty
            // appearance is flate data with its one final block.
            Assert.Contains("/XYZ null null null", file);
            Assert.DoesNotContain("x\u009c\0\0\0\u0001", file, StringComparison.Ordinal);
            Assert.Contains("/Subtype /Text", file);
            Assert.Contains("/S /JavaScript", file);
            Assert.Contains("app.alert", file);
            Assert.Contains("/Type /Outlines", file);
            Assert.Contains("(Grundriss)", file);
            Assert.Contains("(Aufriss)", file);
            Assert.Contains("/EmbeddedFiles", file);
            Assert.Contains("(Objekt 4711)", file);
            Assert.Contains("/Type /Metadata", file);
            Assert.Contains("/DisplayDocTitle true", file);
            // The output intent is checked on the loaded document, as a value read back rather
            // than a text match.
            Assert.Equal("sRGB", loaded.OutputIntents[0].OutputConditionIdentifier);
        }

        [Fact]
        public void AShortScriptThatReplacesALongOneReadsBackAfterSaving()
        {
            PdfFixedDocument document = new PdfFixedDocument();
            document.Pages.Add(new PdfPage());
            PdfJavaScriptAction script = new PdfJavaScriptAction();
            // Script is set twice, the longer text first, so the saved action must hold only the
            // shorter second script with nothing left over from the first.
            script.Script = "this.getField('Kehrbezirk').value = 'Nord';";
            script.Script = "app.alert('Hallo');";
            document.OpenAction = script;

            string file = PdfTestFiles.SaveToText(document);
            PdfFixedDocument loaded = new PdfFixedDocument(new MemoryStream(Encoding.GetEncoding("iso-8859-1").GetBytes(file)));

            // The as cast gives null if the open action loads as another action type, and the test
            // then fails on reading Script.
            Assert.Equal("app.alert('Hallo');", (loaded.OpenAction as PdfJavaScriptAction).Script);

            // The same for a document-level script block.
            document = new PdfFixedDocument();
            document.Pages.Add(new PdfPage());
            // The block is built with the longer source and then given the shorter one; after
            // loading it is found by its Name.
            PdfJavaScriptBlock block = new PdfJavaScriptBlock("this.getField('Kehrbezirk').value = 'Nord';");
            block.Name = "Init";
            block.SourceCode = "app.alert('Hallo');";
            document.JavaScriptBlocks.Add(block);

            file = PdfTestFiles.SaveToText(document);
            loaded = new PdfFixedDocument(new MemoryStream(Encoding.GetEncoding("iso-8859-1").GetBytes(file)));

            Assert.Equal("app.alert('Hallo');", loaded.JavaScriptBlocks["Init"].SourceCode);
        }

        [Fact]
        public void AttachmentDatesAreKeptWhenTheDocumentIsLoaded()
        {
            PdfFixedDocument document = new PdfFixedDocument();
            document.Pages.Add(new PdfPage());
            PdfDocumentFileAttachment attachment = new PdfDocumentFileAttachment(Encoding.ASCII.GetBytes("data.sc"));
            attachment.FileName = "data.sc";
            // DateTime equality compares ticks and ignores Kind, so the loaded dates only need the
            // same date and time to the second.
            attachment.CreationDate = new DateTime(2020, 5, 4, 3, 2, 1);
            attachment.ModifyDate = new DateTime(2021, 6, 5, 4, 3, 2);
            document.FileAttachments.Add(attachment);

            string file = PdfTestFiles.SaveToText(document);
            PdfDocumentFileAttachment loaded = new PdfFixedDocument(new MemoryStream(Encoding.GetEncoding("iso-8859-1").GetBytes(file))).FileAttachments[0];

            Assert.Equal(new DateTime(2020, 5, 4, 3, 2, 1), loaded.CreationDate);
            Assert.Equal(new DateTime(2021, 6, 5, 4, 3, 2), loaded.ModifyDate);
        }

        [Fact]
        public void ADefaultValueEqualToTheCurrentValueIsStored()
        {
            PdfFixedDocument document = new PdfFixedDocument();
            PdfPage page = new PdfPage();
            document.Pages.Add(page);
            PdfComboBoxField stove = new PdfComboBoxField("Ofen");
            page.Fields.Add(stove);
            stove.Items.Add(new PdfListItem("Kachelofen", "Kachelofen"));
            stove.Value = "Kachelofen";

            // DefaultValue is set to the very string in Value; the test checks it is still written
            // when it equals the current value.
            stove.DefaultValue = stove.Value;

            Assert.Equal("Kachelofen", Load(document).Form.Fields["Ofen"].DefaultValue);
        }

        [Fact]
        public void AFieldOfAnAddedPageNamedLikeADocumentFieldStaysOutOfTheForm()
        {
            PdfFixedDocument document = new PdfFixedDocument();
            PdfPage first = new PdfPage();
            document.Pages.Add(first);
            first.Fields.Add(new PdfTextBoxField("Name"));
            PdfPage second = new PdfPage();
            PdfTextBoxField own = new PdfTextBoxField("Name");
            // The second page's field is added to that page before the page joins the document.
            second.Fields.Add(own);

            // Adding the page merges its field into the document's field of the same name, as the
            // two widgets on the loaded field show.
            document.Pages.Add(second);
            // Its widget now belongs to the document field, so renaming it touches no form field.
            own.Name = "Kopie";

            // Form is null because own is not a form field any more; after the rename the loaded
            // form still holds just one field, still named Name.
            Assert.Null(own.Form);
            PdfField loaded = Assert.Single(Load(document).Form.Fields);
            Assert.Equal("Name", loaded.Name);
            Assert.Equal(2, loaded.Widgets.Count);
        }

        [Fact]
        public void NamedDestinationsRenamedOrClearedAfterAddingAreSavedUnderTheirNewNames()
        {
            PdfFixedDocument document = new PdfFixedDocument();
            PdfPage page = new PdfPage();
            document.Pages.Add(page);
            PdfNamedDestination roof = new PdfNamedDestination { Name = "Dach", Destination = new PdfPageDirectDestination { Page = page } };
            PdfNamedDestination stove = new PdfNamedDestination { Name = "Ofen", Destination = new PdfPageDirectDestination { Page = page } };
            document.NamedDestinations.Add(roof);
            document.NamedDestinations.Add(stove);

            // Both names change after Add, so the collection must save the names they hold at save
            // time; stove's name is cleared to null.
            roof.Name = "Anhang";
            stove.Name = null;
            PdfNamedDestinationCollection loaded = Load(document).NamedDestinations;

            // The test relies on the loaded order: the cleared destination first, with a name
            // equal to stove.Name, then Anhang.
            Assert.Equal(2, loaded.Count);
            Assert.Equal("Anhang", loaded[1].Name);
            Assert.Equal(stove.Name, loaded[0].Name);
        }

        private static PdfFixedDocument Load(PdfFixedDocument document)
        {
            // SaveToText gives one char per byte and ISO 8859-1 turns it back into the same bytes,
            // so the new document parses the file exactly as saved.
            return new PdfFixedDocument(new MemoryStream(Encoding.GetEncoding("iso-8859-1").GetBytes(PdfTestFiles.SaveToText(document))));
        }

        private static void ImportFdf(PdfFixedDocument document, string fields)
        {
            // fields is spliced unchanged into the /Fields array, so callers pass one or more
            // field dictionaries named by /T; the trailer's /Root points at the file's only
            // object.
            string fdf = "%FDF-1.2\n1 0 obj\n<< /FDF << /Fields [ " + fields + " ] >> >>\nendobj\ntrailer\n<< /Root 1 0 R >>\n%%EOF\n";
            document.Form.ImportData(new MemoryStream(Encoding.ASCII.GetBytes(fdf)), PdfFormDataFormat.FDF);
        }

        [Fact]
        public void ImportedFdfValuesWithoutFlagEntriesKeepTheFieldFlags()
        {
            PdfFixedDocument document = new PdfFixedDocument();
            PdfPage page = new PdfPage();
            document.Pages.Add(page);
            PdfTextBoxField name = new PdfTextBoxField("Name");
            page.Fields.Add(name);
            name.ReadOnly = true;
            name.Multiline = true;

            // The entry has only T and V, so the text changes while the read-only and multiline
            // flags set beforehand are kept.
            ImportFdf(document, "<< /T (Name) /V (Huber) >>");

            Assert.Equal("Huber", name.Text);
            Assert.True(name.ReadOnly);
            Assert.True(name.Multiline);
        }

        [Fact]
        public void ImportedSetAndClearFlagEntriesChangeOnlyTheirBits()
        {
            PdfFixedDocument document = new PdfFixedDocument();
            PdfPage page = new PdfPage();
            document.Pages.Add(page);
            PdfCheckBoxField paid = new PdfCheckBoxField("Bezahlt");
            page.Fields.Add(paid);
            paid.ReadOnly = true;
            paid.Required = true;
            PdfCheckBoxField signed = new PdfCheckBoxField("Unterschrieben");
            page.Fields.Add(signed);
            signed.Required = true;
            PdfComboBoxField stove = new PdfComboBoxField("Ofen");
            page.Fields.Add(stove);
            stove.Editable = true;
            stove.Sort = true;
            PdfRadioButtonField fuel = new PdfRadioButtonField("Brennstoff");
            page.Fields.Add(fuel);
            fuel.NoToggleToOff = true;

            // ClrFf 1 and SetFf 1 touch only read-only; SetFf 2 only required.
            ImportFdf(document, "<< /T (Bezahlt) /ClrFf 1 >> << /T (Unterschrieben) /SetFf 1 >> << /T (Ofen) /SetFf 2 /ClrFf 1 >> << /T (Brennstoff) /SetFf 2 >>");

            Assert.False(paid.ReadOnly);
            Assert.True(paid.Required);
            // Export stays true: clearing read-only must not also set the no-export flag.
            Assert.True(paid.Export);
            Assert.True(signed.ReadOnly);
            Assert.True(signed.Required);
            Assert.True(stove.Required);
            Assert.True(stove.Editable);
            Assert.True(stove.Sort);
            // CommitOnSelectionChange was never set and no entry names it, so it stays false.
            Assert.False(stove.CommitOnSelectionChange);
            Assert.True(fuel.Required);
            Assert.True(fuel.NoToggleToOff);
        }

        [Fact]
        public void ImportedFlagEntriesLeaveTheListBoxOptionsTheyDoNotName()
        {
            PdfFixedDocument document = new PdfFixedDocument();
            PdfPage page = new PdfPage();
            document.Pages.Add(page);
            PdfListBoxField plain = new PdfListBoxField("Bezirk");
            page.Fields.Add(plain);
            PdfListBoxField sorted = new PdfListBoxField("Kehrtag");
            page.Fields.Add(sorted);
            sorted.Sort = true;

            // Bezirk only gains read-only; Kehrtag loses read-only, which it never had, so its
            // Sort must stay on.
            ImportFdf(document, "<< /T (Bezirk) /SetFf 1 >> << /T (Kehrtag) /ClrFf 1 >>");

            Assert.True(plain.ReadOnly);
            Assert.False(plain.Sort);
            Assert.False(plain.CommitOnSelectionChange);
            Assert.True(sorted.Sort);
        }

        [Fact]
        public void ImportedFlagEntriesLeaveTheTextBoxOptionsTheyDoNotName()
        {
            PdfFixedDocument document = new PdfFixedDocument();
            PdfPage page = new PdfPage();
            document.Pages.Add(page);
            PdfTextBoxField pin = new PdfTextBoxField("Pin");
            page.Fields.Add(pin);
            pin.Password = true;
            pin.ReadOnly = true;
            PdfTextBoxField note = new PdfTextBoxField("Notiz");
            page.Fields.Add(note);
            note.Multiline = true;
            note.SpellCheck = false;

            // 4194304 is the do-not-spell-check bit.
            ImportFdf(document, "<< /T (Pin) /ClrFf 1 >> << /T (Notiz) /SetFf 2 /ClrFf 4194304 >>");

            Assert.False(pin.ReadOnly);
            Assert.True(pin.Password);
            // Scroll was never set and must still read true once read-only is cleared.
            Assert.True(pin.Scroll);
            Assert.True(note.Multiline);
            // Clearing the do-not-spell-check bit makes SpellCheck, set false before, read true
            // again.
            Assert.True(note.SpellCheck);
            Assert.True(note.Required);
        }

        [Fact]
        public void FreeTextTypedIntoAnEditableComboBoxReplacesItsSelectedItem()
        {
            PdfFixedDocument document = new PdfFixedDocument();
            PdfPage page = new PdfPage();
            document.Pages.Add(page);
            PdfComboBoxField stove = new PdfComboBoxField("Ofen");
            page.Fields.Add(stove);
            stove.Widgets[0].VisualRectangle = new PdfVisualRectangle(50, 50, 100, 20);
            stove.Editable = true;
            stove.Items.Add(new PdfListItem("Kachelofen", "Kachelofen"));
            stove.Value = "Kachelofen";

            // Kaminofen is not among the items; because the box is editable the typed text becomes
            // its value, and the loaded field must report it.
            stove.Value = "Kaminofen";

            Assert.Equal("Kaminofen", Load(document).Form.Fields["Ofen"].Value);
        }

        [Fact]
        public void TheSelectionOfAListFollowsItsItemWhenItemsAreRemovedOrCleared()
        {
            PdfFixedDocument document = new PdfFixedDocument();
            PdfPage page = new PdfPage();
            document.Pages.Add(page);
            PdfComboBoxField stove = new PdfComboBoxField("Ofen");
            page.Fields.Add(stove);
            stove.Widgets[0].VisualRectangle = new PdfVisualRectangle(50, 50, 100, 20);
            foreach (string name in new[] { "Kachelofen", "Kaminofen", "Herd" })
            {
                stove.Items.Add(new PdfListItem(name, name));
            }
            // Index 2 is Herd.
            stove.SelectedIndex = 2;

            // Inserting at 0 moves Herd to index 3; the selection follows the item, not the index.
            stove.Items.Insert(0, new PdfListItem("Backofen", "Backofen"));
            Assert.Equal("Herd", stove.SelectedItem.Value);
            // Removing index 0 moves Herd back to 2, and it stays selected.
            stove.Items.RemoveAt(0);
            Assert.Equal("Herd", stove.SelectedItem.Value);
            // Removing the selected item itself leaves no selection.
            stove.Items.Remove(stove.SelectedItem);
            Assert.Null(stove.SelectedItem);
            // Kachelofen is selected and then every item is removed, so nothing is left selected
            // and the saved value is the empty string.
            stove.SelectedIndex = 0;
            stove.Items.Clear();

            Assert.Null(stove.SelectedItem);
            Assert.Equal("", Load(document).Form.Fields["Ofen"].Value);
        }

        [Fact]
        public void ALoadedButtonWithAnIconIsRedrawnWhenItsCaptionChanges()
        {
            PdfFixedDocument document = new PdfFixedDocument();
            PdfPage page = new PdfPage();
            document.Pages.Add(page);
            PdfPushButtonField button = new PdfPushButtonField("Senden");
            page.Fields.Add(button);
            PdfPushButtonWidget widget = button.Widgets[0] as PdfPushButtonWidget;
            widget.VisualRectangle = new PdfVisualRectangle(50, 50, 100, 40);
            widget.Caption = "Senden";
            widget.IconLayout = PdfPushButtonIconLayout.IconTop;
            // The icon is a 20 by 20 form XObject.
            widget.Icon = new PdfFormXObject(20, 20);

            // The caption is changed on the loaded widget, which redraws the button; its icon must
            // still be there, 20 wide.
            PdfPushButtonWidget loaded = Load(document).Form.Fields["Senden"].Widgets[0] as PdfPushButtonWidget;
            loaded.Caption = "Abschicken";

            Assert.Equal(20, loaded.IconSize.Width);
            Assert.Equal("Abschicken", loaded.Caption);
        }

        [Fact]
        public void ButtonIconsAreDrawnUprightWithOrWithoutACaptionThatStaysInsideTheButton()
        {
            // Both buttons go on a page that belongs to no document, and their appearances are
            // read without saving.
            PdfPage page = new PdfPage();
            string iconOnly = ButtonAppearance(page, "Senden", "", PdfPushButtonIconLayout.IconOnly);
            string iconTop = ButtonAppearance(page, "Abschicken", "Abschicken", PdfPushButtonIconLayout.IconTop);

            // The icon is drawn from the form resource XO0 with Do.
            Assert.Contains("/XO0 Do", iconOnly);
            // Each BT that opens a text object must be closed by an ET, even when the caption is
            // empty.
            Assert.Equal(Regex.Matches(iconOnly, @"\bBT\b").Count, Regex.Matches(iconOnly, @"\bET\b").Count);
            // The regex takes the token just before Td, the y offset; with 10 added it must stay
            // within the button's height of 40.
            Assert.True(double.Parse(Regex.Match(iconTop, @"(\S+) Td").Groups[1].Value, CultureInfo.InvariantCulture) + 10 <= 40);
            // The icon is placed by a matrix that only translates, so it is drawn upright, neither
            // rotated nor mirrored.
            Assert.Matches(@"1 0 0 1 \S+ \S+ cm\s+/XO0 Do", iconTop);
        }

        /// <summary>
        /// Adds a push button with a 100 by 40 rectangle and a 20 by 20 icon to the page, then
        /// returns its normal appearance stream decoded as ASCII.
        /// </summary>
        private static string ButtonAppearance(PdfPage page, string name, string caption, PdfPushButtonIconLayout layout)
        {
            PdfPushButtonField button = new PdfPushButtonField(name);
            page.Fields.Add(button);
            PdfPushButtonWidget widget = button.Widgets[0] as PdfPushButtonWidget;
            widget.VisualRectangle = new PdfVisualRectangle(50, 50, 100, 40);
            widget.Caption = caption;
            widget.IconLayout = layout;
            widget.Icon = new PdfFormXObject(20, 20);
            MemoryStream content = new MemoryStream();
            (widget.NormalAppearance.ContentStreamContainer as PdfCosStream).DecodedStream.CopyTo(content);
            return Encoding.ASCII.GetString(content.ToArray());
        }

        [Fact]
        public void ANew3DBackgroundIsWhiteInTheSavedDocument()
        {
            PdfFixedDocument document = new PdfFixedDocument();
            PdfPage page = new PdfPage();
            document.Pages.Add(page);
            Pdf3DStream model = new Pdf3DStream();
            // The model content is three bytes of placeholder data.
            model.Content = new byte[] { 1, 2, 3 };
            Pdf3DView view = new Pdf3DView();
            view.ExternalName = "Dach";
            // The background is created with no colour set; after saving and loading, its colour
            // must read as white, 255 255 255.
            view.Background = new Pdf3DBackground();
            model.Views.Add(view);
            Pdf3DAnnotation annotation = new Pdf3DAnnotation();
            page.Annotations.Add(annotation);
            annotation.VisualRectangle = new PdfVisualRectangle(50, 50, 200, 200);
            annotation.Stream = model;

            PdfRgbColor color = (Load(document).Pages[0].Annotations[0] as Pdf3DAnnotation).Stream.Views[0].Background.Color;

            Assert.Equal(255, color.R);
            Assert.Equal(255, color.G);
            Assert.Equal(255, color.B);
        }
    }
}
