using System;
using System.Collections.Generic;
using System.Globalization;

namespace Mivoza.Pdf.Core.Encodings
{
    /// <summary>
    /// Maps Adobe glyph names to Unicode code points.
    /// <para />
    /// This API supports the Mivoza.Pdf infrastructure and is not intended to be used directly from your code.
    /// </summary>
    public partial class PdfAdobeGlyphList
    {
        static Dictionary<string, char> s_agType1sourceGlyphToUnicodeTable;

        /// <summary>
        /// Instantiate new instance of the type.
        /// </summary>
        public PdfAdobeGlyphList()
        {
        }

        /// <summary>
        /// Gets PDF type 1 AGL table.
        /// </summary>
        internal static Dictionary<string, char> Type1GlyphToUnicodeTable
        {
            get
            {
                return glyphToUnicodeTable;
            }
        }

        /// <summary>
        /// Looks up a code point for the given glyph name.
        /// </summary>
        /// <param name="charName">Glyph name.</param>
        /// <returns>Type 1 font glyph code point.</returns>
        public static int LookupGlyphCode(string charName)
        {
            // Anything after the first '.' or '_' is dropped before lookup, so "a.sc" is looked up
            // as "a".
            int index = charName.IndexOfAny(new char[] { '.', '_' });
            if (index != -1)
            {
                charName = charName.Substring(0, index);
            }

            char c = '\0';
            // A name in the table wins over the numeric forms below.
            if (glyphToUnicodeTable.TryGetValue(charName, out c))
                return (int)c;

            int nicodeValue = 0;
            // "uni" has to be tested before "u", because "uni0041" also starts with "u". It is
            // read as hex, so 0041 gives 65.
            if (charName.StartsWith("uni"))
            {
                int.TryParse(charName.Substring(3), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out nicodeValue);
            }
            else if (charName.StartsWith("u"))
            {
                bool success = int.TryParse(charName.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out nicodeValue);
            }
            else if (charName.StartsWith("a"))
            {
                // "a" names are read as decimal and need at least three characters, so "a20" gives
                // 20 but "a1" gives 0.
                if (charName.Length >= 3)
                {
                    bool success = int.TryParse(charName.Substring(1), NumberStyles.Integer, CultureInfo.InvariantCulture, out nicodeValue);
                }
            }
            // This is 0 when no form matched or parsing failed, because a failed TryParse leaves
            // 0.
            return nicodeValue;
        }
    }
}
