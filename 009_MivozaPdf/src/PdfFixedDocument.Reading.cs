using System.IO;
using Mivoza.Pdf.Core;

namespace Mivoza.Pdf
{
    /// <summary>
    /// Loading an existing PDF file into a fixed document.
    /// </summary>
    public partial class PdfFixedDocument
    {
        /// <summary>
        /// Loads the PDF file in the stream.
        /// </summary>
        public PdfFixedDocument(Stream stream) : this(stream, (string)null)
        {
        }

        /// <summary>
        /// Loads the PDF file in the stream, decrypting it with the password; a wrong password
        /// throws PdfInvalidPasswordException.
        /// </summary>
        public PdfFixedDocument(Stream stream, string password) : this(stream, password, new PdfDocumentFeatures(true))
        {
        }

        /// <summary>
        /// Loads the parts of the PDF file that the features select.
        /// </summary>
        public PdfFixedDocument(Stream stream, PdfDocumentFeatures features) : this(stream, null, features)
        {
        }

        public PdfFixedDocument(Stream stream, string password, PdfDocumentFeatures features)
        {
            pdfFile = new PdfFile(stream, password, features);
            InitDocument(pdfFile);
        }
    }
}
