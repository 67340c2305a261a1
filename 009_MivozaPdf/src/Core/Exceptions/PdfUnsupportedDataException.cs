namespace Mivoza.Pdf.Core.Exceptions
{
    /// <summary>
    /// The exception that is thrown when a PDF feature or data format is not supported.
    /// </summary>
    public class PdfUnsupportedDataException : PdfException
    {
        /// <summary>
        /// Initializes a new instance of the PdfUnsupportedDataException class with a message.
        /// </summary>
        public PdfUnsupportedDataException(string message)
            : base(message)
        {
        }
    }
}
