using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Mivoza.Pdf.Standards
{
  /// <summary>
  /// Represents a collection of PdfAException instances.
  /// </summary>
  public class PdfAExceptionCollection : ReadOnlyCollection<PdfAException>
  {
    /// <summary>
    /// Wraps the given list as a read-only view without copying it.
    /// </summary>
    internal PdfAExceptionCollection(List<PdfAException> exceptions)
      : base(exceptions)
    {
    }
  }
}
