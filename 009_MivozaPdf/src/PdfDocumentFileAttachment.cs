/*
 * Public view of one document-level attached file. It sits on a chain of three objects:
 * FileSpecification, then the PdfFileSpecification in its EmbeddedFiles, then a PdfEmbeddedFile.
 * Each getter that goes through EmbeddedFiles returns null or DateTime.MinValue when a link is
 * missing. The payload, MIME type and date setters first create any missing link. The attachment
 * name is a separate PdfCosString, and the collection inserts it as the key in its names array.
 */
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.NetStandard;
using System;

namespace Mivoza.Pdf
{
    public class PdfDocumentFileAttachment
    {
        /// <summary>
        /// Builds the full chain up front, marks the relationship Unspecified, and gives the
        /// creation and modification dates one shared instant.
        /// </summary>
        public PdfDocumentFileAttachment()
        {
            PdfEmbeddedFile fileAttachmentParams = new PdfEmbeddedFile();
            PdfFileSpecification fileSpec = new PdfFileSpecification();
            fileSpec.EmbeddedFile = fileAttachmentParams;
            fileSpecification = new FileSpecification();
            fileSpecification.EmbeddedFiles = fileSpec;
            RelationshipToOwner = PdfFileAttachmentRelationship.Unspecified;
            attachmentName = new PdfCosString();
            DateTime tmpDate = DateTime.Now;
            CreationDate = tmpDate;
            ModifyDate = tmpDate;
        }

        /// <summary>
        /// Wraps a file specification read from an existing document. The dates are set to now only
        /// when no embedded stream exists; stored values are kept.
        /// </summary>
        internal PdfDocumentFileAttachment(PdfCosDictionary theFileSpec)
        {
            attachmentName = new PdfCosString();
            fileSpecification = new FileSpecification(theFileSpec);
            if (fileSpecification.EmbeddedFiles == null || fileSpecification.EmbeddedFiles.EmbeddedFile == null)
            {
                DateTime tmpDate = DateTime.Now;
                CreationDate = tmpDate;
                ModifyDate = tmpDate;
            }
        }

        /// <summary>
        /// Runs the parameterless constructor first so the chain exists. The Payload setter then
        /// compresses the bytes and resets both dates to now; a null array throws
        /// ArgumentNullException.
        /// </summary>
        public PdfDocumentFileAttachment(byte[] fileData)
            : this()
        {
            Payload = fileData;
        }

        internal FileSpecification FileSpec
        {
            get
            {
                return fileSpecification;
            }
            set
            {
                fileSpecification = value;
            }
        }

        internal PdfCosString CosName
        {
            get
            {
                return attachmentName;
            }
            set
            {
                attachmentName = value;
            }
        }

        public PdfFileAttachmentRelationship RelationshipToOwner
        {
            // Reads the AFRelationship name and defaults to /Unspecified when it is absent; any
            // name other than the four tested also maps to Unspecified.
            get
            {
                PdfFileAttachmentRelationship relationship = PdfFileAttachmentRelationship.Unspecified;
                string name = fileSpecification.Dictionary.CleanPath("/AFRelationship", "/Unspecified");
                if (name == "/Source")
                {
                    relationship = PdfFileAttachmentRelationship.Source;
                }
                else if (name == "/Data")
                {
                    relationship = PdfFileAttachmentRelationship.Data;
                }
                else if (name == "/Alternative")
                {
                    relationship = PdfFileAttachmentRelationship.Alternative;
                }
                else if (name == "/Supplement")
                {
                    relationship = PdfFileAttachmentRelationship.Supplement;
                }
                return relationship;
            }
            // Writes a slash plus the enum member's name, so the getter reads back only members
            // whose names match the four strings it tests.
            set
            {
                fileSpecification.Dictionary["/AFRelationship"] = new PdfCosName("/" + value.ToString());
            }
        }

