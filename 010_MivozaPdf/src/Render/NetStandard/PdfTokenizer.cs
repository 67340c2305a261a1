/*
 * Splits a PdfStream into PDF lexical tokens one byte at a time. ReadTokenData skips white space
 * and comments, chooses a reader from the first significant byte, and reports the token kind
 * through an out parameter. Each reader fills the caller's buffer with decoded bytes and returns
 * how many it wrote, stopping early if the buffer fills. When a token ends on a byte that belongs
 * to the next one, the reader seeks back one byte so the next call sees it. The stream position is
 * the only state carried between calls.
 */
using System;
using PdfTokenKind = Mivoza.Pdf.NetStandard.PdfTokenKind;
using System.IO;
namespace Mivoza.Pdf.Render.NetStandard
{
    internal class PdfTokenizer
    {
        /// <summary>
        /// Every ReadByte advances this stream, and every reader relies on Seek(-1,
        /// SeekOrigin.Current) as a one-byte push-back.
        /// </summary>
        private Mivoza.Pdf.Core.PdfStream stream;

        internal PdfTokenizer(Mivoza.Pdf.Core.PdfStream stream)
        {
            this.stream = stream;
        }

        /// <summary>
        /// Accepts only ASCII 0-9, A-F and a-f; -1 for end of stream is rejected.
        /// </summary>
        internal static bool IsHexDigit(int c) { return ((c >= '0') && (c <= '9')) || ((c >= 'A') && (c <= 'F')) || ((c >= 'a') && (c <= 'f')); }
        /// <summary>
        /// Hex digit value, for example 'c' gives 12 and '7' gives 7. Any non-hex input returns 0,
        /// so callers check IsHexDigit first.
        /// </summary>
        internal static int HexDigitValue(int c)
        {
            if ((c >= '0') && (c <= '9'))
                return (c - '0');
            if ((c >= 'A') && (c <= 'F'))
                return ((c - 'A') + 10);
            if ((c >= 'a') && (c <= 'f'))
                return ((c - 'a') + 10);
            return 0;
        }

        /// <summary>
        /// Classifies a run of regular bytes by exact length and content, switching on the first
        /// byte to narrow the candidates. "trailer" (7 bytes) gives Trailer, while "truex", "Null"
        /// or an empty run falls through to Keyword.
        /// </summary>
        internal static PdfTokenKind GetToken(byte[] buffer, int length)
        {
            if (length > 0)
            {
                int firstChar = buffer[0];
                switch (firstChar)
                {
                    case 'R':

                        if (length == 1 && buffer[0] == 'R')
                        {
                            return PdfTokenKind.Reference;
                        }

                        break;
                    case 't':

                        if (length == 4 && buffer[0] == 't' && buffer[1] == 'r' && buffer[2] == 'u' && buffer[3] == 'e')
                        {
                            return PdfTokenKind.True;
                        }

                        if (length == 7 && buffer[0] == 't' && buffer[1] == 'r' && buffer[2] == 'a' && buffer[3] == 'i' && buffer[4] == 'l' && buffer[5] == 'e' && buffer[6] == 'r')
                        {
                            return PdfTokenKind.Trailer;
                        }

                        break;
                    case 'f':

                        if (length == 5 && buffer[0] == 'f' && buffer[1] == 'a' && buffer[2] == 'l' && buffer[3] == 's' && buffer[4] == 'e')
                        {
                            return PdfTokenKind.False;
                        }

                        break;
                    case 'n':

                        if (length == 4 && buffer[0] == 'n' && buffer[1] == 'u' && buffer[2] == 'l' && buffer[3] == 'l')
                        {
                            return PdfTokenKind.Null;
                        }

                        break;
                    case 'o':

                        if (length == 3 && buffer[0] == 'o' && buffer[1] == 'b' && buffer[2] == 'j')
                        {
                            return PdfTokenKind.Obj;
                        }

                        break;
                    case 'e':

                        if (length == 6 && buffer[0] == 'e' && buffer[1] == 'n' && buffer[2] == 'd' && buffer[3] == 'o' && buffer[4] == 'b' && buffer[5] == 'j')
                        {
                            return PdfTokenKind.EndObj;
                        }

                        if (length == 9 && buffer[0] == 'e' && buffer[1] == 'n' && buffer[2] == 'd' && buffer[3] == 's' && buffer[4] == 't' && buffer[5] == 'r' && buffer[6] == 'e' && buffer[7] == 'a' && buffer[8] == 'm')
                        {
                            return PdfTokenKind.EndStream;
                        }

                        break;
                    case 'x':

                        if (length == 4 && buffer[0] == 'x' && buffer[1] == 'r' && buffer[2] == 'e' && buffer[3] == 'f')
                        {
                            return PdfTokenKind.Xref;
                        }

                        break;
                    case 's':

                        if (length == 6 && buffer[0] == 's' && buffer[1] == 't' && buffer[2] == 'r' && buffer[3] == 'e' && buffer[4] == 'a' && buffer[5] == 'm')
                        {
                            return PdfTokenKind.Stream;
                        }

                        if (length == 9 && buffer[0] == 's' && buffer[1] == 't' && buffer[2] == 'a' && buffer[3] == 'r' && buffer[4] == 't' && buffer[5] == 'x' && buffer[6] == 'r' && buffer[7] == 'e' && buffer[8] == 'f')
                        {
                            return PdfTokenKind.StartXref;
                        }

                        break;
                }
            }

            return PdfTokenKind.Keyword;
        }

