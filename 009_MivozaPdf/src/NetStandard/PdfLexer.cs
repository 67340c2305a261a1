/*
 * Splits the bytes of a PdfStream into PDF tokens. ReadToken skips white space and comments, then
 * looks at the first byte of each token and hands it to a reader for names, literal strings, hex
 * strings or numbers; bare words are read like names and then classified by GetKeywordKind. Each
 * reader fills a byte buffer supplied by the caller and returns how many bytes it stored. The only
 * state is the stream position. The name and number readers read one byte past the token and seek
 * back one byte, so the next call starts on that byte. Strings longer than the buffer have their
 * remainder consumed and dropped, so the position still ends after the closing delimiter.
 */
using System;
using System.IO;
using Mivoza.Pdf.Core;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Every method moves the one shared stream position. Other code that moves the same stream
    /// between calls would make the next token start at the wrong byte.
    /// </summary>
    internal class PdfLexer
    {
        /// <summary>
        /// The code treats a ReadByte result of -1 as end of stream. It pushes a byte back with
        /// Seek(-1, SeekOrigin.Current), so the stream must allow seeking backward by one byte.
        /// </summary>
        private PdfStream stream;

        internal PdfLexer(PdfStream stream) { this.stream = stream; }

        /// <summary>
        /// True only for the ASCII digits and the letters A to F in either case. The parameter is
        /// an int, so a ReadByte result, including -1, can be passed straight in and gives false.
        /// </summary>
        internal static bool IsHexDigit(int value)
        {
            return (value >= '0' && value <= '9')
            || (value >= 'A' && value <= 'F')
            || (value >= 'a' && value <= 'f');
        }

        /// <summary>
        /// Gives the 0 to 15 value of one hex digit; for example 'c' gives 12 and 'B' gives 11. Any
        /// other value also gives 0, the same as '0', so ReadHexString calls it only after its
        /// switch has matched a hex digit.
        /// </summary>
        internal static int HexDigitValue(int value)
        {
            if (value >= '0' && value <= '9')
            {
                return value - '0';
            }

            if (value >= 'A' && value <= 'F')
            {
                return (value - 'A') + 10;
            }

            if (value >= 'a' && value <= 'f')
            {
                return (value - 'a') + 10;
            }

            return 0;
        }

        /// <summary>
        /// Maps the first length bytes of a bare word to a keyword kind. The length must match
        /// exactly, so "trueX" or "tru" falls through. An empty or unknown word gives
        /// PdfTokenKind.Keyword.
        /// </summary>
        internal static PdfTokenKind GetKeywordKind(byte[] buffer, int length)
        {
            if (length > 0)
            {
                int firstByte = buffer[0];

                // Switching on the first byte leaves at most two candidates per branch. The bytes
                // are compared exactly, so case matters and "True" or "NULL" stay Keyword.
                switch (firstByte)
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
                    // Both words here start with 'e' and differ in length, so the length checks
                    // alone decide between "endobj" (6) and "endstream" (9).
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
                    case 'x':
                        if (length == 4 && buffer[0] == 'x' && buffer[1] == 'r' && buffer[2] == 'e' && buffer[3] == 'f')
                        {
                            return PdfTokenKind.Xref;
                        }

                        break;
                }
            }

            return PdfTokenKind.Keyword;
        }

        /// <summary>
        /// Skips every byte for which PdfSyntax.IsWhiteSpace holds, then steps back one byte.
        /// The next read therefore returns the first byte that did not match. At end of stream
        /// there is nothing to un-read, so no seek is made.
        /// </summary>
        internal void SkipWhiteSpace()
        {
            int current;

            do
            {
                current = stream.ReadByte();
            } while (PdfSyntax.IsWhiteSpace(current));

            if (current != -1)
            {
                stream.Seek(-1, SeekOrigin.Current);
            }
        }

        /// <summary>
        /// Consumes a comment whose '%' the caller has already read, up to and including the first
        /// LF or CR, or to end of stream. After a CR LF pair only the CR is consumed, and ReadToken
        /// then reads the LF as white space.
        /// </summary>
        internal void SkipComment()
        {
            int current;

            do
            {
                current = stream.ReadByte();
                if (current == 0x0A)
                {
                    break;
                }
            } while (current != 0x0D && current != -1);
        }

        /// <summary>
        /// Reads a number into the buffer and returns its length. A leading '.' or any '.' after
        /// the digits switches the kind to PdfTokenKind.Real. Without a dot, the kind
        /// stays PdfTokenKind.Integer. For example, "-12.5" stores five bytes and yields
        /// Real, while "42" stores two bytes.
        /// </summary>
        internal int ReadNumber(Byte[] buffer, out PdfTokenKind kind)
        {
            int length = 0;
            kind = PdfTokenKind.Integer;

            // endIndex asks for the fraction loop below and pathSegments for the integer loop. A
            // leading sign or digit runs the integer loop first, which hands over to the fraction
            // loop when it meets a dot.
            bool endIndex = false;
            bool pathSegments = false;

            int current = this.stream.ReadByte();

            if (current != -1)
            {
                // The first byte is stored before any capacity check, so the buffer needs room for
                // at least one byte.
                switch (current)
                {
                    // A number such as ".5" goes straight to the fraction loop, which takes no
                    // further dot.
                    case '.':
                        buffer[length++] = (Byte)current;
                        kind = PdfTokenKind.Real;
                        endIndex = true;
                        break;
                    // A sign is stored like a digit. If no digit follows, as in "-)", the result
                    // is the single byte "-" with kind Integer.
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
                        buffer[length++] = (Byte)current;
                        pathSegments = true;
                        break;
                    // Any other first byte is pushed back and nothing is stored, so the caller
                    // gets length 0 with kind Integer.
                    default:
                        this.stream.Seek(-1, SeekOrigin.Current);
                        break;
                }
            }

            if (pathSegments)
            {
                bool lastIndex = false;

                // Each loop stops when the buffer is full, and any digits not yet read stay in the
                // stream as the start of the next token.
                while (length < buffer.Length)
                {
                    current = this.stream.ReadByte();

                    if (current != -1)
                    {
                        // The first dot ends this loop and starts the fraction loop. For "12.75"
                        // this loop stores "12." and the fraction loop adds "75", giving five
                        // bytes and Real. For "12." the fraction loop adds nothing, giving three
                        // bytes and Real.
                        if (current == '.')
                        {
                            buffer[length++] = (Byte)current;
                            kind = PdfTokenKind.Real;
                            endIndex = true;
                            lastIndex = true;
                        }
                        else
                        {
                            if (current >= '0' && current <= '9')
                            {
                                buffer[length++] = (Byte)current;
                            }
                            else
                            {
                                // The byte that ends the number is pushed back so that ReadToken
                                // reads it again as the start of the next token.
                                this.stream.Seek(-1, SeekOrigin.Current);
                                lastIndex = true;
                            }
                        }
                    }
                    else
                    {
                        // At end of stream nothing was read, so the loop ends without a seek.
                        lastIndex = true;
                    }

                    if (lastIndex)
                    {
                        break;
                    }
                }
            }

            if (endIndex)
            {
                bool startIndex = false;

                // Only digits are taken after the dot, so a second dot ends the number. "1.2.3"
                // yields "1.2" and leaves ".3", which the next call reads as another Real.
                while (length < buffer.Length)
                {
                    current = this.stream.ReadByte();

                    if (current != -1)
                    {
                        if (current >= '0' && current <= '9')
                        {
                            buffer[length++] = (Byte)current;
                        }
                        else
                        {
                            this.stream.Seek(-1, SeekOrigin.Current);
                            startIndex = true;
                        }
                    }
                    else
                    {
                        startIndex = true;
                    }

                    if (startIndex)
                    {
                        break;
                    }
                }
            }

            return length;
        }

        /// <summary>
        /// Reads a name after ReadToken has consumed its '/', or a bare word from its first byte.
        /// It stops before white space or a delimiter, at end of stream, or when the buffer is
        /// full; in the last case the rest of the name stays in the stream. "#" with two hex digits
        /// becomes one byte, so "/A#20B" stores 'A', 32 and 'B'.
        /// </summary>
        internal int ReadName(byte[] buffer)
        {
            int length = 0;
            bool lastIndex = false;

            while (length < buffer.Length)
            {
                int current = this.stream.ReadByte();

                switch (current)
                {
                    // End of stream ends the name without a seek, and the bytes stored so far are
                    // returned.
                    case -1:
                        lastIndex = true;
                        break;
                    case 0:
                    case 9:
                    case 10:
                    case 12:
                    case 13:
                    case 32:
                    case '%':
                    case '(':
                    case ')':
                    case '/':
                    case '<':
                    case '>':
                    case '[':
                    case ']':
                    case '{':
                    case '}':
                        // Pushing the terminator back lets ReadToken see it, so "/Type/Page" gives
                        // two separate names.
                        this.stream.Seek(-1, SeekOrigin.Current);
                        lastIndex = true;
                        break;
                    case '#':
                        // endIndex holds the first hex digit shifted into the high nibble, and the
                        // second digit is added to it below. For example "#4F" gives 4 << 4 = 64,
                        // plus 15, so 79.
                        int endIndex = 0;
                        current = this.stream.ReadByte();
                        if (current >= '0' && current <= '9')
                        {
                            endIndex = (current - '0') << 4;
                        }
                        else
                        {
                            if (current >= 'a' && current <= 'f')
                            {
                                endIndex = ((current - 'a') + 10) << 4;
                            }
                            else
                            {
                                if (current >= 'A' && current <= 'F')
                                {
                                    endIndex = ((current - 'A') + 10) << 4;
                                }
                                else
                                {
                                    // When the byte after '#' is not a hex digit, the '#' is
                                    // dropped and the name ends. That byte is pushed back, so
                                    // "/A#G" gives the name "A" and the next token starts at 'G'.
                                    if (current == -1)
                                    {
                                        lastIndex = true;
                                    }
                                    else
                                    {
                                        this.stream.Seek(-1, SeekOrigin.Current);
                                        lastIndex = true;
                                    }
                                }
                            }
                        }

                        if (!lastIndex)
                        {
                            current = this.stream.ReadByte();

                            if (current >= '0' && current <= '9')
                            {
                                current = (current - '0');
                            }
                            else
                            {
                                if (current >= 'a' && current <= 'f')
                                {
                                    current = (current - 'a') + 10;
                                }
                                else
                                {
                                    if (current >= 'A' && current <= 'F')
                                    {
                                        current = (current - 'A') + 10;
                                    }
                                    else
                                    {
                                        // With only one hex digit, the half-built byte is stored
                                        // only when the stream ends there, so "#4" at end of
                                        // stream stores 64. Before any other byte, nothing is
                                        // stored for the escape, that byte is pushed back and the
                                        // name ends.
                                        if (current == -1)
                                        {
                                            buffer[length++] = (Byte)endIndex;
                                        }
                                        else
                                        {
                                            this.stream.Seek(-1, SeekOrigin.Current);
                                        }

                                        lastIndex = true;
                                    }
                                }
                            }

                            if (!lastIndex)
                            {
                                buffer[length++] = (Byte)(endIndex + current);
                            }
                        }

                        break;
                    default:
                        // Every other byte is stored unchanged, including bytes above 127.
                        buffer[length++] = (Byte)current;
                        break;
                }

                if (lastIndex)
                {
                    break;
                }
            }

            return length;
        }

        // read string value eg: "(A(B)C)A" whereas "A"= trash. fill 'buffer' array with readed content, stop once parenthesis count came to null, return readed count, stream pointer stick just after closing parenthesis
        internal int ReadLiteralString(byte[] buffer)
        {
            // pendingPath carries the returned length. It is set when the closing parenthesis or
            // end of stream is reached, because length is forced to the buffer length to
            // leave the loop, or after the loop when the buffer has filled.
            int length = 0;
            int pendingPath = -1;
            // Starts at 1 because ReadToken has already consumed the opening '('. Each unescaped
            // '(' raises the level and each ')' lowers it, and only the ')' that brings it to 0
            // ends the string and is left out. So "(A(B)C)" stores "A(B)C".
            int nestingLevel = 1;

            int current;

            while (length < buffer.Length)
            {
                current = this.stream.ReadByte();

                switch (current)
                {
                    // End of stream before the closing parenthesis returns the bytes read so far,
                    // and no error is signalled.
                    case -1:
                        pendingPath = length;
                        length = buffer.Length;
                        break;
                    case ')':
                        --nestingLevel;

                        if (nestingLevel == 0)
                        {
                            pendingPath = length;
                            length = buffer.Length;
                            break;
                        }

                        buffer[length++] = (Byte)current;
                        break;
                    // The byte after a backslash selects the escape, and the backslash itself is
                    // never stored.
                    case '\\':
                        current = this.stream.ReadByte();

                        switch (current)
                        {
                            case -1:
                                pendingPath = length;
                                length = buffer.Length;
                                break;
                            // A backslash before a line end continues the line and stores nothing.
                            // The CR case below also takes one LF after the CR, so backslash CR LF
                            // counts as a single line end.
                            case '\n':
                                break;
                            case 'n':
                                buffer[length++] = 10;
                                break;
                            case 'r':
                                buffer[length++] = 13;
                                break;
                            case 't':
                                buffer[length++] = 9;
                                break;
                            case 'b':
                                buffer[length++] = 8;
                                break;
                            case 'f':
                                buffer[length++] = 12;
                                break;
                            case '(':
                                buffer[length++] = (Byte)'(';
                                break;
                            case ')':
                                buffer[length++] = (Byte)')';
                                break;
                            case '\\':
                                buffer[length++] = (Byte)'\\';
                                break;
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
                                // Up to three digits are combined in base 8, so "\101" gives 65
                                // and "\53" gives 43. A byte that ends the sequence early is
                                // pushed back and then stored as ordinary text.
                                int endIndex = current - '0';

                                current = this.stream.ReadByte();

                                if (current >= '0' && current <= '9')
                                {
                                    endIndex = (endIndex * 8) + (current - '0');

                                    current = this.stream.ReadByte();

                                    if (current >= '0' && current <= '9')
                                    {
                                        endIndex = (endIndex * 8) + (current - '0');
                                    }
                                    else
                                    {
                                        if (current != -1)
                                        {
                                            this.stream.Seek(-1, SeekOrigin.Current);
                                        }
                                    }
                                }
                                else
                                {
                                    if (current != -1)
                                    {
                                        this.stream.Seek(-1, SeekOrigin.Current);
                                    }
                                }

                                buffer[length++] = (Byte)endIndex;
                                break;
                            case '\r':
                                current = this.stream.ReadByte();
                                if (current != 10 && current != -1)
                                {
                                    this.stream.Seek(-1, SeekOrigin.Current);
                                }

                                break;
                            // An unknown escape drops the backslash and keeps the byte, so "\q"
                            // stores 'q'.
                            default:
                                buffer[length++] = (Byte)current;
                                break;
                        }

                        break;
                    // Escaped parentheses go through the backslash branch and leave nestingLevel
                    // unchanged, so "(a\)b)" stores "a)b".
                    case '(':
                        ++nestingLevel;
                        buffer[length++] = (Byte)current;
                        break;
                    default:
                        buffer[length++] = (Byte)current;
                        break;
                }
            }

            // A negative pendingPath here means the buffer filled before the string closed. The
            // stored bytes are returned, and SkipLiteralString consumes the rest using the current
            // level, so the stream still ends after the closing parenthesis.
            if (pendingPath < 0)
            {
                pendingPath = length;
                SkipLiteralString(nestingLevel);
            }

            return pendingPath;
        }

        // Consumes the rest of a literal string up to the parenthesis that closes it.
        private void SkipLiteralString(int nestingLevel)
        {
            int current;

            // The nestingLevel test comes first, so no further byte is read once the closing
            // parenthesis has been consumed.
            while (nestingLevel > 0 && (current = this.stream.ReadByte()) != -1)
            {
                // A backslash skips the byte after it, so an escaped parenthesis does not change
                // the count. Other escapes need no decoding here because only the parentheses
                // matter.
                if (current == '\\')
                {
                    if (this.stream.ReadByte() == -1)
                    {
                        break;
                    }
                }
                else if (current == '(')
                {
                    ++nestingLevel;
                }
                else if (current == ')')
                {
                    --nestingLevel;
                }
            }
        }

        // Reads hex string value eg: "<02D2BB>" fills 'buffer' array with readed content, returns readed count, stream pointer stick just after closing ">"
        internal int ReadHexString(byte[] buffer)
        {
            int length = 0;
            int pendingPath = -1;

            // endIndex is true while a first digit waits in startIndex. The second digit completes
            // a byte as first digit times 16 plus second, so "<4E6F>" stores 78 and 111.
            bool endIndex = false;
            int startIndex = 0;

            while (length < buffer.Length)
            {
                int current = this.stream.ReadByte();

                switch (current)
                {
                    case -1:
                        pendingPath = length;
                        length = buffer.Length;
                        break;
                    // White space between digits is skipped, so "<4E 6F>" gives the same two bytes
                    // as "<4E6F>".
                    case 0:
                    case 9:
                    case 10:
                    case 12:
                    case 13:
                    case 32:
                        break;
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
                        if (endIndex)
                        {
                            buffer[length] = (Byte)((startIndex) * 16 + HexDigitValue(current));
                            ++length;
                        }
                        else
                        {
                            startIndex = HexDigitValue(current);
                        }

                        endIndex = !endIndex;
                        break;
                    // The closing '>' is consumed, and the bytes stored so far are returned.
                    case '>':
                        pendingPath = length;
                        length = buffer.Length;
                        break;
                }
            }

            // The buffer filled before '>' appeared. The stored bytes are returned, and every byte
            // up to and including the next '>' is read and dropped, so the next token starts after
            // the string.
            if (pendingPath < 0)
            {
                pendingPath = length;
                int trailingByte;

                do
                {
                    trailingByte = this.stream.ReadByte();
                } while (trailingByte != '>' && trailingByte != -1);
            }

            return pendingPath;
        }

        // reads next token into 'buffer', returns its length, out kind - token type
        internal int ReadToken(byte[] buffer, out PdfTokenKind kind)
        {
            int length = 0;
            int current = 0;

            // lastIndex keeps the loop running while white space and comments are skipped. Every
            // other first byte either returns at once or clears lastIndex to take the Invalid
            // exit.
            bool lastIndex = true;

            while (lastIndex)
            {
                current = this.stream.ReadByte();

                switch (current)
                {
                    case -1:
                        // At end of stream the kind is PdfTokenKind.EndOfFile and the length is
                        // 0.
                        kind = PdfTokenKind.EndOfFile;
                        return length;
                    // Once one white-space byte has been read, SkipWhiteSpace consumes the rest of
                    // the run and the loop then reads the token's first byte.
                    case 0:
                    case 9:
                    case 10:
                    case 12:
                    case 13:
                    case 32:
                        SkipWhiteSpace();
                        break;
                    // The comment is consumed and the loop goes on, so a comment never becomes a
                    // token.
                    case '%':
                        SkipComment();
                        break;
                    // The '/' is consumed here, so the buffer holds the name without it; "/Type"
                    // gives the four bytes "Type".
                    case '/':
                        length = ReadName(buffer);
                        kind = PdfTokenKind.Name;
                        return length;
                    // The opening '(' is already consumed here, which is why ReadLiteralString
                    // starts its nesting level at 1.
                    case '(':
                        length = ReadLiteralString(buffer);
                        kind = PdfTokenKind.String;
                        return length;
                    // A stray ')' is reported as PdfTokenKind.Invalid with length -1.
                    // The loop is left through the flag rather than returning directly.
                    case ')':
                        kind = PdfTokenKind.Invalid;
                        lastIndex = false;
                        break;
                    case '<':
                        // "<<" opens a dictionary and consumes both bytes. A single '<' begins a
                        // hex string, so the peeked byte is pushed back for the hex reader. Hex
                        // strings share the String kind with literal strings.
                        current = this.stream.ReadByte();
                        if (current == '<')
                        {
                            kind = PdfTokenKind.DictionaryStart;
                        }
                        else
                        {
                            this.stream.Seek(-1, SeekOrigin.Current);
                            length = ReadHexString(buffer);
                            kind = PdfTokenKind.String;
                        }

                        return length;
                    case '>':
                        // A lone '>' is treated like a stray ')', giving kind Invalid and
                        // length -1. The byte after it stays consumed.
                        current = this.stream.ReadByte();
                        if (current == '>')
                        {
                            kind = PdfTokenKind.DictionaryEnd;
                            return length;
                        }
                        else
                        {
                            kind = PdfTokenKind.Invalid;
                            lastIndex = false;
                        }

                        break;
                    // Punctuation tokens store nothing in the buffer and return length 0, so only
                    // their kind tells them apart.
                    case '[':
                        kind = PdfTokenKind.ArrayStart;
                        return length;
                    case ']':
                        kind = PdfTokenKind.ArrayEnd;
                        return length;
                    case '{':
                        kind = PdfTokenKind.ProcedureStart;
                        return length;
                    case '}':
                        kind = PdfTokenKind.ProcedureEnd;
                        return length;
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
                        // The first byte is pushed back because ReadNumber must see the sign,
                        // dot or first digit itself.
                        this.stream.Seek(-1, SeekOrigin.Current);
                        length = ReadNumber(buffer, out kind);
                        return length;
                    // Any other byte starts a bare word, read under the same rules as a name.
                    // "obj" becomes Obj, and an unknown word such as "BT" stays Keyword with its
                    // bytes in the buffer.
                    default:
                        this.stream.Seek(-1, SeekOrigin.Current);
                        length = ReadName(buffer);
                        kind = GetKeywordKind(buffer, length);
                        return length;
                }
            }

            // Reached only from the stray ')' and lone '>' cases, which clear lastIndex. Returning
            // -1 lets a caller tell these apart from an empty name or string, which has length 0.
            kind = PdfTokenKind.Invalid;
            return -1;
        }
    }
}