        public byte[] Payload
        {
            get
            {
                byte[] data = null;
                if (fileSpecification != null)
                {
                    if (fileSpecification.EmbeddedFiles != null)
                    {
                        if (fileSpecification.EmbeddedFiles.EmbeddedFile != null)
                        {
                            data = fileSpecification.EmbeddedFiles.EmbeddedFile.Data;
                        }
                    }
                }
                return data;
            }
            // Builds missing links and then stores the data, which compresses it and sets the
            // modification date. Both dates are then overwritten with now, so replacing the
            // payload also resets the creation date.
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Data");
                }
                if (fileSpecification == null)
                {
                    fileSpecification = new FileSpecification();
                }
                if (fileSpecification.EmbeddedFiles == null)
                {
                    fileSpecification.EmbeddedFiles = new PdfFileSpecification();
                }
                if (fileSpecification.EmbeddedFiles.EmbeddedFile == null)
                {
                    fileSpecification.EmbeddedFiles.EmbeddedFile = new PdfEmbeddedFile();
                }
                fileSpecification.EmbeddedFiles.EmbeddedFile.Data = value;
                fileSpecification.EmbeddedFiles.EmbeddedFile.CreationDate = DateTime.Now;
                fileSpecification.EmbeddedFiles.EmbeddedFile.ModificationDate = DateTime.Now;
            }
        }

        public string FileName
        {
            get
            {
                return fileSpecification.FileName;
            }
            // Skips the write when the name is unchanged. Otherwise the file specification name
            // and the Value of the attachment's key string change together; that key string is the
            // object the collection inserts into its names array.
            set
            {
                if (value != FileName)
                {
                    fileSpecification.FileName = value;
                    attachmentName.Value = value;
                }
            }
        }

        public string MimeType
        {
            get
            {
                string mimeType = null;
                if (fileSpecification != null)
                {
                    if (fileSpecification.EmbeddedFiles != null)
                    {
                        if (fileSpecification.EmbeddedFiles.EmbeddedFile != null)
                        {
                            mimeType = fileSpecification.EmbeddedFiles.EmbeddedFile.MimeType;
                        }
                    }
                }
                return mimeType;
            }
            // Creates missing links, stores the type on the embedded stream and sets the
            // modification date to now.
            set
            {
                if (fileSpecification == null)
                {
                    fileSpecification = new FileSpecification();
                }
                if (fileSpecification.EmbeddedFiles == null)
                {
                    fileSpecification.EmbeddedFiles = new PdfFileSpecification();
                }
                if (fileSpecification.EmbeddedFiles.EmbeddedFile == null)
                {
                    fileSpecification.EmbeddedFiles.EmbeddedFile = new PdfEmbeddedFile();
                }
                fileSpecification.EmbeddedFiles.EmbeddedFile.MimeType = value;
                fileSpecification.EmbeddedFiles.EmbeddedFile.ModificationDate = DateTime.Now;
            }
        }

        public string Description
        {
            get
            {
                return fileSpecification.Description;
            }
            // Also sets ModifyDate to now, which creates any missing embedded-file link through
            // the ModifyDate setter.
            set
            {
                fileSpecification.Description = value;
                ModifyDate = DateTime.Now;
            }
        }

        public DateTime CreationDate
        {
            get
            {
                DateTime creationDate = DateTime.MinValue;
                if (fileSpecification != null)
                {
                    if (fileSpecification.EmbeddedFiles != null)
                    {
                        if (fileSpecification.EmbeddedFiles.EmbeddedFile != null)
                        {
                            creationDate = fileSpecification.EmbeddedFiles.EmbeddedFile.CreationDate;
                        }
                    }
                }
                return creationDate;
            }
            // Touches only the embedded file's Params entry; unlike the Payload setter, it leaves
            // the modification date alone.
            set
            {
                if (fileSpecification == null)
                {
                    fileSpecification = new FileSpecification();
                }
                if (fileSpecification.EmbeddedFiles == null)
                {
                    fileSpecification.EmbeddedFiles = new PdfFileSpecification();
                }
                if (fileSpecification.EmbeddedFiles.EmbeddedFile == null)
                {
                    fileSpecification.EmbeddedFiles.EmbeddedFile = new PdfEmbeddedFile();
                }
                fileSpecification.EmbeddedFiles.EmbeddedFile.CreationDate = value;
            }
        }

        public DateTime ModifyDate
        {
            get
            {
                DateTime modDate = DateTime.MinValue;
                if (fileSpecification != null)
                {
                    if (fileSpecification.EmbeddedFiles != null)
                    {
                        if (fileSpecification.EmbeddedFiles.EmbeddedFile != null)
                        {
                            modDate = fileSpecification.EmbeddedFiles.EmbeddedFile.ModificationDate;
                        }
                    }
                }
                return modDate;
            }
            set
            {
                if (fileSpecification == null)
                {
                    fileSpecification = new FileSpecification();
                }
                if (fileSpecification.EmbeddedFiles == null)
                {
                    fileSpecification.EmbeddedFiles = new PdfFileSpecification();
                }
                if (fileSpecification.EmbeddedFiles.EmbeddedFile == null)
                {
                    fileSpecification.EmbeddedFiles.EmbeddedFile = new PdfEmbeddedFile();
                }
                fileSpecification.EmbeddedFiles.EmbeddedFile.ModificationDate = value;
            }
        }

        /// <summary>
        /// Can be replaced through FileSpec. It must be non-null for FileName, Description and
        /// RelationshipToOwner, which read it without a null check.
        /// </summary>
        private FileSpecification fileSpecification;

        /// <summary>
        /// Starts as an empty string; the collection generates a name when it inserts an attachment
        /// whose name is empty.
        /// </summary>
        private PdfCosString attachmentName;
    }
}
