/*
 * Abstract base for a PDF document that owns a PdfFile, exposes its catalog dictionary and writes
 * the file out through Save. Each Save overload funnels into the virtual three-argument Save. That
 * method hands the stream, the id bytes and the given security handler to PdfFile.SaveDocument.
 * The id stays null until InitDocument fills it, so a Save before InitDocument passes null.
 */
using System.IO;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core.Security;
using Mivoza.Pdf.DigitalSignatures;
using System;

namespace Mivoza.Pdf
{
    public abstract class PdfDocument
    {
        protected PdfDocument()
        {
            pdfFile = new PdfFile();
        }

        internal PdfFile QuotePlugin
        {
            get
            {
                return pdfFile;
            }
        }

        public PdfCosDictionary CosDictionary
        {
            get
            {
                return pdfFile.DocumentCatalog;
            }
        }

        public byte[] ID
        {
            get
            {
                return id;
            }
        }

        public PdfSecurityHandler SecurityHandler
        {
            get
            {
                return securityHandler;
            }
        }

        public PdfDocumentSecurityStore DocumentSecurityStore
        {
            get
            {
                return documentSecurityStore;
            }
            // Also mirrors the store into the catalog's DSS entry, assigning null there when the
            // store is cleared.
            set
            {
                documentSecurityStore = value;
                if (documentSecurityStore == null)
                {
                    pdfFile.DocumentCatalog[PdfNames.DSS] = null;
                }
                else
                {
                    pdfFile.DocumentCatalog[PdfNames.DSS] = documentSecurityStore.CosDictionary;
                }
            }
        }

        /// <summary>
        /// Fills a fresh 16-byte id from System.Random, one byte per Next(256) call; the file
        /// argument is not read here.
        /// </summary>
        protected virtual void InitDocument(PdfFile file)
        {
            Random rg = new Random();
            id = new byte[16];
            for (int i = 0; i < id.Length; i++)
            {
                id[i] = (byte)(rg.Next(256));
            }
        }

        protected virtual void UpdateFileAttachments()
        {
        }

        public void Save(Stream stream)
        {
            Save(stream, null);
        }

        public void Save(Stream stream, PdfSecurityHandler securityHandler)
        {
            Save(stream, securityHandler, false);
        }

        public void Save(Stream stream, bool enableObjectCompression)
        {
            Save(stream, null, enableObjectCompression);
        }

        /// <summary>
        /// Passes the securityHandler argument, not the field of the same name.
        /// </summary>
        public virtual void Save(Stream stream, PdfSecurityHandler securityHandler, bool enableObjectCompression)
        {
            pdfFile.SaveDocument(stream, id, securityHandler, enableObjectCompression);
        }

        protected PdfFile pdfFile;

        protected byte[] id;

        protected PdfSecurityHandler securityHandler;

        protected PdfDocumentSecurityStore documentSecurityStore;
    }
}
