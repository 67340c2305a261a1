/*
 * Declares a static string-to-char lookup for a class hidden from editor IntelliSense.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace Mivoza.Pdf.Core.Encodings
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public partial class PdfAdobeGlyphList
    {
        /// <summary>
        /// Static, so every instance shares one table.
        /// </summary>
        private static Dictionary<string, char> glyphToUnicodeTable;
    }
}
