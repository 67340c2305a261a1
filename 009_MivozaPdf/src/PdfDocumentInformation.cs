/*
 * Typed access to a document information dictionary held in a PdfCosDictionaryContainer. String
 * properties read through CleanPath with an empty-string default and write through SetString. The
 * two dates are stored as PDF date strings, and DateTime.MinValue means no entry on both read and
 * write.
 */
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.NetStandard;
using System;

namespace Mivoza.Pdf
{
    public class PdfDocumentInformation
    {
        /// <summary>
        /// Fills Creator and Producer with a fixed library string and both dates with now.
        /// DateTime.Now is read twice, so the two dates may differ by a few ticks. The internal
        /// constructor wraps an existing container without these defaults.
        /// </summary>
        public PdfDocumentInformation()
            : this(new PdfCosDictionaryContainer())
        {
            Creator = "Mivoza.Pdf (http://www.docs-library.example)";
            Producer = "Mivoza.Pdf (http://www.docs-library.example)";
            CreationDate = DateTime.Now;
            ModifyDate = DateTime.Now;
        }

        internal PdfDocumentInformation(PdfCosDictionaryContainer dict)
        {
            cosDictionary = dict;
        }

        internal PdfCosDictionaryContainer DictionaryContainer
        {
            get
            {
                return cosDictionary;
            }
        }

        /// <summary>
        /// Returns the same container as DictionaryContainer, typed as PdfCosDictionary.
        /// </summary>
        public PdfCosDictionary CosDictionary
        {
            get
            {
                return cosDictionary;
            }
        }

        public string Title
        {
            get
            {
                return cosDictionary.CleanPath("/Title", "");
            }
            set
            {
                SetString(PdfNames.Title, value);
            }
        }

        public string Author
        {
            get
            {
                return cosDictionary.CleanPath("/Author", "");
            }
            set
            {
                SetString(PdfNames.Author, value);
            }
        }

        public string Subject
        {
            get
            {
                return cosDictionary.CleanPath("/Subject", "");
            }
            set
            {
                SetString(PdfNames.Subject, value);
            }
        }

        public string Keywords
        {
            get
            {
                return cosDictionary.CleanPath("/Keywords", "");
            }
            set
            {
                SetString(PdfNames.Keywords, value);
            }
        }

        public string Creator
        {
            get
            {
                return cosDictionary.CleanPath("/Creator", "");
            }
            set
            {
                SetString(PdfNames.Creator, value);
            }
        }

        public string Producer
        {
            get
            {
                return cosDictionary.CleanPath("/Producer", "");
            }
            set
            {
                SetString(PdfNames.Producer, value);
            }
        }

        public DateTime CreationDate
        {
            get
            {
                // A missing entry yields the empty default, which returns MinValue without calling
                // ParsePdfDate.
                string text = cosDictionary.CleanPath("/CreationDate", "");
                if (text.Length == 0)
                {
                    return DateTime.MinValue;
                }
                return PdfStringHelper.ParsePdfDate(text);
            }
            // DateTime.MinValue assigns null to the entry instead of writing a date string,
            // matching the getter, which returns MinValue when the string is empty or missing.
            set
            {
                string text = value == DateTime.MinValue ? null : PdfStringHelper.FormatPdfDate(value);
                SetString(PdfNames.CreationDate, text);
            }
        }

        public DateTime ModifyDate
        {
            get
            {
                string text = cosDictionary.CleanPath("/ModDate", "");
                if (text.Length == 0)
                {
                    return DateTime.MinValue;
                }
                return PdfStringHelper.ParsePdfDate(text);
            }
            set
            {
                string text = value == DateTime.MinValue ? null : PdfStringHelper.FormatPdfDate(value);
                SetString(PdfNames.ModDate, text);
            }
        }

        /// <summary>
        /// A null value assigns null to the key; any other value, including an empty string, is
        /// wrapped in a new PdfCosString.
        /// </summary>
        private void SetString(PdfCosName key, string value)
        {
            if (value == null)
            {
                cosDictionary[key] = null;
                return;
            }
            cosDictionary[key] = new PdfCosString(value);
        }

        private PdfCosDictionaryContainer cosDictionary;
    }
}
