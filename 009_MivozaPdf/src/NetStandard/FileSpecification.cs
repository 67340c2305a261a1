/*
 * Wraps a PDF file specification dictionary and reads and writes its file name, description and
 * embedded-file entries directly in that dictionary. The embeddedFiles field mirrors the /EF
 * entry. It is built from /EF when an existing dictionary is wrapped, and it is written back to
 * /EF whenever EmbeddedFiles is set.
 */
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Wraps a file specification dictionary.
    /// </summary>
    internal class FileSpecification
    {
        private PdfCosDictionary dictionary;
        private PdfFileSpecification embeddedFiles;

        /// <summary>
        /// A new specification starts from an empty container, and the chained constructor finds no
        /// /EF there, so EmbeddedFiles starts null. Only /Type is written here.
        /// </summary>
        internal FileSpecification() : this(new PdfCosDictionaryContainer())
        {
            dictionary[PdfNames.Type] = PdfNames.Filespec;
        }

        internal FileSpecification(PdfCosDictionary dictionary)
        {
            this.dictionary = dictionary;

            // The /EF entry is optional, so embedded files stay null until this dictionary carries
            // one or EmbeddedFiles is set.
            PdfCosDictionary embeddedFilesDictionary = dictionary[PdfNames.EF] as PdfCosDictionary;

            if (embeddedFilesDictionary != null)
            {
                embeddedFiles = new PdfFileSpecification(embeddedFilesDictionary);
            }
        }

        internal PdfCosDictionary Dictionary { get { return dictionary; } }

        internal string FileName
        {
            // Reads /UF through CleanPath with null as the second argument, so a missing value can
            // be detected. If that gives null, it falls back to /F with an empty string as the
            // second argument.
            get
            {
                string fileName = dictionary.CleanPath("/UF", null);

                if (fileName == null)
                {
                    fileName = dictionary.CleanPath("/F", "");
                }

                return fileName;
            }
            set
            {
                // Both null and empty names are rejected with ArgumentNullException. A valid name
                // is written to both /F and /UF, so either key yields it.
                if (string.IsNullOrEmpty(value))
                {
                    throw new System.ArgumentNullException("FileName");
                }

                dictionary[PdfNames.F] = new PdfCosString(value);
                dictionary[PdfNames.UF] = new PdfCosString(value);
            }
        }

        internal string Description
        {
            get
            {
                return dictionary.CleanPath("/Desc", "");
            }
            set
            {
                if (value != null)
                {
                    dictionary[PdfNames.Desc] = new PdfCosString(value);
                }
                else
                {
                    dictionary[PdfNames.Desc] = null;
                }
            }
        }

        internal PdfFileSpecification EmbeddedFiles
        {
            get
            {
                return embeddedFiles;
            }
            set
            {
                // The field is assigned before /EF is written, so the getter and the dictionary
                // agree. Assigning null clears both.
                embeddedFiles = value;

                if (embeddedFiles != null)
                {
                    dictionary[PdfNames.EF] = embeddedFiles.Dictionary;
                }
                else
                {
                    dictionary[PdfNames.EF] = null;
                }
            }
        }
    }
}