        /// <summary>
        /// Consumes white space, then seeks back over the first other byte so it is read next.
        /// IsWhiteSpace(-1) is false, so end of stream also ends the loop, with nothing pushed
        /// back.
        /// </summary>
        internal void SkipWhiteSpace()
        {
            int c;
            do
            {
                c = this.stream.ReadByte();
            } while (PdfByteHelper.IsWhiteSpace(c));

            if (c != -1)
            {
                this.stream.Seek(-1, SeekOrigin.Current);
            }
        }

        /// <summary>
        /// Consumes up to and including the first CR or LF, or until end of stream. For CR LF the
        /// LF stays behind and is later skipped as white space.
        /// </summary>
        internal void SkipComment()
        {
            int c;
            do
            {
                c = this.stream.ReadByte();

                if (c == '\n' || c == '\r' || c == -1)
                {
                    break;
                }
            } while (true);
        }

        /// <summary>
        /// Reads an optional sign, digits and at most one '.', setting token to Real once a dot is
        /// seen and leaving it Integer otherwise. "-12.5x" writes "-12.5", returns 5 and pushes 'x'
        /// back. A first byte that cannot start a number is pushed back and 0 is returned.
        /// </summary>
        internal int ReadNumber(byte[] buffer, out PdfTokenKind token)
        {
            int index = 0;
            token = PdfTokenKind.Integer;
            bool fraction = false;
            bool integer = false;
            int c = this.stream.ReadByte();

            switch (c)
            {
                case -1:
                    break;
                // A leading dot skips the integer loop, so ".5" is read as Real directly through
                // the fraction loop.
                case '.':
                    buffer[index++] = (byte)c;
                    token = PdfTokenKind.Real;
                    fraction = true;
                    break;
                case '+':
                case '-':
                case '0':
                case '1':
                case '2':
                case '3':
                case '4':
                case '5':
                case '6':
                case '7':
                case '8':
                case '9':
                    // A sign with no digits is accepted: "-" followed by a space returns 1 byte as
                    // Integer.
                    buffer[index++] = (byte)c;
                    integer = true;
                    break;
                default:
                    this.stream.Seek(-1, SeekOrigin.Current);
                    break;
            }

            if (integer)
            {
                // Stops without reading further when the buffer is full, so the remaining digits
                // of a longer number stay in the stream.
                while (index < buffer.Length)
                {
                    c = this.stream.ReadByte();

                    if (c >= '0' && c <= '9')
                    {
                        buffer[index++] = (byte)c;
                        continue;
                    }

                    // The dot ends the integer loop and passes control to the fraction loop below;
                    // a second dot later ends the number and is pushed back.
                    if (c == '.')
                    {
                        buffer[index++] = (byte)c;
                        token = PdfTokenKind.Real;
                        fraction = true;
                    }
                    else if (c != -1)
                    {
                        this.stream.Seek(-1, SeekOrigin.Current);
                    }
                    break;
                }
            }

            if (fraction)
            {
                while (index < buffer.Length)
                {
                    c = this.stream.ReadByte();

                    if (c >= '0' && c <= '9')
                    {
                        buffer[index++] = (byte)c;
                        continue;
                    }

                    if (c != -1)
                    {
                        this.stream.Seek(-1, SeekOrigin.Current);
                    }
                    break;
                }
            }

            // Count of bytes written; buffer contents past this index are left as they were.
            return index;
        }

