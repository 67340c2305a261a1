/*
 * Holds two per-code tables: the Unicode text for each code, and a code type set by SetCodeLength.
 * IsKnownCode and IsTwoByteCode read the type table, while GetChars reads the text table, and the
 * two tables are filled independently. Reverse lookup and byte conversion return -1, null or 0.
 */
using System;
using System.Collections.Generic;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Encapsulates a CMap with code space ranges.
    /// </summary>
    internal class UnicodeMapEncoding : CMapEncoding
    {
        Dictionary<int, string> m_codeToUnicode;
        /// <summary>
        /// Per-code type. Only the values 1 and 2 are checked, by IsKnownCode and IsTwoByteCode.
        /// </summary>
        Dictionary<int, int> m_codeType;

        internal UnicodeMapEncoding()
        {
            m_codeToUnicode = new Dictionary<int, string>();
            m_codeType = new Dictionary<int, int>();
        }

        /// <summary>
        /// A code of type 1 counts as known even without text. A code of any other recorded type
        /// also needs a mapping, and a code with no type is unknown. Example: type 1 with no text
        /// gives true, while type 2 with no text gives false.
        /// </summary>
        internal bool IsKnownCode(int value)
        {
            if (m_codeType.ContainsKey(value))
            {
                if (m_codeType[value] == 1)
                {
                    return true;
                }
                return m_codeToUnicode.ContainsKey(value);
            }
            return false;
        }

        internal bool IsTwoByteCode(int value)
        {
            if (m_codeType.ContainsKey(value))
            {
                if (m_codeType[value] == 2)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A later call for the same code replaces its type.
        /// </summary>
        internal void SetCodeLength(int range, int type)
        {
            m_codeType[range] = type;
        }

        internal override void SetMapping(int range, string value)
        {
            m_codeToUnicode[range] = value;
        }

        internal override int GetCode(char value)
        {
            return -1;
        }

        internal override char[] GetChars(int value)
        {
            // An unknown code gives an empty array. Code 0 mapped to the single character 0 also
            // gives an empty array, but character 0 mapped from any other code is kept.
            string result = "";
            if (m_codeToUnicode.ContainsKey(value))
                result = m_codeToUnicode[value];
            if (value == 0 && result == "\0")
                result = "";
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
