using System.Collections.Generic;

namespace Mivoza.Pdf.Standards
{
  /// <summary>
  /// The exception that is thrown when one or more errors occur while working with the PDF/A Standard.
  /// </summary>
  /// <remarks>This class is the exception that is thrown when errors occur while working with PDF/A Standard.</remarks>
  public class PdfAAggregateException : PdfAException
  {
    private PdfAExceptionCollection innerExceptions;

    /// <summary>
    /// The list is wrapped, not copied, so it should not be changed after the exception is built.
    /// </summary>
    internal PdfAAggregateException(PdfAError errorCode, string message, List<PdfAException> exceptions)
      : base(errorCode, message)
    {
      this.innerExceptions = new PdfAExceptionCollection(exceptions);
    }

    /// <summary>
    /// Returns <see cref="T:Mivoza.Pdf.Standards.PdfAExceptionCollection"/> collection when it represents one or more pdf/a standard violations.
    /// </summary>
    public PdfAExceptionCollection InnerExceptions
    {
      get
      {
        return innerExceptions;
      }
    }
  }
}
