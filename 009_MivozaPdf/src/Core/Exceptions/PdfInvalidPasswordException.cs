namespace Mivoza.Pdf.Core.Exceptions
{
    /// <summary>
    /// The exception that is thrown when a file cannot be opened with the given password.
    /// </summary>
    public class PdfInvalidPasswordException : PdfEncryptionException
    {
        /// <summary>
        /// Initializes a new instance of the PdfInvalidPasswordException class with a message.
        /// </summary>
        public PdfInvalidPasswordException(string message)
            : base(message)
        {
        }
    }
}
