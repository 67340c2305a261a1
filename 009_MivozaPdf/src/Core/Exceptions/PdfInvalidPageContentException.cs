namespace Mivoza.Pdf.Core.Exceptions
{
    /// <summary>
    /// The exception that is thrown when a page content stream is invalid.
    /// </summary>
    public class PdfInvalidPageContentException : PdfException
    {
        /// <summary>
        /// Initializes a new instance of the PdfInvalidPageContentException class with a message.
        /// </summary>
        public PdfInvalidPageContentException(string message)
            : base(message)
        {
        }
    }
}
