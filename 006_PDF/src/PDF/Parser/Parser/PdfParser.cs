/*
 * Drives PDF templates through the base parser's hooks. It opens the template as a PdfDoc, points
 * the output at a ".pdf" destination, and can grow the document by copying the first template page
 * when a PAGECOPYCOUNT global asks for it. For fields whose writeback script contains "*P", it
 * builds per-page template fields. Every control is then filled page by page, the document info
 * properties are written, and fields mapped to "REMOVE" are dropped. On save it embeds a
 * JavaScript file named by the /JAVASCRIPT entry and empties the delete folder.
 * MainConfig.TemplatePages and the INITMAXPAGE and CURRENTPAGE globals are the state these steps
 * share.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BraneRa;
using PDF.Parser.Configs;
using ScriptEngine;
using LorleVel;
using Mivoza.Pdf;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Forms;
using Mivoza.Pdf.Rendering;
using PDF.Parser.ParserControls;
using PDF.Parser.FunctionHandler;
using PDF.Parser.Interfaces;
using Mivoza.Pdf.Annotations;
using Mivoza.Pdf.Graphics;
using ScriptEngine.FunctionHandlers;

// ReSharper disable InconsistentNaming

namespace PDF.Parser.Parser
{
    public class PdfParser : BaseParser
    {
        public PdfParser(IDataModulProvider dataProvider, string configfolder) : base(dataProvider, configfolder)
        {
        }

        /// <summary>
        /// Null when Doc is not a PdfDoc, which is why several members reach it through "?.".
        /// </summary>
        public PdfDoc Pdf => Doc as PdfDoc;

        protected override bool PrepareDestination(object destination)
        {
            // A missing destination aborts with a template exception before anything on the
            // document is touched.
            if (destination == null)
                throw new BefundException("TEMPLATE", "Kein Ziel angegeben!");

            // Pdf.PrepareDestination runs before the /OPENPDF property is read.
            Pdf.PrepareDestination();
            DestinationInfo.OpenPDFFileName = Doc?.GetProperty("/OPENPDF")?.Value;
            // The extension is forced to pdf, so "out\report.docx" becomes "out\report.pdf".
            DestinationInfo.Destination = Path.ChangeExtension(destination.ToString(), "pdf");
            DestinationInfo.IsFormular = ParserFileInfoType.PDF;

            return true;
        }

        /// <summary>
        /// Wandelt eine PDF-Datei in mehrere Bilder (eines pro Seite).
        /// </summary>
        public List<object> DocumentToBitmap(FileInfo file, double dpi, IProgressHandler iph)
        {
            // On cancellation null is returned. On an exception the images rendered so far are
            // returned.
            var retVal = new List<object>();
            try
            {
                var fs = new FileStream(file.FullName, FileMode.Open);
                var doc = new PdfFixedDocument(fs);

                int count = 0;
                foreach (var pag in doc.Pages)
                {
                    if (iph != null)
                    {
                        // The counter is pre-incremented, so the message is 1-based, e.g. "(1 /
                        // 3)". A result of -1 closes the stream and cancels.
                        if (iph.CheckProgress($"Lade Vorschau ({++count} / {doc.Pages.Count})") == -1)
                        {
                            fs.Close();
                            return null;
                        }
                    }

                    PdfPageRenderer pdfPage = new PdfPageRenderer(pag);
                    // The same dpi is used for both axes.
                    retVal.Add(pdfPage.ConvertPageToImage(new PdfRendererSettings() {DpiX = dpi, DpiY = dpi}));
                }

                fs.Flush();
                fs.Close();
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex);
            }

            return retVal;
        }

        /// <summary>
        /// Appends pages until the document holds "pages" pages, each one copied from the first
        /// page of the template file. If the document already has that many, only INITMAXPAGE is
        /// updated.
        /// </summary>
        protected override void CopyPages(int pages)
        {
            var fs = new FileStream(Pdf.TemplateFilename, FileMode.Open);

            while (pages > Pdf.Document.Pages.Count)
            {
                // A fresh PdfFile over the same stream is opened on every pass, and its page 0 is
                // extracted, so every added page is a copy of the template's first page.
                var pdfFile = new PdfFile(fs);
                var page = pdfFile.ExtractPage(0);

                // The field configuration always comes from the first template page.
                var templatePage = MainConfig.TemplatePages[0];

                // The new index equals the current page count, which is the index the added page
                // is about to get.
                var newTemplatePage = new TemplatePage(Pdf.Document.Pages.Count);

                try
                {
                    foreach (TemplateField templateField in templatePage.TemplateFields)
                    {
                        // The prefix is the zero-based index the new page is about to get. With
                        // two pages already present, "Name" becomes "P2.BeldadexTemplate.Name".
                        page.Fields[templateField.TemplateName].Name =
                            $"P{Pdf.Document.Pages.Count}.BeldadexTemplate.{templateField.TemplateName}";

                        // Only page-dependent fields get a configuration entry on the new page.
                        // The other fields are only renamed in the PDF.
                        if (templateField.PageDependent)
                        {
                            var newTemplateField = new TemplateField(templateField)
                            {
                                TemplateName =
                                    $"P{Pdf.Document.Pages.Count}.BeldadexTemplate.{templateField.TemplateName}"
                            };
                            newTemplatePage.TemplateFields.Add(newTemplateField);
                        }
                    }

                    // The page goes into both PdfPages (as a tab) and Pages, and TemplatePages
                    // grows alongside, so all three stay index-aligned.
                    Pdf.Document.PdfPages.Add(new PdfTab(page));
                    Pdf.Document.Pages.Add(page);
                    MainConfig.TemplatePages.Add(newTemplatePage);
                }
                catch (Exception ex)
                {
                    SingletonProvider<MhErrorLogger>.Instance.Add(ex);
                    // A failure stops all further copying, leaving fewer pages than requested.
                    break;
                }
            }

            fs.Close();

            // INITMAXPAGE is set to the page count actually reached.
            Data.AddGlobal("INITMAXPAGE", Pdf.Document.Pages.Count);
        }

        /// <summary>
        /// Adds a TemplatePages entry for every PDF page beyond the configured ones, so
        /// TemplatePages ends up the same length as Pages unless an error stops it. The flags are
        /// refreshed first because the loop filters on PageDependent.
        /// </summary>
        protected override void CopyTemplatePages()
        {
            IdentifyPageDependentFields();

            while (MainConfig.TemplatePages.Count < Pdf.Document.Pages.Count)
            {
                try
                {
                    // The page to process is the one whose index equals the current number of
                    // entries. Each pass adds one entry until the counts match.
                    PdfPage page = Pdf.Document.Pages[MainConfig.TemplatePages.Count];
                    var templatePage = new TemplatePage(MainConfig.TemplatePages.Count);

                    foreach (PdfField field in page.Fields)
                    {
                        try
                        {
                            var fieldname = field.Name;

                            // Remove .BeldadexTemplate. from fieldname
                            var searchString = ".BeldadexTemplate.";
                            // "P2.BeldadexTemplate.Name" is reduced to "Name". Names without the
                            // marker are looked up unchanged.
                            int index = field.Name.IndexOf(searchString, StringComparison.Ordinal);
                            if (index >= 0)
                            {
                                fieldname = field.Name.Substring(index + searchString.Length);
                            }

                            // Lookup uses the bare name. Fields without configuration, or not
                            // page-dependent, get no entry on this page.
                            TemplateField templateField = MainConfig.GetTemplateFeld(fieldname);

                            if (templateField == null || templateField.PageDependent == false)
                            {
                                continue;
                            }

                            // The prefix matches the one CopyPages gives, e.g. the third page
                            // (index 2) yields "P2.BeldadexTemplate.Name".
                            var newTemplateField =
                                new TemplateField(templateField)
                                {
                                    TemplateName =
                                        $"P{MainConfig.TemplatePages.Count}.BeldadexTemplate.{templateField.TemplateName}"
                                };
                            templatePage.TemplateFields.Add(newTemplateField);
                        }
                        catch (Exception ex)
                        {
                            SingletonProvider<MhErrorLogger>.Instance.Add(new Exception("Fehler beim Kopieren der Felder", ex));
                            // Stops the field loop for this page, but the page entry is still
                            // added below with the fields collected so far.
                            break;
                        }
                    }

                    MainConfig.TemplatePages.Add(templatePage);
                }
                catch (Exception ex)
                {
                    SingletonProvider<MhErrorLogger>.Instance.Add(new Exception("Fehler beim Kopieren der Seiten", ex));
                    // Ends the loop, leaving TemplatePages shorter than the page list.
                    break;
                }
            }
        }

        protected override bool Save()
        {
            try
            {
                // JavaScript is embedded before saving so that it is part of the written file.
                InternalAddJavaScript();
                Pdf.Save(DestinationInfo.Destination.ToString());
                // The cleanup runs only after a successful save. An exception thrown here is
                // handled like a save error, so false is returned even though the file was already
                // written.
                CleanUp();

                return true;
            }
            catch (Exception ex)
            {
                // The message is kept in DestinationInfo so the caller can show why saving failed.
                DestinationInfo.ErrorInfo = ex.Message;
                SingletonProvider<MhErrorLogger>.Instance.Add(new Exception("Fehler beim Speichern der PDF", ex));
                return false;
            }

            void CleanUp()
            {
                // Deletes every file directly inside the folder returned by
                // Data.GetDeleteFolder(). Subfolders are left alone.
                DirectoryInfo dirInfo = new DirectoryInfo(Data.GetDeleteFolder());
                foreach (var fileInfo in dirInfo.GetFiles())
                {
                    fileInfo.Delete();
                }
            }
        }

        protected override IDocument CreateParserDocument(FileInfo fileInfo)
        {
            try
            {
                return new PdfDoc(fileInfo, ConfigFolder);
            }
            catch (Exception e)
            {
                // Any failure while opening is reported with one fixed message.
                throw new Exception("Error opening the template file. Make sure that it is closed!");
            }
        }

        protected override void FillFileFields()
        {
            // True when the /DOCUMENTTYPE property contains "FIXED" (case-sensitive). A missing
            // document or property gives false.
            bool isFixed = Pdf?.GetProperty("/DOCUMENTTYPE")?.Value.Contains("FIXED") ?? false;

            // If Pdf is null, the comparison with null is false and no page is visited.
            for (var pageIndex = 0; pageIndex < Pdf?.DocView.Tabs.Count; pageIndex++)
            {
                try
                {
                    var tab = Pdf.DocView.Tabs[pageIndex];
                    // CURRENTPAGE is 1-based and is set before the page's controls are handled, so
                    // their field handling sees the right page.
                    Data.AddGlobal("CURRENTPAGE", pageIndex + 1);

                    foreach (IParserControl c in tab.GetAllControls())
                    {
                        try
                        {
                            // In a FIXED document every control becomes read-only before it is
                            // filled.
                            if (isFixed) c.ReadOnly = true;

                            var tf = GetTemplateField(c.Name);
                            // The control is filled from its template field and keeps that field
                            // for later use. The document function runs last.
                            ParserControlHandler.HandleField(c, tf);
                            c.SavedTemplateField = tf;
                            HandleDocFunction(tf, c);
                        }
                        catch (Exception ex)
                        {
                            // A failing control is logged and the rest of the page is still
                            // processed.
                            SingletonProvider<MhErrorLogger>.Instance.Add(new Exception("Fehler beim Befüllen des PDF-Feldes " + c.Name, ex));
                        }
                    }
                }
                catch (Exception ex)
                {
                    SingletonProvider<MhErrorLogger>.Instance.Add(new Exception("Error beim PDF-Felder Durchlaufen", ex));
                }
            }

            // Properties are written and marked fields removed only after all pages are filled.
            WriteProperties();
            RemoveUnnecessaryFields();
        }

        protected override FunctionHolder CreateFunctionHandler(IScriptData data)
        {
            var retVal = new FunctionHolder(data);
            // The PDF handler is bound to this parser and the current document, so scripts act on
            // this PDF.
            retVal.AddHandler(new PdfFunctionHandler(data, this) {Document = Pdf.Document});
            return retVal;
        }

        protected override bool FieldsReady()
        {
            // Ready only when the document, its form and the form's field list all exist.
            return Pdf?.Document?.Form?.Fields != null;
        }

        protected override void PrepareSpecifiedFields()
        {
            // Flags must be set first, because UseSpecialGlobals may call CopyPages, which reads
            // PageDependent.
            IdentifyPageDependentFields();
            UseSpecialGlobals();
        }

        /// <summary>
        /// Schreibt die Eigenschaften des PDFs
        /// </summary>
        private void WriteProperties()
        {
            var idTmpl = GetTemplateField("ID");
            // The ID field's calculated VALUE is stored with a trailing semicolon, e.g. 42 becomes
            // "42;". RecObj reads /ID back through ParseLeadingInt.
            if (idTmpl?.CalculatedValues.TryGetValue("VALUE", out object val) == true)
            {
                Pdf.Document.DocumentInformation.CosDictionary["/ID"] = new PdfCosString(val + ";");
            }

            foreach (var item in Data.Properties)
            {
                // Each property becomes "/Key" in the info dictionary. A property named ID
                // overwrites the value written above.
                Pdf.Document.DocumentInformation.CosDictionary["/" + item.Key] = new PdfCosString(item.Value?.ToString());
            }
        }

        /// <summary>
        /// Entfernt alle nicht gewünschten Felder vom PDF.
        /// </summary>
        private void RemoveUnnecessaryFields()
        {
            for (int i = 0; i < Pdf.Document.Pages.Count; i++)
            {
                // Runs backwards, so if removal shrinks the page's field list, the indices not yet
                // visited stay valid.
                for (int j = Pdf.Document.Pages[i].Fields.Count - 1; j >= 0; j--)
                {
                    try
                    {
                        var field = Pdf.Document.Pages[i].Fields[j];
                        if (field.MappingName == "REMOVE")
                        {
                            // Removal goes through the tab with the same index as the page.
                            Pdf.DocView.Tabs[i].RemoveField(field.Name);
                        }
                    }
                    catch (Exception ex)
                    {
                        SingletonProvider<MhErrorLogger>.Instance.Add(new Exception("Error while removing unnecessary fields", ex));
                    }

                }
            }
        }

        /// <summary>
        /// Identifies the PDF-Fields that need to be copied to every page
        /// </summary>
        private void IdentifyPageDependentFields()
        {
            foreach (var templatePage in MainConfig.TemplatePages)
            {
                foreach (var templateField in templatePage.TemplateFields)
                {
                    // Every field's flag is recomputed: true only when the writeback script exists
                    // and contains "*P".
                    templateField.PageDependent = templateField.WritebackScript != null && templateField.WritebackScript.Contains("*P");
                }
            }
        }

        /// <summary>
        /// Useses the special globals from templates
        /// </summary>
        private void UseSpecialGlobals()
        {
            // Recorded before any copying, so it reflects the template's own page count unless
            // CopyPages updates it.
            Data.AddGlobal("INITMAXPAGE", Pdf.Document.Pages.Count);

            foreach (var global in Data.Globals)
            {
                try
                {
                    // The key match ignores case and surrounding spaces, so " pageCopyCount "
                    // counts.
                    if (!global.Key.ToUpper().Trim().Equals("PAGECOPYCOUNT")) continue;

                    var temp = global.Value.ToString().ToUpper().Trim();
                    var pos = temp.IndexOf("/", StringComparison.Ordinal);

                    // The value has the form "pageCount/copyCount".
                    int pageCount = Convert.ToInt32(temp.Substring(0, pos));
                    int copyCount = Convert.ToInt32(temp.Substring(pos + 1));
                    int pages = pageCount / copyCount;

                    // Rounds up: "10/4" gives 10 / 4 = 2 with remainder 2, so 3 pages.
                    if (pageCount % copyCount > 0) pages++;

                    CopyPages(pages);

                    // Only the first PAGECOPYCOUNT global is used. A value that fails to parse is
                    // logged and the search continues.
                    return;
                }
                catch (Exception ex)
                {
                    SingletonProvider<MhErrorLogger>.Instance.Add(ex);
                }
            }
        }

        /// <summary>
        /// Nothing happens when there is no document or template file, no /JAVASCRIPT entry, or no
        /// file of that name in the template's folder.
        /// </summary>
        private void InternalAddJavaScript()
        {
            if (Pdf?.Document == null || Pdf.TemplateFilename == null)
            {
                return;
            }

            var filename = Pdf.Document.DocumentInformation.CosDictionary["/JAVASCRIPT"]?.ToString();

            if (string.IsNullOrWhiteSpace(filename))
            {
                return;
            }

            FileInfo fileInfo = new FileInfo(Path.Combine(Path.GetDirectoryName(Pdf.TemplateFilename), filename));

            if (!fileInfo.Exists)
            {
                return;
            }

            List<string> lines = MhFunctions.ReadToList(fileInfo);

            var javaScriptBlock = Pdf.Document.JavaScriptBlocks.FirstOrDefault(p => p.Name == "JAVASCRIPT");
            // The file's lines are joined with "\n" into one script.
            var source = string.Join("\n", lines);

            // An existing block named JAVASCRIPT is overwritten instead of added again, so
            // repeated saves keep a single block.
            if (javaScriptBlock == null)
            {
                javaScriptBlock = new PdfJavaScriptBlock() {Name = "JAVASCRIPT", SourceCode = source};
                Pdf.Document.JavaScriptBlocks.Add(javaScriptBlock);

                return;
            }

            javaScriptBlock.SourceCode = source;
        }
    }
}
