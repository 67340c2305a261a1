/*
 * Represents one file in a portfolio as a chain of objects: a FileSpecification whose
 * EmbeddedFiles holds a PdfEmbeddedFile carrying the bytes, MIME type and creation and
 * modification dates. The getters read through that chain and return null or DateTime.MinValue
 * when any link is missing, while the data, MIME type and date setters first create the missing
 * links and then write. Alongside the chain the item keeps a PdfCosString name, which
 * PdfPortfolioItemCollection stores as the key next to the file specification dictionary in its
 * names array, plus optional /CI attributes and a folder reference. Several setters also refresh
 * the modification date.
 */
namespace Mivoza.Pdf.Portfolios
{
    using Core;
    using Core.Cos;
    using NetStandard;
    using System;

    /// <summary>
    /// Represents Pdf portfolio item-file.
    /// </summary>
    public class PdfPortfolioItem
    {
        /// <summary>
        /// Root of the chain that the data, MIME and date properties walk; FileName, Description
        /// and Attributes dereference it directly, so they need it to be non-null.
        /// </summary>
        FileSpecification m_FileSpecification;
        /// <summary>
        /// This is the key the item is listed under in the collection's names array; it starts
        /// empty and is filled by FileName, by the collection on load, or with a generated value
        /// when inserted empty.
        /// </summary>
        PdfCosString m_Name;
        PdfPortfolioItemAttributes m_Attributes;
        /// <summary>
        /// This reference is stored only here, and nothing in this class writes it into the file
        /// specification.
        /// </summary>
        PdfPortfolioFolder m_Folder;

        /// <summary>
        /// Creates new instance of PdfPortfolioItem class.
        /// </summary>
        public PdfPortfolioItem()
        {
            // The chain is built from the inside out so that every property getter finds all three
            // links.
            PdfEmbeddedFile bookmark = new PdfEmbeddedFile();

            PdfFileSpecification members = new PdfFileSpecification();
            members.EmbeddedFile = bookmark;

            m_FileSpecification = new NetStandard.FileSpecification();
            m_FileSpecification.EmbeddedFiles = members;

            m_Name = new PdfCosString();

            // A single timestamp is read and used for both dates, so a new item starts with equal
            // creation and modification dates.
            DateTime currentDate = DateTime.Now;
            this.CreationDate = currentDate;
            this.ModifyDate = currentDate;
        }

        internal PdfPortfolioItem(PdfCosDictionary dictionary)
        {
            // The name starts empty here, and PdfPortfolioItemCollection assigns CosName from its
            // names array right after constructing the item.
            m_Name = new PdfCosString();
            m_FileSpecification = new NetStandard.FileSpecification(dictionary);

            PdfCosDictionary attributes = dictionary[PdfNames.CI] as PdfCosDictionary;

            if (attributes != null)
            {
                m_Attributes = new PdfPortfolioItemAttributes(attributes);
            }

            // Opening an existing file fills its creation and modification dates with the current
            // time only where none is stored.
            DateTime currentDate = DateTime.Now;

            // The getters also return DateTime.MinValue when a link of the chain is missing, and
            // in that case the setters here create the missing objects before storing the date.
            if (this.CreationDate == DateTime.MinValue)
                this.CreationDate = currentDate;
            if (this.ModifyDate == DateTime.MinValue)
                this.ModifyDate = currentDate;
        }

        /// <summary>
        /// This runs the public constructor first, so the dates it sets are then replaced by the
        /// two DateTime.Now reads in the Payload setter.
        /// </summary>
        internal PdfPortfolioItem(byte[] raw):this()
        {
            this.Payload = raw;
        }

        internal FileSpecification FileSpecification
        {
            get { return m_FileSpecification; }

            set { m_FileSpecification = value; }
        }

        internal PdfCosString CosName
        {
            get { return m_Name;}

            set { m_Name = value; }
        }

       

        /// <summary>
        /// Gets or sets the byte array for this PDF portfolio item.
        /// </summary>
        public byte[] Payload
        {
            get 
            {
                byte[] raw = null;

                // This returns null rather than throwing when any of the three links is absent.
                if (m_FileSpecification != null && m_FileSpecification.EmbeddedFiles != null && m_FileSpecification.EmbeddedFiles.EmbeddedFile != null)
                {
                    raw = m_FileSpecification.EmbeddedFiles.EmbeddedFile.Data;
                }

                return raw; 
            }

            set 
            {
                if (value == null)
                    throw new ArgumentNullException("Data");

                // Missing links are created from the outside in, so the assignment below always
                // has a PdfEmbeddedFile to write to.
                if (m_FileSpecification == null)
                    m_FileSpecification = new NetStandard.FileSpecification();

                if (m_FileSpecification.EmbeddedFiles == null)
                    m_FileSpecification.EmbeddedFiles = new PdfFileSpecification();

                if (m_FileSpecification.EmbeddedFiles.EmbeddedFile == null)
                    m_FileSpecification.EmbeddedFiles.EmbeddedFile = new PdfEmbeddedFile();

                // Both dates are reset on every assignment, so replacing the bytes of an existing
                // item also moves its creation date to now.
                m_FileSpecification.EmbeddedFiles.EmbeddedFile.Data = value;

                //sets datetimes
                m_FileSpecification.EmbeddedFiles.EmbeddedFile.CreationDate = DateTime.Now;
                m_FileSpecification.EmbeddedFiles.EmbeddedFile.ModificationDate = DateTime.Now;
            }
        }

