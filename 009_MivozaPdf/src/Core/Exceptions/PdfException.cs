using System;

namespace Mivoza.Pdf.Core.Exceptions
{
    /// <summary>
    /// Base of the exceptions thrown by the PDF library.
    /// </summary>
    public class PdfException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the PdfException class with a message.
        /// </summary>
        public PdfException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfException class with a message and the exception
        /// that caused it.
        /// </summary>
        public PdfException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
