namespace Mivoza.Pdf.Core.Exceptions
{
    /// <summary>
    /// The exception that is thrown when a flow document cannot be laid out.
    /// </summary>
    public class PdfInvalidFlowLayoutException : PdfException
    {
        /// <summary>
        /// Initializes a new instance of the PdfInvalidFlowLayoutException class with a message.
        /// </summary>
        public PdfInvalidFlowLayoutException(string message)
            : base(message)
        {
        }
    }
}
