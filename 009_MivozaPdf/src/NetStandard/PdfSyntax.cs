using System;
using System.Globalization;
using System.Text;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Helpers for PDF name syntax and raw bytes: escaping and unescaping names (#xx), white-space
    /// test and byte sequence search.
    /// </summary>
    internal static class PdfSyntax
    {
        /// <summary>
        /// Escapes the characters a name cannot hold as #xx.
        /// </summary>
        internal static string EscapeName(string name)
        {
            return EscapeName(name, false);
        }

        /// <summary>
        /// Escapes the characters a name cannot hold as #xx; with keepSlash a leading "/" is kept
        /// as the name marker.
        /// </summary>
        internal static string EscapeName(string name, bool keepSlash)
        {
            StringBuilder result = new StringBuilder();
            int start = 0;
            if (keepSlash && name.StartsWith("/"))
            {
                result.Append('/');
                start = 1;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(name.Substring(start));
            foreach (byte b in bytes)
            {
                if (b < 0x21 || b > 0x7E || b == '#' || "()<>[]{}/%".IndexOf((char)b) >= 0)
                {
                    result.Append('#').Append(b.ToString("X2", CultureInfo.InvariantCulture));
                }
                else
                {
                    result.Append((char)b);
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// Turns the #xx escapes of a name back into characters.
        /// </summary>
        internal static string UnescapeName(string name)
        {
            if (name.IndexOf('#') < 0)
            {
                return name;
            }
            byte[] bytes = new byte[name.Length];
            int count = 0;
            for (int i = 0; i < name.Length; i++)
            {
                int value;
                if (name[i] == '#' && i + 2 < name.Length && int.TryParse(name.Substring(i + 1, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out value))
                {
                    bytes[count++] = (byte)value;
                    i += 2;
                }
                else
                {
                    bytes[count++] = (byte)name[i];
                }
            }
            return Encoding.UTF8.GetString(bytes, 0, count);
        }

        /// <summary>
        /// True for the PDF white-space characters.
        /// </summary>
        internal static bool IsWhiteSpace(int value)
        {
            return value == 0 || value == 9 || value == 10 || value == 12 || value == 13 || value == 32;
        }

        /// <summary>
        /// Index of the first occurrence of pattern in buffer from start, or -1.
        /// </summary>
        internal static int IndexOf(byte[] buffer, int start, byte[] pattern)
        {
            for (int i = start; i <= buffer.Length - pattern.Length; i++)
            {
                if (BytesEqual(buffer, i, pattern, 0, pattern.Length))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// True when count bytes of first from firstOffset equal those of second from secondOffset.
        /// </summary>
        internal static bool BytesEqual(byte[] first, int firstOffset, byte[] second, int secondOffset, int count)
        {
            if (firstOffset + count > first.Length || secondOffset + count > second.Length)
            {
                return false;
            }
            for (int i = 0; i < count; i++)
            {
                if (first[firstOffset + i] != second[secondOffset + i])
                {
                    return false;
                }
            }
            return true;
        }
    }
}
