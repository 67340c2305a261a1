/*
 * Maps character codes to Unicode strings; PdfEncoding.CreateEncoding fills the table through
 * SetMapping. Only code-to-text lookup works, while reverse lookup and byte conversion return -1,
 * null or 0.
 */
using System;
using System.Collections.Generic;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Encapsulates a code to Unicode CMap.
    /// </summary>
    internal class ToUnicodeCMap : CMapEncoding
    {
        Dictionary<int, string> m_codeToUnicode;

        internal ToUnicodeCMap()
        {
            m_codeToUnicode = new Dictionary<int, string>();
        }

        internal override void SetMapping(int range, string value)
        {
            // A repeated code replaces the earlier string.
            m_codeToUnicode[range] = value;
        }

        internal override int GetCode(char value)
        {
            return -1;
        }

        internal override char[] GetChars(int value)
        {
            // A code may map to several characters; for example, a code mapped to "ff" gives two
            // chars. An unknown code gives an empty array, not null.
            string result = "";
            if (!m_codeToUnicode.TryGetValue(value, out result))
                return "".ToCharArray();
            return result.ToCharArray();
        }

        internal override Byte[] GetBytes(string toBytes)
        {
            return null;
        }

        internal override int GetBytes(string toBytes, Byte[] buffer)
        {
            return 0;
        }

        internal override string GetString(Byte[] buffer, int offset, int length)
        {
            return null;
        }
    }
}
