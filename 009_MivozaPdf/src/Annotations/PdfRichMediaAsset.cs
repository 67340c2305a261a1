using System;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// Represents a Rich Media Asset.
    /// </summary>
    public class PdfRichMediaAsset
    {
        private FileSpecification cosDictionary;

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the PdfRichMediaAsset class.
        /// </summary>
        public PdfRichMediaAsset()
        {
            // Builds an empty asset whose nested holders exist up front, so the data and MIME type
            // setters can write without null checks.
            cosDictionary = new FileSpecification();

            cosDictionary.EmbeddedFiles = new PdfFileSpecification();
            cosDictionary.EmbeddedFiles.EmbeddedFile = new PdfEmbeddedFile();
        }

        /// <summary>
        /// Initializes a new instance of the PdfRichMediaAsset class.
        /// </summary>
        /// <param name="assetName">The asset name</param>
        /// <param name="assetData">The asset data</param>
        public PdfRichMediaAsset(string assetName, byte[] assetData)
            : this()
        {
            AssetName = assetName;
            AssetData = assetData;
        }

        /// <summary>
        /// The dictionary loaded from a file is wrapped and given a name. Its nested holders are
        /// not created here, so the data and MIME type accessors depend on the loaded content.
        /// </summary>
        internal PdfRichMediaAsset(string assetName, PdfCosDictionary assetDictionary)
        {
            cosDictionary = new FileSpecification(assetDictionary);

            AssetName = assetName;
        }

        #endregion Constructors

        #region Internal Properties

        internal FileSpecification FileSpec
        {
            get
            {
                return cosDictionary;
            }
            set
            {
                cosDictionary = value;
            }
        }

        #endregion Internal Properties

        #region Public Properties

        /// <summary>
        /// Gets or sets the name of the asset.
        /// </summary>
        /// <value>
        /// The asset name.
        /// </value>
        public string AssetName
        {
            get
            {
                return cosDictionary.FileName;
            }
            set
            {
                // Both null and empty names are rejected, but the exception's message text is
                // passed as its parameter name.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("AssetName cannot be empty.");
                }

                cosDictionary.FileName = value;
            }
        }

        /// <summary>
        /// Gets or sets the asset data.
        /// </summary>
        /// <value>
        /// The asset data.
        /// </value>
        public byte[] AssetData
        {
            get
            {
                return cosDictionary.EmbeddedFiles.EmbeddedFile.Data;
            }
            set
            {
                // Null data is rejected. An empty array is accepted.
                if (value == null)
                {
                    throw new ArgumentNullException();
                }

                cosDictionary.EmbeddedFiles.EmbeddedFile.Data = value;
            }
        }

        /// <summary>
        /// Gets or sets the Mime type of the rich media asset.
        /// </summary>
        /// <value>
        /// The mime type.
        /// </value>
        public string MimeType
        {
            get
            {
                return cosDictionary.EmbeddedFiles.EmbeddedFile.MimeType;
            }
            set
            {
                // The MIME type cannot be cleared once set, because null and empty values are
                // rejected.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("MimeType", "MimeType cannot be null or empty.");
                }

                cosDictionary.EmbeddedFiles.EmbeddedFile.MimeType = value;
            }
        }

        #endregion Public Properties
    }
}
