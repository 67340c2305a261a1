/*
 * Static byte and string utilities for PDF parsing: a skip-table pattern search, keyword
 * comparison, white-space and delimiter tests, '#XX' escaping of name text, fast buffer filling
 * and random byte generation. The private constructor prevents instances.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace Mivoza.Pdf.Render.NetStandard
{
    internal class PdfByteHelper
    {
        private PdfByteHelper()
        {
        }

        /// <summary>
        /// Compares each window from the pattern's last byte backwards and returns the first match
        /// start, or -1. lookup holds each byte's distance from the pattern end; the last
        /// occurrence wins and absent bytes stay 0. For "abc", a mismatch at j = 2 on 'a' shifts 2
        /// - 3 + 1 + 2 = 2, and any shift is at least 1.
        /// </summary>
        internal static int IndexOf(byte[] src, int position, byte[] pattern)
        {
            int i = 0;
            byte[] lookup = new byte[256];
            for (i = 0; i < pattern.Length; i++)
            {
                lookup[pattern[i]] = (byte)(pattern.Length - i - 1);
            }

            i = position;
            while (i <= src.Length - pattern.Length)
            {
                int j = pattern.Length - 1;
                for (; j >= 0 && pattern[j] == src[i + j]; j--)
                {
                }

                if (j < 0)
                {
                    return i;
                }
                i = i + Math.Max(lookup[src[i + j]] - pattern.Length + 1 + j, 1);
            }

            return -1;
        }


        /// <summary>
        /// Compares keywordLength bytes from the two start offsets; a zero length returns true.
        /// </summary>
        internal static bool IsKeyword(byte[] pdf, int pdfPosition, byte[] keyword, int keywordPosition, int keywordLength)
        {
            bool equal = true;
            for (int i = 0; i < keywordLength; i++)
            {
                if (pdf[pdfPosition + i] != keyword[keywordPosition + i])
                {
                    equal = false;
                    break;
                }
            }

            return equal;
        }


        internal static bool IsWhiteSpace(int c)
        {
            return ((((((c == 0) || (c == 9)) || (c == 10)) || (c == 12)) || (c == 13)) || (c == 0x20));
        }


        /// <summary>
        /// Matches ( ) &lt; &gt; [ ] { } and '/'. '%' is not included, so EncodeString checks it
        /// separately.
        /// </summary>
        internal static bool IsDelimiterChar(int c)
        {
            return (((((((c == 40) || (c == 41)) || (c == 60)) || (c == 62)) || (c == 0x5b)) || (c == 0x5d)) || (c == 0x7b)) || (c == 0x7d) || c == 0x2f;

        }


        internal static string EncodeString(string src)
        {
            return EncodeString(src, false);
        }


        /// <summary>
        /// Writes delimiters, white space, '#', '%' and chars above 0x7F as '#' plus two uppercase
        /// hex digits, so "A B" becomes "A#20B". With tokenNameSymbol the output starts with "/"
        /// and src[0] is skipped.
        /// </summary>
        internal static string EncodeString(string src, bool tokenNameSymbol)
        {
            StringBuilder sb = new StringBuilder(tokenNameSymbol ? "/" : "");
            int position = tokenNameSymbol ? 1 : 0;
            while (position < src.Length)
            {
                if ((((IsDelimiterChar(src[position]) || IsWhiteSpace(src[position])) || (src[position] > '\x007f')) || (src[position] == '#')) || (src[position] == '%'))
                {
                    sb.AppendFormat(CultureInfo.InvariantCulture, "#{0:X2}", (byte)src[position]);
                }
                else
                {
                    sb.Append(src[position]);
                }
                position++;
            }

            return sb.ToString();
        }


        /// <summary>
        /// Turns each '#' and the next two hex digits into one char, so "A#20B" gives "A B". If '#'
        /// is not followed by two hex chars, Substring or int.Parse throws.
        /// </summary>
        internal static string DecodeString(string src)
        {
            if (src == null)
            {
                return "";
            }

            StringBuilder sb = new StringBuilder();
            int position = 0;
            while (position < src.Length)
            {
                if (src[position] == '#')
                {
                    int n = int.Parse(src.Substring(position + 1, 2), NumberStyles.HexNumber);
                    sb.Append((char)n);
                    position = position + 2;
                }
                else
                {
                    sb.Append(src[position]);
                }

                position++;
            }

            return sb.ToString();
        }


        /// <summary>
        /// Writes c into at most the first 32 bytes, then copies the filled prefix forward in
        /// doubling chunks. For 100 bytes: 32 written, 32 copied (64), then the last 36 copied.
        /// </summary>
        internal static void InitBuffer(byte[] buffer, byte c)
        {
            int portion = 32;
            int filled = 0;
            int fillSize = Math.Min(portion, buffer.Length);
            while (filled < fillSize)
            {
                buffer[filled++] = c;
            }
            fillSize = buffer.Length;
            while (filled < fillSize)
            {
                Buffer.BlockCopy(buffer, 0, buffer, filled, Math.Min(portion, fillSize - filled));
                filled = filled + portion;
                portion = portion * 2;
            }
        }

        internal static byte[] Generate(int arrayLength)
        {
            byte[] buffer = new byte[arrayLength];
            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(buffer);
            }
            return buffer;
        }
    }
}
