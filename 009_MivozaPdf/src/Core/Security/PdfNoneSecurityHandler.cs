namespace Mivoza.Pdf.Core.Security
{
    /// <summary>
    /// The handler a read file gets when it has no /Encrypt dictionary.
    /// </summary>
    public class PdfNoneSecurityHandler : PdfNullSecurityHandler
    {
    }
}
