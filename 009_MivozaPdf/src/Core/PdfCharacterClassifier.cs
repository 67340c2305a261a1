using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Core
{
    /// <summary>
    /// Character classes of the PDF syntax (ISO 32000-1, 7.2.2).
    /// </summary>
    internal static class PdfCharacterClassifier
    {
        /// <summary>
        /// True for a byte that ends a token: white space, a delimiter, or the end of the data
        /// (-1).
        /// </summary>
        internal static bool IsDelimiter(int value)
        {
            return value < 0 || ParserUtils.IsWhiteSpace(value) || ParserUtils.IsDelimiter(value) || value == '%';
        }
    }
}
