/*
 * Wraps a PDF file as an editable template whose upper-case info-dictionary keys serve as
 * configuration properties. The constructor parses the file and keeps a byte copy in memory, and
 * PrepareDestination rebuilds a fresh document from that copy on every call after the first. Save
 * stamps metadata and viewer settings before writing, while SaveTemplate writes the document and
 * then the configuration. GetViewInfos reads from the same in-memory copy, so each reader leaves
 * its position at 0.
 */
using System.IO;
using System.Linq;
using PDF.Parser.Interfaces;
using PDF.Parser.ParserControls;
using LorleVel;
using Mivoza.Pdf;
using Mivoza.Pdf.Actions;
using Mivoza.Pdf.Core.Cos;

namespace PDF.Parser.Configs
{
    public class PdfDoc : BaseDoc, IDocument, IConfigFilesHolder
    {
        /// <summary>
        /// Holds the original file bytes for rebuilding the document and for GetViewInfos.
        /// </summary>
        private readonly MemoryStream memStream = new MemoryStream();
        /// <summary>
        /// True while the document is still the one parsed in the constructor, so the first
        /// PrepareDestination call skips reloading.
        /// </summary>
        private bool isNewDoc;
        private PdfControl document;

        public PdfDoc(FileInfo fileInfo, string configDir) : base(fileInfo, configDir)
        {
            using (var fileStream = new FileStream(fileInfo.FullName, FileMode.Open))
            {
                document = new PdfControl(fileStream);
                //save as a copy if it needs
                fileStream.Position = 0; //wichtig!
                // Position is reset first because the parser has already read the file stream.
                fileStream.CopyTo(memStream);
                memStream.Position = 0; //wichtig!
                isNewDoc = true;
            }

            DefineConfigFiles();
        }

        public PdfControl Document => document;


        /// <summary>
        /// Null when there is no document or the document reports no tabs.
        /// </summary>
        public override System.Collections.Generic.List<IParserPage> Tabs
        {
            get
            {
                var doc = Document;
                if (doc == null) return null;

                var tabs = doc.Tabs;
                return tabs?.Cast<IParserPage>().ToList();
            }
        }

        /// <summary>
        /// Returns an empty list, not null, when the "/JAVASCRIPT" property is absent.
        /// </summary>
        public System.Collections.Generic.IEnumerable<string> GetRequiredFiles()
        {
            var required = new System.Collections.Generic.List<string>();
            var javascripts = GetSplittedStringProperty("/JAVASCRIPT");
            if (javascripts != null)
                foreach (var file in javascripts)
                    required.Add(file);
            return required;
        }

        public IDocView DocView => Document;


        public void SaveTemplate(string fileName = null)
        {
            // Uses TemplateFilename when no name is given; FileMode.Create overwrites an existing
            // file.
            using (var fileStream = new FileStream(fileName ?? TemplateFilename, FileMode.Create))
            {
                Document.Save(fileStream);
                fileStream.Flush();
            }

            SaveConfig();
        }

        public void PrepareDestination()
        {
            if (!isNewDoc)
            {
                // Reparses the in-memory copy so each destination starts from the unmodified
                // original rather than from edits made for an earlier one.
                document = new PdfControl(memStream);
                // Rewound so the next reload or GetViewInfos reads from the start.
                memStream.Position = 0;
            }

            isNewDoc = false;
        }

        public void Save(string destination)
        {
            try
            {
                // The template file name is stored with a trailing semicolon under a custom info
                // key.
                Document.DocumentInformation.CosDictionary["/VORLAGE"] =
                    new PdfCosString(Path.GetFileName(TemplateFilename) + ";");
                Document.DisplayMode = PdfDisplayMode.UseNone;

                Document.DocumentInformation.Author = "BeldaDex Software";
                Document.DocumentInformation.CreationDate = System.DateTime.Now;
                Document.DocumentInformation.ModifyDate = System.DateTime.Now;
                Document.DocumentInformation.Creator = "BeldaDex Software";
                Document.DocumentInformation.Producer = "BeldaDex Software";
                Document.DocumentInformation.Keywords =
                    Document.DocumentInformation.Title + "," + Document.DocumentInformation.Subject + ",pdf,BeldaDex";

                // The before-save action is cleared before writing.
                Document.BeforeSaveAction = null;

                // For a title starting with "Protokoll", the info block is replaced by an empty
                // one, which also discards the metadata and the "/VORLAGE" entry set above.
                if (Document.DocumentInformation.Title?.StartsWith("Protokoll") == true)
                    Document.DocumentInformation = new PdfDocumentInformation();


                Document.ViewerPreferences = new PdfViewerPreferences
                {
                    CenterWindow = false,
                    DisplayDocumentTitle = true,
                    HideMenubar = false,
                    HideToolbar = false,
                    HideWindowUI = false,
                    PrintScaling = PdfPrintScaling.None
                };
                Document.PdfVersion = PdfVersion.Version15;

                using (var fileStream = new FileStream(destination, FileMode.Create))
                {
                    Document.Save(fileStream);
                    fileStream.Flush();
                }
            }
            catch (System.Exception e)
            {
                // Failures are logged first, then rethrown with the "FILECREATE" code and the
                // original message appended.
                BraneRa.SingletonProvider<BraneRa.MhErrorLogger>.Instance.Add(new System.Exception("Error in SaveTemplate", e),
                    BraneRa.MhLogEntry.MessageStatus.Fehler, null);
                throw new BefundException("FILECREATE", "Datei kann nicht erstellt werden!" + e.Message);
            }
        }

        public PDF.Parser.Parser.ViewInfos GetViewInfos(string fieldname)
        {
            return new PDF.Parser.Parser.ViewInfos(memStream, fieldname);
        }

        protected override PropertyList GetProperties()
        {
            var properties = new PropertyList();
            if (Document == null) return properties;

            // Only keys whose letters are all upper case become properties; "/VORLAGE" passes and
            // "/Author" does not, since '/' is not a letter.
            foreach (var key in Document.DocumentInformation.CosDictionary.Keys.Where(IsAllUpper))
            {
                // A missing value falls back to an empty string.
                var value = Document.DocumentInformation.CosDictionary.GetKeyValueAsString(new PdfCosName(key), "");
                properties.Add(key, value);
            }

            return properties;
        }

        protected override void SaveProperties()
        {
            // Writes each property back as a string, overwriting any existing key of the same
            // name.
            foreach (var property in Properties.Items)
                Document.DocumentInformation.CosDictionary[property.Key] = new PdfCosString(property.Value);
        }

        protected override IParserFieldCollection GetTemplate()
        {
            return Document;
        }

        /// <summary>
        /// Non-letters are ignored, so an empty or letter-free string counts as upper case.
        /// </summary>
        private bool IsAllUpper(string input)
        {
            for (var i = 0; i < input.Length; i++)
            {
                var c = input[i];
                if (char.IsLetter(c) && !char.IsUpper(c)) return false;
            }

            return true;
        }
    }
}
