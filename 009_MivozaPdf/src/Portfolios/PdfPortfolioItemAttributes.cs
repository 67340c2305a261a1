namespace Mivoza.Pdf.Portfolios
{
    using Core;
    using Core.Cos;
    using NetStandard;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Represents Pdf portfolio item-file attributes.
    /// </summary>
    public class PdfPortfolioItemAttributes
    {
        PdfCosDictionary m_PdfCosDictionary;

        /// <summary>
        /// Creates new instance of PdfPortfolioItemAttributes class.
        /// </summary>
        public PdfPortfolioItemAttributes()
        {
            m_PdfCosDictionary=new PdfCosDictionary();
            m_PdfCosDictionary[PdfNames.Type] = PdfNames.CollectionItem;
        }

        internal PdfPortfolioItemAttributes(PdfCosDictionary dictionary)
        {
            m_PdfCosDictionary = dictionary;
        }

        internal PdfCosDictionary CosDictionary
        {
            get { return m_PdfCosDictionary; }
        }

        /// <summary>
        /// Gets or sets attribute value for the specified attribute key.
        /// </summary>
        /// <remarks>
        /// Actual underlying PDF object type of the attribute value can be one of the object types described in 'Basic Data Types' section of PDF spec.
        /// </remarks>
        public PdfCosObject this[string attributeKey]
        {
            get
            {
                if (string.IsNullOrEmpty(attributeKey))
                {
                    throw new ArgumentNullException("attributeKey", "Attribute key cannot be null or empty.");
                }

                // Keys are passed through PdfSyntax.EscapeName and prefixed with "/" to form the stored
                // name, so callers use bare keys without a slash.
                attributeKey = "/" + PdfSyntax.EscapeName(attributeKey);

                return m_PdfCosDictionary[attributeKey];
            }

            set
            {
                if (string.IsNullOrEmpty(attributeKey))
                {
                    throw new ArgumentNullException("attributeKey", "Attribute key cannot be null or empty.");
                }

                //Type =CollectionItem is reserved.
                if (attributeKey == "Type")
                {
                    throw new ArgumentException("attributeKey", "'Type' is a reserved key, it cannot be used as an attribute key.");
                }

                attributeKey = "/" + PdfSyntax.EscapeName(attributeKey);

                if (value != null )
                {
                    m_PdfCosDictionary[attributeKey] = value;
                }
                else
                {
                    // Assigning null removes the key instead of storing a null value.
                    m_PdfCosDictionary.ExtractDatabase(attributeKey);
                }
            }
        }

        /// <summary>
        /// Gets attribute keys in this attributes.
        /// </summary>
        public string[] Keys
        {
            get 
            {
                List<string> keys = new List<string>();

                string[] cosKeys = m_PdfCosDictionary.Keys;

                for (int i = 0; i < cosKeys.Length; i++)
                {
                    //Type is reserved, exclude
                    if (cosKeys[i] == "/Type")
                    {
                        continue;
                    }

                    // Strips the leading "/" and reverses the key encoding, so Keys returns the
                    // same form the indexer accepts.
                    string key = PdfSyntax.UnescapeName(cosKeys[i].Substring(1));

                    keys.Add(key);
                }

                return keys.ToArray(); 
            }
        }
    }
}
