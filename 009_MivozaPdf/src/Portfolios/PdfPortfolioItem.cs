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
        VectorList m_VectorList;
        PdfCosString m_Name;
        PdfPortfolioItemAttributes m_Attributes;
        PdfPortfolioFolder m_Folder;

        /// <summary>
        /// Creates new instance of PdfPortfolioItem class.
        /// </summary>
        public PdfPortfolioItem()
        {
            PdfEmbeddedFile bookmark = new PdfEmbeddedFile();

            PdfFileSpecification members = new PdfFileSpecification();
            members.EmbeddedFile = bookmark;

            m_VectorList = new NetStandard.VectorList();
            m_VectorList.ConnectPage = members;

            m_Name = new PdfCosString();

            DateTime currentDate = DateTime.Now;
            this.CreationDate = currentDate;
            this.ModifyDate = currentDate;
        }

        /// <summary>
        /// The name is left empty here; the item collection sets it from the name-tree key after
        /// construction.
        /// </summary>
        internal PdfPortfolioItem(PdfCosDictionary dictionary)
        {
            m_Name = new PdfCosString();
            m_VectorList = new NetStandard.VectorList(dictionary);

            PdfCosDictionary attributes = dictionary[PdfNames.CI] as PdfCosDictionary;

            if (attributes != null)
            {
                m_Attributes = new PdfPortfolioItemAttributes(attributes);
            }

            // Opening an existing file fills its creation and modification dates with the current
            // time only where none is stored.
            DateTime currentDate = DateTime.Now;

            if (this.CreationDate == DateTime.MinValue)
                this.CreationDate = currentDate;
            if (this.ModifyDate == DateTime.MinValue)
                this.ModifyDate = currentDate;
        }

        internal PdfPortfolioItem(byte[] raw):this()
        {
            this.Payload = raw;
        }

        internal VectorList ReplaceComponent
        {
            get { return m_VectorList; }

            set { m_VectorList = value; }
        }

        internal PdfCosString ConnectPage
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

                // Returns null when any part of the embedded-file chain is absent.
                if (m_VectorList != null && m_VectorList.ConnectPage != null && m_VectorList.ConnectPage.EmbeddedFile != null)
                {
                    raw = m_VectorList.ConnectPage.EmbeddedFile.Data;
                }

                return raw; 
            }

            set 
            {
                // Any missing intermediate object is created first, so setting a payload on a bare
                // item still works.
                if (value == null)
                    throw new ArgumentNullException("Data");

                if (m_VectorList == null)
                    m_VectorList = new NetStandard.VectorList();

                if (m_VectorList.ConnectPage == null)
                    m_VectorList.ConnectPage = new PdfFileSpecification();

                if (m_VectorList.ConnectPage.EmbeddedFile == null)
                    m_VectorList.ConnectPage.EmbeddedFile = new PdfEmbeddedFile();

                m_VectorList.ConnectPage.EmbeddedFile.Data = value;

                //sets datetimes
                m_VectorList.ConnectPage.EmbeddedFile.CreationDate = DateTime.Now;
                m_VectorList.ConnectPage.EmbeddedFile.ModificationDate = DateTime.Now;
            }
        }

        /// <summary>
        /// Gets or sets the file name of this PDF portfolio item-file.
        /// </summary>
        public string FileName
        {
            get 
            {
                return m_VectorList.DeployAspect; 
            }

            set 
            {
                // The name-tree key follows the file name, so renaming also changes the name used
                // for lookup and sorting.
                if (value != this.FileName)
                {
                    m_VectorList.DeployAspect = value;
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
                string mimeType = null;

                if (m_VectorList != null && m_VectorList.ConnectPage != null && m_VectorList.ConnectPage.EmbeddedFile != null)
                {
                    mimeType = m_VectorList.ConnectPage.EmbeddedFile.MimeType;
                }

                return mimeType; 
            }
            set 
            {
                if (m_VectorList == null)
                    m_VectorList = new NetStandard.VectorList();

                if (m_VectorList.ConnectPage == null)
                    m_VectorList.ConnectPage = new PdfFileSpecification();

                if (m_VectorList.ConnectPage.EmbeddedFile == null)
                    m_VectorList.ConnectPage.EmbeddedFile = new PdfEmbeddedFile();

                m_VectorList.ConnectPage.EmbeddedFile.MimeType = value;
                // Changing the MIME type also updates the stored modification date.
                m_VectorList.ConnectPage.EmbeddedFile.ModificationDate = DateTime.Now;
            }
        }

        /// <summary>
        /// Gets or sets the description for this PDF portfolio item-file.
        /// </summary>
        public string Description
        {
            get { return m_VectorList.ReplaceComponent; }
            set 
            {
                m_VectorList.ReplaceComponent = value;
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
                DateTime date = DateTime.MinValue;
                
                // Returns DateTime.MinValue when the date cannot be reached, not an exception.
                if (m_VectorList != null && m_VectorList.ConnectPage != null && m_VectorList.ConnectPage.EmbeddedFile != null)
                {
                    date = m_VectorList.ConnectPage.EmbeddedFile.CreationDate; 
                }

                return date;
            }
            set 
            {
                if (m_VectorList == null)
                    m_VectorList = new NetStandard.VectorList();

                if (m_VectorList.ConnectPage == null)
                    m_VectorList.ConnectPage = new PdfFileSpecification();

                if (m_VectorList.ConnectPage.EmbeddedFile == null)
                    m_VectorList.ConnectPage.EmbeddedFile = new PdfEmbeddedFile();

                m_VectorList.ConnectPage.EmbeddedFile.CreationDate = value;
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
                
                if (m_VectorList != null && m_VectorList.ConnectPage != null && m_VectorList.ConnectPage.EmbeddedFile != null)
                {
                    date = m_VectorList.ConnectPage.EmbeddedFile.ModificationDate; 
                }

                return date;
            }

            set 
            {
                if (m_VectorList == null)
                    m_VectorList = new NetStandard.VectorList();

                if (m_VectorList.ConnectPage == null)
                    m_VectorList.ConnectPage = new PdfFileSpecification();

                if (m_VectorList.ConnectPage.EmbeddedFile == null)
                    m_VectorList.ConnectPage.EmbeddedFile = new PdfEmbeddedFile();

                m_VectorList.ConnectPage.EmbeddedFile.ModificationDate = value;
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
                if (m_Attributes != value)
                {
                    m_Attributes = value;

                    if (m_Attributes != null)
                    {
                        // This uses InsertEditor of the vector list, not the null-guarded path
                        // used by the date and data setters.
                        m_VectorList.InsertEditor[PdfNames.CI] = m_Attributes.InsertPath;
                    }
                    else
                    {
                        m_VectorList.InsertEditor[PdfNames.CI] = null;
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
