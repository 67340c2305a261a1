using System.Text;

namespace Mivoza.Pdf.Core
{
    /// <summary>
    /// The encoding of PDF syntax text: one byte per character (ISO 8859-1).
    /// </summary>
    internal static class CosEncoding
    {
        internal static readonly Encoding Instance = Encoding.GetEncoding("iso-8859-1");
    }
}