        /// <summary>
        /// Reads a name or keyword body up to the next white space, delimiter or '%', which is
        /// pushed back rather than consumed. '#' plus two hex digits decodes to one byte, so
        /// "A#20B" gives 'A', 0x20, 'B'. Also stops at end of stream or when the buffer is full.
        /// </summary>
        internal int ReadRegularChars(byte[] buffer)
        {
            int index = 0;
            bool end = false;
            while (index < (buffer.Length))
            {
                int c = this.stream.ReadByte();

                switch (c)
                {
                    case -1:
                        // EOF
                        end = true;
                        break;
                    // WHITE SPACE CHARS
                    case 0:
                    case '\t':
                    case '\n':
                    case '\f':
                    case '\r':
                    case ' ':
                    // COMMENT
                    case '%':
                    // LITERAL STRING
                    case '(':
                    case ')':
                    // NAME OBJECT
                    case '/':
                    // ARRAY                    
                    case '[':
                    case ']':
                    // DICTIONARY OR HEXADECIMAL STRING
                    case '<':
                    case '>':
                    // PROCEDURE                    
                    case '{':
                    case '}':
                        // The terminator starts the next token, so it is left in the stream for
                        // the next ReadTokenData call.
                        this.stream.Seek(-1, SeekOrigin.Current);
                        end = true;
                        break;
                    case '#':
                        {
                            // two digit hexadecimal character code
                            c = this.stream.ReadByte();
                            if (c == -1)
                            {
                                end = true;
                                break;
                            }

                            // For '#' followed by a non-hex byte, the '#' is dropped, that byte is
                            // pushed back and the token ends.
                            if (!IsHexDigit(c))
                            {
                                this.stream.Seek(-1, SeekOrigin.Current);
                                end = true;
                                break;
                            }

                            int high = HexDigitValue(c) << 4;

                            c = this.stream.ReadByte();
                            if (c == -1)
                            {
                                // End of stream after one digit keeps it as the high nibble, so a
                                // trailing "#4" stores 0x40.
                                buffer[index++] = (byte)high;
                                end = true;
                                break;
                            }

                            // If the second byte is not hex, the token ends and neither digit is
                            // written.
                            if (!IsHexDigit(c))
                            {
                                this.stream.Seek(-1, SeekOrigin.Current);
                                end = true;
                                break;
                            }

                            // For "#2F": (2 << 4) + 15 = 47.
                            buffer[index++] = (byte)(high + HexDigitValue(c));
                            break;
                        }
                    default:

                        // Any other byte, including values above 0x7F, is copied unchanged.
                        buffer[index] = (byte)c;
                        index++;
                        break;
                }

                if (end)
                {
                    break;
                }
            }

            return index;
        }

        /// <summary>
        /// Reads the body of a '&lt;...&gt;' string whose '&lt;' was already consumed, packing each
        /// pair of digits into one byte: "&lt;48 65 6c&gt;" gives 0x48, 0x65, 0x6C. Non-hex bytes,
        /// white space included, are skipped, and the closing '&gt;' is consumed.
        /// </summary>
        internal int ReadHexadecimalString(byte[] buffer)
        {
            int index = 0;
            bool oddCharacter = false;
            int lastValue = 0;

            while (index < (buffer.Length))
            {
                int c = this.stream.ReadByte();

                switch (c)
                {
                    case -1:
                    case '>':
                        return index;
                    case '0':
                    case '1':
                    case '2':
                    case '3':
                    case '4':
                    case '5':
                    case '6':
                    case '7':
                    case '8':
                    case '9':
                    case 'A':
                    case 'B':
                    case 'C':
                    case 'D':
                    case 'E':
                    case 'F':
                    case 'a':
                    case 'b':
                    case 'c':
                    case 'd':
                    case 'e':
                    case 'f':

                        // When oddCharacter is set, lastValue holds a high nibble waiting for the
                        // digit that completes the byte.
                        if (oddCharacter)
                        {
                            buffer[index] = (byte)((lastValue << 4) + HexDigitValue(c));
                            index++;
                        }
                        else
                        {
                            lastValue = HexDigitValue(c);
                        }

                        oddCharacter = !oddCharacter;
                        break;
                    default:
                        // white space and other characters are skipped
                        break;
                }
            }

            // Filling the whole buffer before the closing '>' returns the number of bytes
            // written, and the rest of the string stays in the stream.
            return index;
        }

