using System.Collections.Generic;

namespace Mivoza.Pdf.Core.Encodings
{
    /// <summary>
    /// The character codes of a font mapped to Unicode by its /ToUnicode CMap (ISO 32000-1,
    /// 9.10.3), with the number of bytes each code takes in a string.
    /// </summary>
    internal class PdfUnicodeMapFontEncodingWrapper : PdfEncoding
    {
        private Dictionary<int, string> codeToUnicode = new Dictionary<int, string>();
        private Dictionary<int, int> codeLength = new Dictionary<int, int>();

        internal bool HasValue(int code)
        {
            return codeToUnicode.ContainsKey(code);
        }

        internal void SetGlyphWidth(int code, int byteCount)
        {
            codeLength[code] = byteCount;
        }

        internal override void ConnectCondition(int code, string value)
        {
            codeToUnicode[code] = value;
        }

        internal override char[] OrderCondition(int code)
        {
            string value;
            return codeToUnicode.TryGetValue(code, out value) ? value.ToCharArray() : null;
        }
    }
}
