using Mivoza.Pdf.Core.Exceptions;

namespace Mivoza.Pdf.Standards
{
  /// <summary>
  /// The exception that is thrown when an error occurs while working with the PDF/A Standard.
  /// </summary>
  public class PdfAException : PdfException
  {
    private PdfAError errorCode;

    /// <summary>
    /// Initializes a new instance of the <see cref="T:Mivoza.Pdf.Standards.PdfAException"/> class with a specified error message.
    /// </summary>
    /// <param name="errorCode">The error code representing PDF/A standard violation.</param>
    /// <param name="message">The message that describes the error.</param>
    public PdfAException(PdfAError errorCode, string message)
      : base(message)
    {
      this.errorCode = errorCode;
    }

    /// <summary>
    /// Returns error code representing PDF/A standard violation.
    /// </summary>
    public PdfAError ErrorCode
    {
      get
      {
        return errorCode;
      }
    }
  }
}