        /// <summary>
        /// Reads the body of a '(...)' string whose '(' was already consumed, so the depth starts
        /// at 1. Balanced inner parentheses are kept as data: "a(b)c)" gives "a(b)c". The ')' that
        /// brings the depth to 0 ends the string and is consumed without being stored.
        /// </summary>
        internal int ReadLiteralString(byte[] buffer)
        {
            int index = 0;
            int parenthesesCount = 1;

            while (index < buffer.Length)
            {
                int c = this.stream.ReadByte();

                switch (c)
                {
                    // End of stream before the closing ')' returns the bytes read so far, with no
                    // error.
                    case -1:
                        return index;
                    case ')':
                        parenthesesCount--;
                        if (parenthesesCount == 0)
                        {
                            return index;
                        }
                        else
                        {
                            buffer[index++] = (byte)c;
                        }
                        break;
                    // A backslash before a line end is a line continuation and writes nothing;
                    // each other escape writes exactly one byte.
                    case '\\':

                        c = this.stream.ReadByte();

                        switch (c)
                        {
                            case -1:

                                return index;
                            case '\n':
                                break;
                            // Backslash CR LF counts as one line end, so a following LF is
                            // consumed too and any other byte is pushed back. continue resumes the
                            // outer read loop.
                            case '\r':
                                {
                                    c = this.stream.ReadByte();
                                    if (c == '\n' || c == -1)
                                    {
                                        continue;
                                    }
                                    else
                                    {
                                        long offset = this.stream.Seek(-1, SeekOrigin.Current);
                                        continue;
                                    }
                                }
                            case '(':
                                buffer[index++] = (byte)'(';
                                break;
                            case ')':
                                buffer[index++] = (byte)')';
                                break;
                            case '\\':
                                buffer[index++] = (byte)'\\';
                                break;
                            // Up to three digits are combined in base 8: "\101" gives 1*8 + 0 = 8,
                            // then 8*8 + 1 = 65 ('A'). "\7x" gives 7 and pushes 'x' back. The
                            // (byte) cast keeps only the low 8 bits.
                            case '0':
                            case '1':
                            case '2':
                            case '3':
                            case '4':
                            case '5':
                            case '6':
                            case '7':
                            case '8':
                            case '9':
                                {
                                    // allow octal like: "\003"
                                    int octal = c - '0';
                                    c = this.stream.ReadByte();
                                    if (c >= '0' && c <= '9')
                                    {
                                        octal = (octal * 8) + (c - '0');
                                        c = this.stream.ReadByte();
                                        if (c >= '0' && c <= '9')
                                        {
                                            octal = (octal * 8) + (c - '0');
                                        }
                                        else if (c != -1)
                                        {
                                            long offset = this.stream.Seek(-1, SeekOrigin.Current);
                                        }
                                    }
                                    else if (c != -1)
                                    {
                                        long offset = this.stream.Seek(-1, SeekOrigin.Current);
                                    }

                                    buffer[index++] = (byte)octal;
                                    break;
                                }
                            // Named escapes map to control bytes, so the two source bytes "\n"
                            // store a single 0x0A.
                            case 'n':

                                buffer[index++] = (byte)'\n';
                                break;
                            case 'r':

                                buffer[index++] = (byte)'\r';
                                break;
                            case 't':

                                buffer[index++] = (byte)'\t';
                                break;
                            case 'b':

                                buffer[index++] = (byte)'\b';
                                break;
                            case 'f':

                                buffer[index++] = (byte)'\f';
                                break;
                            default:
                                // unknown escape, keep the character without the backslash
                                buffer[index++] = (byte)c;
                                break;
                        }
                        break;
                    // An unescaped '(' increases the nesting depth, so its matching ')' is stored
                    // instead of ending the string.
                    case '(':
                        parenthesesCount++;
                        buffer[index++] = (byte)'(';
                        break;
                    default:

                        buffer[index++] = (byte)c;
                        break;
                }
            }

            // Like the hex reader, a full buffer before the closing ')' returns the bytes written
            // and the remaining bytes stay in the stream.
            return index;
        }

