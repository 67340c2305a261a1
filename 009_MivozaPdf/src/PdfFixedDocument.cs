using System;
using System.Collections.Generic;
using System.IO;
using Mivoza.Pdf.Actions;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core.Security;
using Mivoza.Pdf.Destinations;
using Mivoza.Pdf.DigitalSignatures;
using Mivoza.Pdf.Forms;
using Mivoza.Pdf.Graphics.OptionalContent;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf
{
    /// <summary>
    /// A PDF document with fixed pages: pages and their drawing, form, outline, document
    /// information, XMP metadata, viewer preferences, JavaScript, attachments, named destinations
    /// and document actions. Save writes it to a stream or a file, optionally encrypted.
    /// </summary>
    public class PdfFixedDocument : PdfDocument
    {
        private PdfPageCollection pages;
        private PdfForm form;
        private PdfOutlineItemCollection outline;
        private PdfDocumentInformation documentInformation;
        private PdfXmpMetadata xmpMetadata;
        private PdfViewerPreferences viewerPreferences;
        private PdfOptionalContentProperties optionalContentProperties;
        private PdfJavaScriptBlockCollection javaScriptBlocks;
        private PdfDocumentFileAttachmentCollection fileAttachments;
        private PdfNamedDestinationCollection namedDestinations;
        private PdfAction openAction;
        private PdfOutputIntentCollection outputIntents;

        /// <summary>
        /// Creates an empty document.
        /// </summary>
        public PdfFixedDocument()
        {
            InitDocument(pdfFile);
        }

        /// <summary>
        /// Loads a document from a stream.
        /// </summary>
        public PdfFixedDocument(Stream stream)
            : this(stream, null)
        {
        }

        /// <summary>
        /// Loads an encrypted document from a stream with the user or owner password.
        /// </summary>
        public PdfFixedDocument(Stream stream, string password)
        {
            pdfFile = new PdfFile(stream, password, null);
            InitDocument(pdfFile);

            // The fields of the file are read into the form and onto their pages first, so that
            // the pages' widget annotations resolve to them.
            form.LoadFields();
            PdfCosDictionary optionalContent = pdfFile.DocumentCatalog[PdfNames.OCProperties] as PdfCosDictionary;
            for (int i = 0; i < pages.Count; i++)
            {
                pages[i].GetAnnotations();
                pages[i].GetOptionalContentGroupUsage(optionalContent);
            }
        }

        protected override void InitDocument(PdfFile file)
        {
            base.InitDocument(file);
            PdfCatalog catalog = file.DocumentCatalog;
            pages = new PdfPageCollection(this, true, true, true);
            form = new PdfForm(this, catalog);
            outline = new PdfOutlineItemCollection(null);
            outline.Document = this;
            if (file.DocumentInformationDictionary != null)
            {
                documentInformation = new PdfDocumentInformation(file.DocumentInformationDictionary);
            }
            PdfCosStream metadata = catalog[PdfNames.Metadata] as PdfCosStream;
            if (metadata != null)
            {
                xmpMetadata = new PdfXmpMetadata(metadata);
            }
            PdfCosDictionary preferences = catalog[PdfNames.ViewerPreferences] as PdfCosDictionary;
            if (preferences != null)
            {
                viewerPreferences = new PdfViewerPreferences(preferences);
            }
            PdfCosDictionary properties = catalog[PdfNames.OCProperties] as PdfCosDictionary;
            if (properties != null)
            {
                optionalContentProperties = new PdfOptionalContentProperties(properties);
            }
            javaScriptBlocks = new PdfJavaScriptBlockCollection(catalog);
            fileAttachments = new PdfDocumentFileAttachmentCollection(catalog);
            namedDestinations = new PdfNamedDestinationCollection(catalog, false);
            openAction = PdfAction.CreateAction(catalog[PdfNames.OpenAction] as PdfCosDictionary);
            PdfCosArray intents = catalog[PdfNames.OutputIntents] as PdfCosArray;
            if (intents != null)
            {
                outputIntents = new PdfOutputIntentCollection(intents);
            }
        }

        #region Properties

        public PdfPageCollection Pages
        {
            get { return pages; }
        }

        public PdfForm Form
        {
            get { return form; }
        }

        /// <summary>
        /// Gets the top level items of the document outline (bookmarks).
        /// </summary>
        public PdfOutlineItemCollection Outline
        {
            get
            {
                // The items link themselves under the catalog's /Outlines dictionary.
                if (Catalog[PdfNames.Outlines] == null)
                {
                    PdfCosDictionaryContainer outlines = new PdfCosDictionaryContainer();
                    outlines[PdfNames.Type] = PdfNames.Outlines;
                    Catalog[PdfNames.Outlines] = outlines;
                }
                return outline;
            }
        }

        /// <summary>
        /// Gets or sets the document information (the /Info dictionary); created on first use.
        /// </summary>
        public PdfDocumentInformation DocumentInformation
        {
            get
            {
                if (documentInformation == null)
                {
                    DocumentInformation = new PdfDocumentInformation();
                }
                return documentInformation;
            }
            set
            {
                documentInformation = value;
                pdfFile.DocumentInformationDictionary = value != null ? value.DictionaryContainer : null;
            }
        }

        /// <summary>
        /// Gets or sets the XMP metadata of the document.
        /// </summary>
        public PdfXmpMetadata XmpMetadata
        {
            get { return xmpMetadata; }
            set
            {
                xmpMetadata = value;
                Catalog[PdfNames.Metadata] = value != null ? value.MetadataStream : null;
            }
        }

        /// <summary>
        /// Gets or sets the output intents of the document (the catalog's /OutputIntents).
        /// </summary>
        public PdfOutputIntentCollection OutputIntents
        {
            get { return outputIntents; }
            set
            {
                outputIntents = value;
                Catalog[PdfNames.OutputIntents] = value != null ? value.CosArray : null;
            }
        }

        public PdfViewerPreferences ViewerPreferences
        {
            get { return viewerPreferences; }
            set
            {
                viewerPreferences = value;
                Catalog[PdfNames.ViewerPreferences] = value != null ? value.CosDictionary : null;
            }
        }

        /// <summary>
        /// Gets or sets the optional content (layers) of the document.
        /// </summary>
        public PdfOptionalContentProperties OptionalContentProperties
        {
            get { return optionalContentProperties; }
            set
            {
                optionalContentProperties = value;
                Catalog[PdfNames.OCProperties] = value != null ? value.CosDictionary : null;
            }
        }

        public PdfJavaScriptBlockCollection JavaScriptBlocks
        {
            get { return javaScriptBlocks; }
        }

        public PdfDocumentFileAttachmentCollection FileAttachments
        {
            get { return fileAttachments; }
        }

        public PdfNamedDestinationCollection NamedDestinations
        {
            get { return namedDestinations; }
        }

        /// <summary>
        /// Gets or sets the action run when the document is opened.
        /// </summary>
        public PdfAction OpenAction
        {
            get { return openAction; }
            set
            {
                openAction = value;
                Catalog[PdfNames.OpenAction] = value != null ? value.CosAction : null;
            }
        }

        /// <summary>
        /// Gets or sets the action run before the document is saved (/AA /WS).
        /// </summary>
        public PdfAction BeforeSaveAction
        {
            get { return GetDocumentAction("/WS"); }
            set { SetDocumentAction("/WS", value); }
        }

        /// <summary>
        /// Gets or sets the action run before the document is closed (/AA /WC).
        /// </summary>
        public PdfAction BeforeCloseAction
        {
            get { return GetDocumentAction("/WC"); }
            set { SetDocumentAction("/WC", value); }
        }

        /// <summary>
        /// Gets or sets how the document is shown when opened (/PageMode).
        /// </summary>
        public PdfDisplayMode DisplayMode
        {
            get
            {
                PdfDisplayMode mode;
                string value = Catalog.CleanPath("/PageMode", "/UseNone").Substring(1);
                return Enum.TryParse(value, out mode) ? mode : PdfDisplayMode.UseNone;
            }
            set { Catalog[PdfNames.PageMode] = new PdfCosName("/" + value.ToString()); }
        }

        /// <summary>
        /// Gets or sets the page layout when the document is opened (/PageLayout).
        /// </summary>
        public PdfPageLayout PageLayout
        {
            get
            {
                PdfPageLayout layout;
                string value = Catalog.CleanPath("/PageLayout", "/SinglePage").Substring(1);
                return Enum.TryParse(value, out layout) ? layout : PdfPageLayout.SinglePage;
            }
            set { Catalog["/PageLayout"] = new PdfCosName("/" + value.ToString()); }
        }

        /// <summary>
        /// Gets or sets the PDF version written in the file header and the catalog.
        /// </summary>
        public PdfVersion PdfVersion
        {
            get
            {
                string value = Catalog.CleanPath("/Version", "/1.4").Substring(1).Replace(".", "");
                int number;
                return int.TryParse(value, out number) && Enum.IsDefined(typeof(PdfVersion), number) ? (PdfVersion)number : PdfVersion.Unknown;
            }
            set
            {
                if (value != PdfVersion.Unknown)
                {
                    int number = (int)value;
                    Catalog[PdfNames.Version] = new PdfCosName("/" + (number / 10) + "." + (number % 10));
                }
            }
        }

        /// <summary>
        /// The writer of a document saved page by page; null when the document is saved at once.
        /// </summary>
        internal Writer WriterInternal { get; set; }

        private PdfCatalog Catalog
        {
            get { return pdfFile.DocumentCatalog; }
        }

        #endregion

        #region Save

        /// <summary>
        /// Saves the document to a file.
        /// </summary>
        public void Save(string fileName)
        {
            using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.ReadWrite))
            {
                Save(stream);
            }
        }

        /// <summary>
        /// Brings the catalog up to date (outline, name trees, fonts, metadata, annotation
        /// appearances) and writes the document.
        /// </summary>
        public override void Save(Stream stream, PdfSecurityHandler securityHandler, bool enableObjectCompression)
        {
            PrepareCatalog();
            if (securityHandler != null)
            {
                securityHandler.DocumentId = id;
            }
            List<PdfDigitalSignature> signatures = new List<PdfDigitalSignature>();
            for (int i = 0; i < form.Fields.Count; i++)
            {
                PdfSignatureField field = form.Fields[i] as PdfSignatureField;
                if (field != null && field.Signature != null && field.Signature.Certificate != null)
                {
                    // Revocation data (CRL, OCSP) is asked for before the signature space is sized.
                    field.Signature.RequestCrls();
                    field.Signature.FindPciture();
                    signatures.Add(field.Signature);
                }
            }
            base.Save(stream, securityHandler, enableObjectCompression);
            foreach (PdfDigitalSignature signature in signatures)
            {
                Sign(stream, signature);
            }
        }

        /// <summary>
        /// Brings the catalog up to date before it is saved or checked: annotation appearances,
        /// name trees and the XMP metadata taken from the document information.
        /// </summary>
        internal void PrepareCatalog()
        {
            for (int i = 0; i < pages.Count; i++)
            {
                pages[i].DeActivateAnnotations();
            }
            WriteNameTrees();
            if (xmpMetadata != null && documentInformation != null)
            {
                xmpMetadata.UpdateFromDocumentInformation(documentInformation);
            }
        }

        /// <summary>
        /// Signs the saved file: writes /ByteRange (all of the file but the /Contents string),
        /// computes the signature over those bytes and writes it into /Contents.
        /// </summary>
        private static void Sign(Stream stream, PdfDigitalSignature signature)
        {
            long contentsStart = signature.ContentsStart;
            long contentsEnd = signature.ContentsEnd;
            long[] ranges = { 0, contentsStart, contentsEnd, stream.Length - contentsEnd };
            string byteRange = string.Format(System.Globalization.CultureInfo.InvariantCulture, "[{0} {1} {2} {3}]", ranges[0], ranges[1], ranges[2], ranges[3]);
            stream.Position = signature.DisconnectPackage;
            FileWriter.WriteString(stream, byteRange.PadRight(34));
            byte[] cms = signature.GetSignatureBytes(new ByteRangeReader(stream, ranges));
            string hex = PdfStringHelper.ToHexString(cms);
            stream.Position = contentsStart;
            FileWriter.WriteString(stream, hex.Substring(0, hex.Length - 1));
            stream.Flush();
        }

        private PdfAction GetDocumentAction(string key)
        {
            PdfCosDictionary actions = Catalog["/AA"] as PdfCosDictionary;
            PdfCosDictionary action = actions != null ? actions[key] as PdfCosDictionary : null;
            return action != null ? PdfAction.CreateAction(action) : null;
        }

        private void SetDocumentAction(string key, PdfAction action)
        {
            PdfCosDictionary actions = Catalog["/AA"] as PdfCosDictionary;
            if (actions == null)
            {
                if (action == null)
                {
                    return;
                }
                actions = new PdfCosDictionary();
                Catalog["/AA"] = actions;
            }
            actions[key] = action != null ? action.CosAction : null;
        }

        /// <summary>
        /// Writes the /Names dictionary: JavaScript, embedded files and named destinations, each a
        /// name tree with one node holding the sorted names.
        /// </summary>
        private void WriteNameTrees()
        {
            PdfCosDictionary names = Catalog[PdfNames.Names] as PdfCosDictionary;
            if (names == null)
            {
                names = new PdfCosDictionary();
            }
            javaScriptBlocks.SortByName();
            names[PdfNames.JavaScript] = NameTree(javaScriptBlocks.NamesArray);
            fileAttachments.EncodeAndSortNames();
            names[PdfNames.EmbeddedFiles] = NameTree(fileAttachments.NamesArray);
            namedDestinations.SortByName();
            names[PdfNames.Dests] = NameTree(namedDestinations.NamesArray);
            Catalog[PdfNames.Names] = names.Count > 0 ? names : null;
        }

        private static PdfCosDictionary NameTree(PdfCosArray namesArray)
        {
            if (namesArray == null || namesArray.Length == 0)
            {
                return null;
            }
            PdfCosDictionaryContainer tree = new PdfCosDictionaryContainer();
            tree[PdfNames.Names] = namesArray;
            return tree;
        }

        #endregion
    }
}
