namespace Mivoza.Pdf.Core.Exceptions
{
    /// <summary>
    /// The exception that is thrown when the data of a PDF object is invalid.
    /// </summary>
    public class PdfInvalidDataException : PdfException
    {
        /// <summary>
        /// Initializes a new instance of the PdfInvalidDataException class with a message.
        /// </summary>
        public PdfInvalidDataException(string message)
            : base(message)
        {
        }
    }
}