        /// <summary>
        /// Main entry point: loops past white space and comments, then dispatches on the first
        /// significant byte. Structural tokens such as '[' or '&lt;&lt;' return 0 with their kind.
        /// A stray ')', or a '&gt;' not followed by '&gt;', returns -1 with Invalid, and end of
        /// stream gives EndOfFile with the count 0.
        /// </summary>
        internal int ReadTokenData(byte[] buffer, out PdfTokenKind token)
        {
            int c;
            int index = 0;
            while (true)
            {
                c = this.stream.ReadByte();

                switch (c)
                {
                    case -1:
                        token = PdfTokenKind.EndOfFile;
                        return index;
                    case 0:
                    case '\t':
                    case '\n':
                    case '\f':
                    case '\r':
                    case ' ':
                        // The first white-space byte has already been read here; SkipWhiteSpace
                        // consumes the rest.
                        this.SkipWhiteSpace();
                        continue;
                    case '%':

                        // The '%' has already been consumed; after the comment the loop looks for
                        // the next token.
                        this.SkipComment();
                        continue;
                    case '/':

                        // The '/' is consumed here and not stored, so "/Type" leaves "Type" in the
                        // buffer with kind Name.
                        index = this.ReadRegularChars(buffer);
                        token = PdfTokenKind.Name;
                        return index;
                    case '(':
                        index = this.ReadLiteralString(buffer);
                        token = PdfTokenKind.String;
                        return index;
                    case ')':
                        token = PdfTokenKind.Invalid;
                        return -1;
                    // '<<' opens a dictionary. Anything else starts a hex string, so "<>" yields
                    // an empty String of length 0.
                    case '<':
                        c = this.stream.ReadByte();
                        if (c == '<')
                        {
                            token = PdfTokenKind.DictionaryStart;
                        }
                        else
                        {
                            this.stream.Seek(-1, SeekOrigin.Current);
                            index = this.ReadHexadecimalString(buffer);
                            token = PdfTokenKind.String;
                        }
                        return index;
                    case '>':
                        c = this.stream.ReadByte();
                        if (c == '>')
                        {
                            token = PdfTokenKind.DictionaryEnd;
                            return index;
                        }
                        token = PdfTokenKind.Invalid;
                        return -1;
                    case '[':
                        token = PdfTokenKind.ArrayStart;
                        return index;
                    case ']':
                        token = PdfTokenKind.ArrayEnd;
                        return index;
                    case '{':
                        token = PdfTokenKind.ProcedureStart;
                        return index;
                    case '}':
                        token = PdfTokenKind.ProcedureEnd;
                        return index;
                    case '+':
                    case '-':
                    case '.':
                    case '0':
                    case '1':
                    case '2':
                    case '3':
                    case '4':
                    case '5':
                    case '6':
                    case '7':
                    case '8':
                    case '9':
                        // The sign, dot or digit is pushed back so ReadNumber sees the number from
                        // its first byte.
                        this.stream.Seek(-1, SeekOrigin.Current);
                        index = this.ReadNumber(buffer, out token);
                        return index;
                    default:
                        // Any other byte starts a keyword: it is pushed back, the whole run is
                        // read, and GetToken maps, for example, "obj" to Obj or "R" to Reference.
                        this.stream.Seek(-1, SeekOrigin.Current);
                        index = this.ReadRegularChars(buffer);
                        token = GetToken(buffer, index);
                        return index;
                }
            }
        }
    }
}