        /// <summary>
        /// Gets or sets the file name of this PDF portfolio item-file.
        /// </summary>
        public string FileName
        {
            get 
            {
                return m_FileSpecification.FileName; 
            }

            set 
            {
                // Only a changed value is written, and it goes to both the file specification and
                // the name key, so the names array entry follows the file name; the modification
                // date is not touched.
                if (value != this.FileName)
                {
                    m_FileSpecification.FileName = value;
                    m_Name.Value = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the MIME type for this PDF portfolio item-file.
        /// </summary>
        public string MimeType
        {
            get 
            {
                // This returns null when any link is missing, the same as Payload.
                string mimeType = null;

                if (m_FileSpecification != null && m_FileSpecification.EmbeddedFiles != null && m_FileSpecification.EmbeddedFiles.EmbeddedFile != null)
                {
                    mimeType = m_FileSpecification.EmbeddedFiles.EmbeddedFile.MimeType;
                }

                return mimeType; 
            }
            set 
            {
                if (m_FileSpecification == null)
                    m_FileSpecification = new NetStandard.FileSpecification();

                if (m_FileSpecification.EmbeddedFiles == null)
                    m_FileSpecification.EmbeddedFiles = new PdfFileSpecification();

                if (m_FileSpecification.EmbeddedFiles.EmbeddedFile == null)
                    m_FileSpecification.EmbeddedFiles.EmbeddedFile = new PdfEmbeddedFile();

                // Null is passed through unchecked, and the modification date is refreshed on
                // every assignment, even of the same value.
                m_FileSpecification.EmbeddedFiles.EmbeddedFile.MimeType = value;
                m_FileSpecification.EmbeddedFiles.EmbeddedFile.ModificationDate = DateTime.Now;
            }
        }

        /// <summary>
        /// Gets or sets the description for this PDF portfolio item-file.
        /// </summary>
        public string Description
        {
            get { return m_FileSpecification.Description; }
            set 
            {
                m_FileSpecification.Description = value;
                // This goes through the ModifyDate setter, so missing EmbeddedFiles or
                // EmbeddedFile objects are created here as well.
                this.ModifyDate = DateTime.Now;
            }
        }

        /// <summary>
        /// Gets or sets the creation date of this PDF portfolio item-file.
        /// </summary>
        public DateTime CreationDate
        {
            get 
            {
                // DateTime.MinValue marks both a missing chain and an unset date, and the
                // dictionary constructor relies on this to fill in defaults.
                DateTime date = DateTime.MinValue;
                
                if (m_FileSpecification != null && m_FileSpecification.EmbeddedFiles != null && m_FileSpecification.EmbeddedFiles.EmbeddedFile != null)
                {
                    date = m_FileSpecification.EmbeddedFiles.EmbeddedFile.CreationDate; 
                }

                return date;
            }
            set 
            {
                if (m_FileSpecification == null)
                    m_FileSpecification = new NetStandard.FileSpecification();

                if (m_FileSpecification.EmbeddedFiles == null)
                    m_FileSpecification.EmbeddedFiles = new PdfFileSpecification();

                if (m_FileSpecification.EmbeddedFiles.EmbeddedFile == null)
                    m_FileSpecification.EmbeddedFiles.EmbeddedFile = new PdfEmbeddedFile();

                // Unlike Payload, this sets only the creation date and leaves the modification
                // date as it was.
                m_FileSpecification.EmbeddedFiles.EmbeddedFile.CreationDate = value;
            }
        }

        /// <summary>
        /// Gets or sets the date this PDF portfolio item-file was modified.
        /// </summary>
        public DateTime ModifyDate
        {
            get 
            {
                DateTime date = DateTime.MinValue;
                
                if (m_FileSpecification != null && m_FileSpecification.EmbeddedFiles != null && m_FileSpecification.EmbeddedFiles.EmbeddedFile != null)
                {
                    date = m_FileSpecification.EmbeddedFiles.EmbeddedFile.ModificationDate; 
                }

                return date;
            }

            set 
            {
                if (m_FileSpecification == null)
                    m_FileSpecification = new NetStandard.FileSpecification();

                if (m_FileSpecification.EmbeddedFiles == null)
                    m_FileSpecification.EmbeddedFiles = new PdfFileSpecification();

                if (m_FileSpecification.EmbeddedFiles.EmbeddedFile == null)
                    m_FileSpecification.EmbeddedFiles.EmbeddedFile = new PdfEmbeddedFile();

                m_FileSpecification.EmbeddedFiles.EmbeddedFile.ModificationDate = value;
            }
        }

        /// <summary>
        /// Gets or sets the attributes for this PDF portfolio item-file.
        /// </summary>
        public PdfPortfolioItemAttributes Attributes
        {
            get { return m_Attributes; }
            set
            {
                // This compares references; a different attributes object replaces the whole /CI
                // entry, and null writes null there.
                if (m_Attributes != value)
                {
                    m_Attributes = value;

                    if (m_Attributes != null)
                    {
                        // This uses the file specification's Dictionary, not the null-guarded path
                        // used by the date and data setters.
                        m_FileSpecification.Dictionary[PdfNames.CI] = m_Attributes.CosDictionary;
                    }
                    else
                    {
                        m_FileSpecification.Dictionary[PdfNames.CI] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the PDF portfolio folder to which this item is assigned.
        /// </summary>
        public PdfPortfolioFolder Folder
        {
            get { return m_Folder; }

            set 
            {
                m_Folder = value; 
            }
        }
    }
}
