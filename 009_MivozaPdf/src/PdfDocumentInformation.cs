using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.NetStandard;
using System;

namespace Mivoza.Pdf
{
    /// <summary>
    /// Document information dictionary. A missing text entry reads as an empty string; a missing
    /// date reads as DateTime.MinValue.
    /// </summary>
    public class PdfDocumentInformation
    {
        /// <summary>
        /// A new info dictionary gets Creator, Producer and both dates filled in.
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
                InsertEditor(PdfNames.Title, value);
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
                InsertEditor(PdfNames.Author, value);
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
                InsertEditor(PdfNames.Subject, value);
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
                InsertEditor(PdfNames.Keywords, value);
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
                InsertEditor(PdfNames.Creator, value);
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
                InsertEditor(PdfNames.Producer, value);
            }
        }

        public DateTime CreationDate
        {
            get
            {
                string text = cosDictionary.CleanPath("/CreationDate", "");
                if (text.Length == 0)
                {
                    return DateTime.MinValue;
                }
                return PdfStringHelper.ParsePdfDate(text);
            }
            set
            {
                // DateTime.MinValue removes the entry, which matches the getter's empty result.
                string text = value == DateTime.MinValue ? null : PdfStringHelper.FormatPdfDate(value);
                InsertEditor(PdfNames.CreationDate, text);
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
                InsertEditor(PdfNames.ModDate, text);
            }
        }

        /// <summary>
        /// A null value removes the key instead of storing an empty string.
        /// </summary>
        private void InsertEditor(PdfCosName key, string value)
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
