using System;
using Mivoza.Pdf.Core.Encodings;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Encapsulates a single byte encoding.
    /// </summary>
    internal class SingleByteEncoding : PdfEncoding
    {
        /// <summary>
        /// The character at index i of charTable encodes as the byte codes[i]. The two
        /// must stay aligned.
        /// </summary>
        protected string charTable;
        protected byte[] codes;

        internal SingleByteEncoding()
        {
            // One slot per byte value.
            codes = new byte[256];
        }

        internal override void SetMapping(int range, string value)
        {
            // Replaces the character at the first slot holding this byte. Bytes not in the table
            // are ignored. The value must be one character, or later characters shift out of line
            // with codes.
            int position = Array.IndexOf<byte>(codes, (byte)range);
            if (position != -1)
            {
                string head = charTable.Substring(0, position);
                string tail = charTable.Substring(position + 1);
                charTable = head + value + tail;
            }
        }

        internal override int GetCode(char value)
        {
            // Returns an index into the table, not the byte. It is -1 when the character is not in
            // the table.
            return charTable.IndexOf(value);
        }

        internal override char[] GetChars(int value)
        {
            // The byte must be present in codes.
            int position = Array.IndexOf<byte>(codes, (byte)value);
            return new char[] { charTable[position] };
        }

        internal override Byte[] GetBytes(string toBytes)
        {
            if (toBytes == null)
                return null;

            Byte[] result = new Byte[toBytes.Length];
            for (int i = 0; i < toBytes.Length; i++)
            {
                result[i] = EncodeChar(toBytes[i]);
            }
            return result;
        }

        internal override int GetBytes(string toBytes, Byte[] buffer)
        {
            if (string.IsNullOrEmpty(toBytes))
                return 0;

            // Output is cut to the buffer's length. The return value is the number of bytes
            // written.
            int count = Math.Min(toBytes.Length, buffer.Length);
            for (int i = 0; i < count; i++)
            {
                buffer[i] = EncodeChar(toBytes[i]);
            }
            return count;
        }

        internal override string GetString(Byte[] buffer, int offset, int length)
        {
            if (buffer == null)
                return null;

            char[] chars = new char[length];
            for (int i = 0; i < length; i++)
            {
                // Every input byte must appear in codes.
                int position = Array.IndexOf<byte>(codes, buffer[offset + i]);
                chars[i] = charTable[position];
            }
            return new string(chars);
        }

        /// <summary>
        /// Null counts as encodable. A single character missing from the table gives false.
        /// </summary>
        internal override bool CanEncode(string toString)
        {
            if (toString == null)
                return true;

            foreach (char c in toString)
            {
                if (charTable.IndexOf(c) == -1)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Characters not in the table up to 255 pass through as their own byte. Higher ones become
        /// a space, so '中' gives 32.
        /// </summary>
        private Byte EncodeChar(char value)
        {
            int position = charTable.IndexOf(value);
            if (position >= 0)
                return codes[position];
            if (value <= 255)
                return (Byte)value;
            return (Byte)32;
        }
    }
}
