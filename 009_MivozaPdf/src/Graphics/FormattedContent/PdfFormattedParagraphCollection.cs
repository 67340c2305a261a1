using System;
using System.Collections.ObjectModel;

namespace Mivoza.Pdf.Graphics.FormattedContent
{
    /// <summary>
    /// Class representing collection of formatted paragraphs.
    /// </summary>
    public class PdfFormattedParagraphCollection : Collection<PdfFormattedParagraph>
    {
        /// <summary>
        /// Internal constructor, so instances come only from inside the library.
        /// </summary>
        internal PdfFormattedParagraphCollection() { }

        /// <summary>
        /// Adds formatted paragraph to the list of the specified  with options.
        /// </summary>
        /// <param name="content">Formatted text.</param>
        public PdfFormattedParagraph Add(String content)
        {
            // A null string is rejected here, although the paragraph constructor itself would
            // accept it as empty text.
            if (content == null)
            {
                throw new ArgumentNullException("content");
            }

            PdfFormattedParagraph paragraph = new PdfFormattedParagraph(content);
            Add(paragraph);
            return paragraph;
        }

        /// <summary>
        /// Adds formatted paragraph to the list of the specified  with options.
        /// </summary>
        /// <param name="blocks">Array of PdfFormattedBlock objects.</param>
        public PdfFormattedParagraph Add(params PdfFormattedBlock[] blocks)
        {
            // Null entries inside the array are allowed and dropped by the paragraph constructor.
            // Only a null array is rejected.
            if (blocks == null)
            {
                throw new ArgumentNullException("blocks");
            }

            PdfFormattedParagraph paragraph = new PdfFormattedParagraph(blocks);
            Add(paragraph);
            return paragraph;
        }
    }
}
