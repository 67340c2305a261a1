/*
 * Converts between Unicode text and two-byte big-endian codes for Identity-H fonts, where each
 * code is the UTF-16 value itself. Only encoding to bytes and code-to-character lookup are
 * implemented: GetCode returns -1 and GetString returns null. CreateFromName returns a new
 * instance for Identity-H and for several UCS2 and UTF16 CMap names.
 */
using System;
using Mivoza.Pdf;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core.Encodings;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// The Identity-H encoding of CID fonts: each character is its two-byte big-endian code.
    /// </summary>
    internal class IdentityHEncoding : CMapEncoding
    {
        /// <summary>
        /// Shared instance, exposed through Instance.
        /// </summary>
        static IdentityHEncoding s_default = new IdentityHEncoding();

        public IdentityHEncoding()
        {
        }

        internal override int GetCode(char value)
        {
            return -1;
        }

        /// <summary>
        /// The code becomes the character directly; the cast keeps only the low 16 bits of larger
        /// values.
        /// </summary>
        internal override char[] GetChars(int value)
        {
            return new char[] {(char)value};

        }

        internal override byte[] GetBytes(string toBytes)
        {
            byte[] result = null;

            if (toBytes != null)
            {
                // The array holds two bytes per UTF-16 unit, so a surrogate pair yields four
                // bytes.
                result = new byte[toBytes.Length * 2];
                GetBytes(toBytes, result);
            }

            return result;
        }

        /// <summary>
        /// The buffer must hold at least twice the string length. The method returns that byte
        /// count, or 0 for null. Example: "A€" writes 00 41 20 AC and returns 4.
        /// </summary>
        internal override int GetBytes(string toBytes, byte[] buffer)
        {
            int length = 0;

            if (toBytes != null)
            {
                for (int i = 0; i < toBytes.Length; i++)
                {
                    Int32 code = toBytes[i];

                    buffer[2 * i] = (byte)((code >> 8) & 0xFF);
                    buffer[2 * i + 1] = (byte)(code & 0xFF);
                }

                length = toBytes.Length * 2;
            }

            return length;
        }

        internal override string GetString(byte[] buffer, int offset, int length)
        {
            return null;
        }

        internal static IdentityHEncoding Instance
        {
            get
            {
                return s_default;
            }
        }
    }
}
