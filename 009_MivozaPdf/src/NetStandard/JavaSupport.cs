/*
 * Small conversion helpers: sbyte arrays to byte arrays, UTF-8 between strings, bytes and chars,
 * unsigned right shifts on signed integers, and a string tokenizer exposed as a non-generic
 * IEnumerator. The tokenizer keeps one read position over a character array. HasMoreTokens peeks
 * by reading a token and then restoring that position. Current reads a token and advances, so each
 * MoveNext should be followed by at most one read of Current.
 */
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System;
using System.Text;

namespace Mivoza.Pdf.NetStandard
{
    internal class JavaSupport
    {
        public JavaSupport()
        {
        }

        /// <summary>
        /// Casts each element bit for bit, so -1 becomes 255; a null input returns null rather than
        /// an empty array.
        /// </summary>
        internal static byte[] ToByteArray(sbyte[] data)
        {
            byte[] result = null;
            if (data != null)
            {
                result = new byte[data.Length];
                for (int i = 0; i < data.Length; i++)
                {
                    result[i] = (byte)data[i];
                }
            }
            return result;
        }

        internal static byte[] ToByteArray(string text)
        {
            return Encoding.UTF8.GetBytes(text);
        }

        internal static char[] ToCharArray(byte[] data)
        {
            return Encoding.UTF8.GetChars(data);
        }

        /// <summary>
        /// Emulates a zero-filling right shift like Java's &gt;&gt;&gt;. For negative input the
        /// arithmetic shift copies the sign bit into the high bits. Adding 2 &lt;&lt; ~bits clears
        /// those copies through wraparound: the shift count is masked to five bits, so the term is
        /// 2 to the power (32 - bits). Example: -8 &gt;&gt; 1 is -4, ~1 masks to 30, 2 &lt;&lt; 30
        /// wraps to int.MinValue, and -4 + int.MinValue wraps to 2147483644. With bits 0 the added
        /// term shifts out to 0.
        /// </summary>
        internal static int URShift(int number, int bits)
        {
            if (number >= 0)
            {
                return number >> bits;
            }
            else
            {
                return (number >> bits) + (2 << ~bits);
            }
        }

        /// <summary>
        /// Same method for 64-bit values: the shift count is masked to six bits, so 2L &lt;&lt;
        /// ~bits adds 2 to the power (64 - bits).
        /// </summary>
        internal static long URShift(long number, int bits)
        {
            if (number >= 0)
            {
                return number >> bits;
            }
            else
            {
                return (number >> bits) + (2L << ~bits);
            }
        }

        internal class Tokenizer : IEnumerator
        {
            internal Tokenizer(string source)
            {
                this.chars = source.ToCharArray();
                returnDelimiters = false;
            }

            bool IEnumerator.MoveNext()
            {
                return MoveNext();
            }

            void IEnumerator.Reset()
            {
                Reset();
            }

            object IEnumerator.Current
            {
                get
                {
                    return Current;
                }
            }

            /// <summary>
            /// Reading Current consumes a token, so a foreach yields each token once, but reading
            /// Current twice skips one.
            /// </summary>
            internal object Current
            {
                get
                {
                    return NextToken();
                }
            }

            internal bool MoveNext()
            {
                return HasMoreTokens();
            }

            internal void Reset()
            {
            }

            internal string NextToken()
            {
                return NextToken(delimiters);
            }

            /// <summary>
            /// The given delimiters replace the stored ones for later calls. At the end of input
            /// this throws ArgumentOutOfRangeException, which is how HasMoreTokens detects
            /// exhaustion; for an empty source the first call throws.
            /// </summary>
            internal string NextToken(string newDelimiters)
            {
                delimiters = newDelimiters;
                if (position == this.chars.Length)
                {
                    throw new ArgumentOutOfRangeException();
                }
                if (Array.IndexOf(newDelimiters.ToCharArray(), this.chars[position]) != -1 && returnDelimiters)
                {
                    return System.Convert.ToString(this.chars[position++]);
                }
                else
                {
                    return NextToken(newDelimiters.ToCharArray());
                }
            }

            /// <summary>
            /// The finally block restores the position whether a token was found or not, so peeking
            /// consumes nothing.
            /// </summary>
            internal bool HasMoreTokens()
            {
                long savedPosition = position;
                try
                {
                    string unused = NextToken();
                    return true;
                }
                catch (ArgumentOutOfRangeException)
                {
                    return false;
                }
                finally
                {
                    position = savedPosition;
                }
            }

            /// <summary>
            /// First skips delimiters; if only delimiters remain, it restores the position and
            /// throws. Then it collects characters up to the next delimiter or the end. Example
            /// with source "a  b": the first call returns "a" and leaves the position on the first
            /// space; the next call skips both spaces and returns "b", ending at the array length.
            /// </summary>
            private string NextToken(char[] delimiterChars)
            {
                string symbol = "";
                long savedPosition = position;
                long tmpPos;
                while (Array.IndexOf(delimiterChars, this.chars[position]) != -1)
                {
                    tmpPos = position + 1;
                    position = tmpPos;
                    if (tmpPos == this.chars.Length)
                    {
                        position = savedPosition;
                        throw new ArgumentOutOfRangeException();
                    }
                }
                while (Array.IndexOf(delimiterChars, this.chars[position]) == -1)
                {
                    symbol += Convert.ToString(this.chars[position]);
                    tmpPos = position + 1;
                    position = tmpPos;
                    if (tmpPos == this.chars.Length)
                    {
                        break;
                    }
                }
                return symbol;
            }

            private readonly char[] chars;

            private long position;

            private readonly bool returnDelimiters;

            private string delimiters = " \t\n\r\f";
        }
    }
}
