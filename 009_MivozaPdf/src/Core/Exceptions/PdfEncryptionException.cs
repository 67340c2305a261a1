namespace Mivoza.Pdf.Core.Exceptions
{
    /// <summary>
    /// The exception that is thrown when the encryption settings or the /Encrypt dictionary are invalid.
    /// </summary>
    public class PdfEncryptionException : PdfException
    {
        /// <summary>
        /// Initializes a new instance of the PdfEncryptionException class with a message.
        /// </summary>
        public PdfEncryptionException(string message)
            : base(message)
        {
        }
    }
}
