using Mivoza.Pdf.Core.Security;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Pass-through handler for objects written outside a file save (inline dictionaries in
    /// content streams, copies): nothing is encrypted.
    /// </summary>
    internal class PassThroughSecurityHandler : PdfNullSecurityHandler
    {
    }
}
