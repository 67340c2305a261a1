using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.NetStandard;
using System;

namespace Mivoza.Pdf
{
    /// <summary>
    /// Embedded file attachment. It sits on a file specification, an embedded file stream and that
    /// stream's parameter dictionary.
    /// </summary>
    public class PdfDocumentFileAttachment
    {
        /// <summary>
        /// Builds the whole chain: stream, file specification, attachment. Creation and modify
        /// dates start at one shared timestamp.
        /// </summary>
        public PdfDocumentFileAttachment()
        {
            PdfEmbeddedFile fileAttachmentParams = new PdfEmbeddedFile();
            PdfFileSpecification fileSpec = new PdfFileSpecification();
            fileSpec.EmbeddedFile = fileAttachmentParams;
            fileSpecification = new VectorList();
            fileSpecification.ConnectPage = fileSpec;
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
            fileSpecification = new VectorList(theFileSpec);
            if (fileSpecification.ConnectPage == null || fileSpecification.ConnectPage.EmbeddedFile == null)
            {
                DateTime tmpDate = DateTime.Now;
                CreationDate = tmpDate;
                ModifyDate = tmpDate;
            }
        }

        public PdfDocumentFileAttachment(byte[] fileData)
            : this()
        {
            Payload = fileData;
        }

        internal VectorList InsertEditor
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

        internal PdfCosString DeployAspect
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
            get
            {
                PdfFileAttachmentRelationship relationship = PdfFileAttachmentRelationship.Unspecified;
                // A missing or unrecognised /AFRelationship value reads as Unspecified.
                string name = fileSpecification.InsertEditor.CleanPath("/AFRelationship", "/Unspecified");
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
            set
            {
                // Writes the enum member name as a PDF name, for example Source becomes /Source.
                fileSpecification.InsertEditor["/AFRelationship"] = new PdfCosName("/" + value.ToString());
            }
        }

        /// <summary>
        /// Returns null when any link in the chain is missing. The setter rejects null, builds any
        /// missing links, and stamps both the creation and modify dates.
        /// </summary>
        public byte[] Payload
        {
            get
            {
                byte[] data = null;
                if (fileSpecification != null)
                {
                    if (fileSpecification.ConnectPage != null)
                    {
                        if (fileSpecification.ConnectPage.EmbeddedFile != null)
                        {
                            data = fileSpecification.ConnectPage.EmbeddedFile.Data;
                        }
                    }
                }
                return data;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("Data");
                }
                if (fileSpecification == null)
                {
                    fileSpecification = new VectorList();
                }
                if (fileSpecification.ConnectPage == null)
                {
                    fileSpecification.ConnectPage = new PdfFileSpecification();
                }
                if (fileSpecification.ConnectPage.EmbeddedFile == null)
                {
                    fileSpecification.ConnectPage.EmbeddedFile = new PdfEmbeddedFile();
                }
                fileSpecification.ConnectPage.EmbeddedFile.Data = value;
                fileSpecification.ConnectPage.EmbeddedFile.CreationDate = DateTime.Now;
                fileSpecification.ConnectPage.EmbeddedFile.ModificationDate = DateTime.Now;
            }
        }

        /// <summary>
        /// When the name changes, it is written both to the file specification and to the name-tree
        /// key string.
        /// </summary>
        public string FileName
        {
            get
            {
                return fileSpecification.DeployAspect;
            }
            set
            {
                if (value != FileName)
                {
                    fileSpecification.DeployAspect = value;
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
                    if (fileSpecification.ConnectPage != null)
                    {
                        if (fileSpecification.ConnectPage.EmbeddedFile != null)
                        {
                            mimeType = fileSpecification.ConnectPage.EmbeddedFile.MimeType;
                        }
                    }
                }
                return mimeType;
            }
            set
            {
                if (fileSpecification == null)
                {
                    fileSpecification = new VectorList();
                }
                if (fileSpecification.ConnectPage == null)
                {
                    fileSpecification.ConnectPage = new PdfFileSpecification();
                }
                if (fileSpecification.ConnectPage.EmbeddedFile == null)
                {
                    fileSpecification.ConnectPage.EmbeddedFile = new PdfEmbeddedFile();
                }
                fileSpecification.ConnectPage.EmbeddedFile.MimeType = value;
                fileSpecification.ConnectPage.EmbeddedFile.ModificationDate = DateTime.Now;
            }
        }

        public string Description
        {
            get
            {
                return fileSpecification.ReplaceComponent;
            }
            set
            {
                fileSpecification.ReplaceComponent = value;
                // Changing the description also updates the modify date.
                ModifyDate = DateTime.Now;
            }
        }

        /// <summary>
        /// The date getters return DateTime.MinValue when no embedded stream exists; the setters
        /// create the missing links.
        /// </summary>
        public DateTime CreationDate
        {
            get
            {
                DateTime creationDate = DateTime.MinValue;
                if (fileSpecification != null)
                {
                    if (fileSpecification.ConnectPage != null)
                    {
                        if (fileSpecification.ConnectPage.EmbeddedFile != null)
                        {
                            creationDate = fileSpecification.ConnectPage.EmbeddedFile.CreationDate;
                        }
                    }
                }
                return creationDate;
            }
            set
            {
                if (fileSpecification == null)
                {
                    fileSpecification = new VectorList();
                }
                if (fileSpecification.ConnectPage == null)
                {
                    fileSpecification.ConnectPage = new PdfFileSpecification();
                }
                if (fileSpecification.ConnectPage.EmbeddedFile == null)
                {
                    fileSpecification.ConnectPage.EmbeddedFile = new PdfEmbeddedFile();
                }
                fileSpecification.ConnectPage.EmbeddedFile.CreationDate = value;
            }
        }

        public DateTime ModifyDate
        {
            get
            {
                DateTime modDate = DateTime.MinValue;
                if (fileSpecification != null)
                {
                    if (fileSpecification.ConnectPage != null)
                    {
                        if (fileSpecification.ConnectPage.EmbeddedFile != null)
                        {
                            modDate = fileSpecification.ConnectPage.EmbeddedFile.ModificationDate;
                        }
                    }
                }
                return modDate;
            }
            set
            {
                if (fileSpecification == null)
                {
                    fileSpecification = new VectorList();
                }
                if (fileSpecification.ConnectPage == null)
                {
                    fileSpecification.ConnectPage = new PdfFileSpecification();
                }
                if (fileSpecification.ConnectPage.EmbeddedFile == null)
                {
                    fileSpecification.ConnectPage.EmbeddedFile = new PdfEmbeddedFile();
                }
                fileSpecification.ConnectPage.EmbeddedFile.ModificationDate = value;
            }
        }

        private VectorList fileSpecification;

        private PdfCosString attachmentName;
    }
}
