using System;
using System.IO;
using Mivoza.Pdf.Core;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Reads the low-level tokens of a document from the wrapped PdfStream. Each reader leaves the
    /// stream positioned on the first byte it did not consume.
    /// </summary>
    internal class ToolboxCollection
    {
        private PdfStream firstWindow;

        internal ToolboxCollection(PdfStream firstWindow) { this.firstWindow = firstWindow; }

        /// <summary>
        /// Tests whether the value is an ASCII hex digit, accepting both upper and lower case.
        /// </summary>
        internal static bool InsertPath(int firstWindow)
        {
            return (firstWindow >= '0' && firstWindow <= '9')
            || (firstWindow >= 'A' && firstWindow <= 'F')
            || (firstWindow >= 'a' && firstWindow <= 'f');
        }

        /// <summary>
        /// Converts an ASCII hex digit to its value, for example 'c' → 12 and '7' → 7. Anything
        /// that is not a hex digit yields 0 rather than an error.
        /// </summary>
        internal static int InsertEditor(int firstWindow)
        {
            if (firstWindow >= '0' && firstWindow <= '9')
            {
                return firstWindow - '0';
            }

            if (firstWindow >= 'A' && firstWindow <= 'F')
            {
                return (firstWindow - 'A') + 10;
            }

            if (firstWindow >= 'a' && firstWindow <= 'f')
            {
                return (firstWindow - 'a') + 10;
            }

            return 0;
        }

        /// <summary>
        /// Maps the first variableMap bytes of a bare word to a keyword kind. The length must match
        /// exactly, so "trueX" or "tru" falls through. An empty or unknown word gives
        /// PdfTokenKind.Keyword.
        /// </summary>
        internal static PdfTokenKind DeployAspect(byte[] firstWindow, int variableMap)
        {
            if (variableMap > 0)
            {
                int firstByte = firstWindow[0];

                switch (firstByte)
                {
                    case 'R':
                        if (variableMap == 1 && firstWindow[0] == 'R')
                        {
                            return PdfTokenKind.Reference;
                        }

                        break;
                    case 't':
                        if (variableMap == 4 && firstWindow[0] == 't' && firstWindow[1] == 'r' && firstWindow[2] == 'u' && firstWindow[3] == 'e')
                        {
                            return PdfTokenKind.True;
                        }

                        if (variableMap == 7 && firstWindow[0] == 't' && firstWindow[1] == 'r' && firstWindow[2] == 'a' && firstWindow[3] == 'i' && firstWindow[4] == 'l' && firstWindow[5] == 'e' && firstWindow[6] == 'r')
                        {
                            return PdfTokenKind.Trailer;
                        }

                        break;
                    case 'f':
                        if (variableMap == 5 && firstWindow[0] == 'f' && firstWindow[1] == 'a' && firstWindow[2] == 'l' && firstWindow[3] == 's' && firstWindow[4] == 'e')
                        {
                            return PdfTokenKind.False;
                        }

                        break;
                    case 'n':
                        if (variableMap == 4 && firstWindow[0] == 'n' && firstWindow[1] == 'u' && firstWindow[2] == 'l' && firstWindow[3] == 'l')
                        {
                            return PdfTokenKind.Null;
                        }

                        break;
                    case 'o':
                        if (variableMap == 3 && firstWindow[0] == 'o' && firstWindow[1] == 'b' && firstWindow[2] == 'j')
                        {
                            return PdfTokenKind.Obj;
                        }

                        break;
                    case 'e':
                        if (variableMap == 6 && firstWindow[0] == 'e' && firstWindow[1] == 'n' && firstWindow[2] == 'd' && firstWindow[3] == 'o' && firstWindow[4] == 'b' && firstWindow[5] == 'j')
                        {
                            return PdfTokenKind.EndObj;
                        }

                        if (variableMap == 9 && firstWindow[0] == 'e' && firstWindow[1] == 'n' && firstWindow[2] == 'd' && firstWindow[3] == 's' && firstWindow[4] == 't' && firstWindow[5] == 'r' && firstWindow[6] == 'e' && firstWindow[7] == 'a' && firstWindow[8] == 'm')
                        {
                            return PdfTokenKind.EndStream;
                        }

                        break;
                    case 's':
                        if (variableMap == 6 && firstWindow[0] == 's' && firstWindow[1] == 't' && firstWindow[2] == 'r' && firstWindow[3] == 'e' && firstWindow[4] == 'a' && firstWindow[5] == 'm')
                        {
                            return PdfTokenKind.Stream;
                        }

                        if (variableMap == 9 && firstWindow[0] == 's' && firstWindow[1] == 't' && firstWindow[2] == 'a' && firstWindow[3] == 'r' && firstWindow[4] == 't' && firstWindow[5] == 'x' && firstWindow[6] == 'r' && firstWindow[7] == 'e' && firstWindow[8] == 'f')
                        {
                            return PdfTokenKind.StartXref;
                        }

                        break;
                    case 'x':
                        if (variableMap == 4 && firstWindow[0] == 'x' && firstWindow[1] == 'r' && firstWindow[2] == 'e' && firstWindow[3] == 'f')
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
        internal void ReplaceComponent()
        {
            int cachedResult;

            do
            {
                cachedResult = firstWindow.ReadByte();
            } while (PdfSyntax.IsWhiteSpace(cachedResult));

            if (cachedResult != -1)
            {
                firstWindow.Seek(-1, SeekOrigin.Current);
            }
        }

        /// <summary>
        /// Consumes bytes up to and including the first LF or CR. After a CR, a following LF is
        /// left in the stream; the caller's whitespace skipping then takes care of it.
        /// </summary>
        internal void ConnectPage()
        {
            int cachedResult;

            do
            {
                cachedResult = firstWindow.ReadByte();
                if (cachedResult == 0x0A)
                {
                    break;
                }
            } while (cachedResult != 0x0D && cachedResult != -1);
        }

        /// <summary>
        /// Reads a number into the buffer and returns its length. A leading '.' or any '.' after
        /// the digits switches the kind to PdfTokenKind.Real. Without a dot, the kind
        /// stays PdfTokenKind.Integer. For example, "-12.5" stores five bytes and yields
        /// Real, while "42" stores two bytes.
        /// </summary>
        internal int OrderCondition(Byte[] firstWindow, out PdfTokenKind variableMap)
        {
            int parentPath = 0;
            variableMap = PdfTokenKind.Integer;

            bool endIndex = false;
            bool pathSegments = false;

            int cachedResult = this.firstWindow.ReadByte();

            if (cachedResult != -1)
            {
                switch (cachedResult)
                {
                    case '.':
                        firstWindow[parentPath++] = (Byte)cachedResult;
                        variableMap = PdfTokenKind.Real;
                        endIndex = true;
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
                        firstWindow[parentPath++] = (Byte)cachedResult;
                        pathSegments = true;
                        break;
                    default:
                        // The first byte cannot start a number, so it is pushed back and 0 is
                        // returned. The stream is left unchanged.
                        this.firstWindow.Seek(-1, SeekOrigin.Current);
                        break;
                }
            }

            if (pathSegments)
            {
                bool lastIndex = false;

                // Reading of the integer part stops at a dot, a non-digit or end of stream. A
                // filled buffer also ends it silently, leaving the rest of the digits in the
                // stream.
                while (parentPath < firstWindow.Length)
                {
                    cachedResult = this.firstWindow.ReadByte();

                    if (cachedResult != -1)
                    {
                        if (cachedResult == '.')
                        {
                            firstWindow[parentPath++] = (Byte)cachedResult;
                            variableMap = PdfTokenKind.Real;
                            endIndex = true;
                            lastIndex = true;
                        }
                        else
                        {
                            if (cachedResult >= '0' && cachedResult <= '9')
                            {
                                firstWindow[parentPath++] = (Byte)cachedResult;
                            }
                            else
                            {
                                this.firstWindow.Seek(-1, SeekOrigin.Current);
                                lastIndex = true;
                            }
                        }
                    }
                    else
                    {
                        lastIndex = true;
                    }

                    if (lastIndex)
                    {
                        break;
                    }
                }
            }

            // The fraction loop only runs after a dot has been seen. A second dot therefore ends
            // the number and is pushed back.
            if (endIndex)
            {
                bool startIndex = false;

                while (parentPath < firstWindow.Length)
                {
                    cachedResult = this.firstWindow.ReadByte();

                    if (cachedResult != -1)
                    {
                        if (cachedResult >= '0' && cachedResult <= '9')
                        {
                            firstWindow[parentPath++] = (Byte)cachedResult;
                        }
                        else
                        {
                            this.firstWindow.Seek(-1, SeekOrigin.Current);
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

            return parentPath;
        }

        /// <summary>
        /// Reads a name body, which comes after '/' or is a bare word, up to a whitespace or
        /// delimiter byte. That byte is pushed back so the next token starts on it.
        /// </summary>
        internal int BatchBuildPlugin(byte[] firstWindow)
        {
            int parentPath = 0;
            bool lastIndex = false;

            while (parentPath < firstWindow.Length)
            {
                int cachedResult = this.firstWindow.ReadByte();

                switch (cachedResult)
                {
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
                        this.firstWindow.Seek(-1, SeekOrigin.Current);
                        lastIndex = true;
                        break;
                    // A '#' followed by two hex digits produces one byte; for example, "#41"
                    // stores 0x41 and "#2f" stores 0x2F. If the first digit is not hex, the '#' is
                    // dropped, that byte is pushed back, and the name ends.
                    case '#':
                        int endIndex = 0;
                        cachedResult = this.firstWindow.ReadByte();
                        if (cachedResult >= '0' && cachedResult <= '9')
                        {
                            endIndex = (cachedResult - '0') << 4;
                        }
                        else
                        {
                            if (cachedResult >= 'a' && cachedResult <= 'f')
                            {
                                endIndex = ((cachedResult - 'a') + 10) << 4;
                            }
                            else
                            {
                                if (cachedResult >= 'A' && cachedResult <= 'F')
                                {
                                    endIndex = ((cachedResult - 'A') + 10) << 4;
                                }
                                else
                                {
                                    if (cachedResult == -1)
                                    {
                                        lastIndex = true;
                                    }
                                    else
                                    {
                                        this.firstWindow.Seek(-1, SeekOrigin.Current);
                                        lastIndex = true;
                                    }
                                }
                            }
                        }

                        if (!lastIndex)
                        {
                            cachedResult = this.firstWindow.ReadByte();

                            if (cachedResult >= '0' && cachedResult <= '9')
                            {
                                cachedResult = (cachedResult - '0');
                            }
                            else
                            {
                                if (cachedResult >= 'a' && cachedResult <= 'f')
                                {
                                    cachedResult = (cachedResult - 'a') + 10;
                                }
                                else
                                {
                                    if (cachedResult >= 'A' && cachedResult <= 'F')
                                    {
                                        cachedResult = (cachedResult - 'A') + 10;
                                    }
                                    else
                                    {
                                        // End of stream after one hex digit still stores the high
                                        // nibble; for example, "#4" then EOF stores 0x40. A
                                        // non-hex second byte is pushed back and nothing is
                                        // stored.
                                        if (cachedResult == -1)
                                        {
                                            firstWindow[parentPath++] = (Byte)endIndex;
                                        }
                                        else
                                        {
                                            this.firstWindow.Seek(-1, SeekOrigin.Current);
                                        }

                                        lastIndex = true;
                                    }
                                }
                            }

                            if (!lastIndex)
                            {
                                firstWindow[parentPath++] = (Byte)(endIndex + cachedResult);
                            }
                        }

                        break;
                    default:
                        firstWindow[parentPath++] = (Byte)cachedResult;
                        break;
                }

                if (lastIndex)
                {
                    break;
                }
            }

            return parentPath;
        }

        // read string value eg: "(A(B)C)A" whereas "A"= trash. fill 'firstWindow' array with readed content, stop once parenthesis count came to null, return readed count, stream pointer stick just after closing parenthesis
        internal int ConnectDatabase(byte[] firstWindow)
        {
            // pendingPath carries the returned length. It is set when the closing parenthesis or
            // end of stream is reached, because parentPath is forced to the buffer length to
            // leave the loop, or after the loop when the buffer has filled.
            int parentPath = 0;
            int pendingPath = -1;
            // Starts at 1 because the caller has already consumed the opening '('. Balanced inner
            // parentheses are kept as data, and only the ')' that brings the count to zero ends
            // the string.
            int nestingLevel = 1;

            int cachedResult;

            while (parentPath < firstWindow.Length)
            {
                cachedResult = this.firstWindow.ReadByte();

                switch (cachedResult)
                {
                    case -1:
                        pendingPath = parentPath;
                        parentPath = firstWindow.Length;
                        break;
                    case ')':
                        --nestingLevel;

                        if (nestingLevel == 0)
                        {
                            pendingPath = parentPath;
                            parentPath = firstWindow.Length;
                            break;
                        }

                        firstWindow[parentPath++] = (Byte)cachedResult;
                        break;
                    case '\\':
                        cachedResult = this.firstWindow.ReadByte();

                        switch (cachedResult)
                        {
                            case -1:
                                pendingPath = parentPath;
                                parentPath = firstWindow.Length;
                                break;
                            // A backslash followed by a line break is a continuation. Neither byte
                            // is stored.
                            case '\n':
                                break;
                            case 'n':
                                firstWindow[parentPath++] = 10;
                                break;
                            case 'r':
                                firstWindow[parentPath++] = 13;
                                break;
                            case 't':
                                firstWindow[parentPath++] = 9;
                                break;
                            case 'b':
                                firstWindow[parentPath++] = 8;
                                break;
                            case 'f':
                                firstWindow[parentPath++] = 12;
                                break;
                            case '(':
                                firstWindow[parentPath++] = (Byte)'(';
                                break;
                            case ')':
                                firstWindow[parentPath++] = (Byte)')';
                                break;
                            case '\\':
                                firstWindow[parentPath++] = (Byte)'\\';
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
                                // Up to three digits are combined in base 8; for example, "\101"
                                // gives 65 and "\7" gives 7. A shorter run pushes back the byte
                                // that ended it. The (Byte) cast keeps only the low 8 bits of
                                // larger values.
                                int endIndex = cachedResult - '0';

                                cachedResult = this.firstWindow.ReadByte();

                                if (cachedResult >= '0' && cachedResult <= '9')
                                {
                                    endIndex = (endIndex * 8) + (cachedResult - '0');

                                    cachedResult = this.firstWindow.ReadByte();

                                    if (cachedResult >= '0' && cachedResult <= '9')
                                    {
                                        endIndex = (endIndex * 8) + (cachedResult - '0');
                                    }
                                    else
                                    {
                                        if (cachedResult != -1)
                                        {
                                            this.firstWindow.Seek(-1, SeekOrigin.Current);
                                        }
                                    }
                                }
                                else
                                {
                                    if (cachedResult != -1)
                                    {
                                        this.firstWindow.Seek(-1, SeekOrigin.Current);
                                    }
                                }

                                firstWindow[parentPath++] = (Byte)endIndex;
                                break;
                            // A backslash before CR or CRLF is also a continuation. An LF directly
                            // after the CR is consumed, and any other byte is pushed back.
                            case '\r':
                                cachedResult = this.firstWindow.ReadByte();
                                if (cachedResult != 10 && cachedResult != -1)
                                {
                                    this.firstWindow.Seek(-1, SeekOrigin.Current);
                                }

                                break;
                            // An unknown escape keeps the following byte and drops the backslash;
                            // for example, "\q" stores 'q'.
                            default:
                                firstWindow[parentPath++] = (Byte)cachedResult;
                                break;
                        }

                        break;
                    case '(':
                        ++nestingLevel;
                        firstWindow[parentPath++] = (Byte)cachedResult;
                        break;
                    default:
                        firstWindow[parentPath++] = (Byte)cachedResult;
                        break;
                }
            }

            if (pendingPath < 0)
            {
                pendingPath = parentPath;
                SkipLiteralString(nestingLevel);
            }

            return pendingPath;
        }

        // Consumes the rest of a literal string up to the parenthesis that closes it.
        private void SkipLiteralString(int nestingLevel)
        {
            int cachedResult;

            while (nestingLevel > 0 && (cachedResult = this.firstWindow.ReadByte()) != -1)
            {
                if (cachedResult == '\\')
                {
                    if (this.firstWindow.ReadByte() == -1)
                    {
                        break;
                    }
                }
                else if (cachedResult == '(')
                {
                    ++nestingLevel;
                }
                else if (cachedResult == ')')
                {
                    --nestingLevel;
                }
            }
        }

        // Reads hex string value eg: "<02D2BB>" fills 'firstWindow' array with readed content, returns readed count, stream pointer stick just after closing ">"
        internal int ConnectCondition(byte[] firstWindow)
        {
            // The caller has already consumed '<'. Each pair of hex digits forms one byte, and
            // whitespace between digits is ignored. Other bytes are also skipped silently.
            int parentPath = 0;
            int pendingPath = -1;

            bool endIndex = false;
            int startIndex = 0;

            while (parentPath < firstWindow.Length)
            {
                int cachedResult = this.firstWindow.ReadByte();

                switch (cachedResult)
                {
                    case -1:
                        pendingPath = parentPath;
                        parentPath = firstWindow.Length;
                        break;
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
                        // endIndex tracks whether a high nibble is waiting. For example,
                        // "<02D2BB>" stores 0x02, 0xD2 and 0xBB. An odd final digit before '>' is
                        // dropped.
                        if (endIndex)
                        {
                            firstWindow[parentPath] = (Byte)((startIndex) * 16 + InsertEditor(cachedResult));
                            ++parentPath;
                        }
                        else
                        {
                            startIndex = InsertEditor(cachedResult);
                        }

                        endIndex = !endIndex;
                        break;
                    // Returns the count of complete bytes. The stream is left just after '>'.
                    case '>':
                        pendingPath = parentPath;
                        parentPath = firstWindow.Length;
                        break;
                }
            }

            if (pendingPath < 0)
            {
                pendingPath = parentPath;
                int trailingByte;

                do
                {
                    trailingByte = this.firstWindow.ReadByte();
                } while (trailingByte != '>' && trailingByte != -1);
            }

            return pendingPath;
        }

        // reads next token into 'firstWindow', returns its length, out variableMap - token type
        internal int ReplaceServer(byte[] firstWindow, out PdfTokenKind variableMap)
        {
            int parentPath = 0;
            int cachedResult = 0;

            bool lastIndex = true;

            while (lastIndex)
            {
                cachedResult = this.firstWindow.ReadByte();

                switch (cachedResult)
                {
                    case -1:
                        // At end of stream the kind is PdfTokenKind.EndOfFile and the length is
                        // 0.
                        variableMap = PdfTokenKind.EndOfFile;
                        return parentPath;
                    case 0:
                    case 9:
                    case 10:
                    case 12:
                    case 13:
                    case 32:
                        ReplaceComponent();
                        break;
                    case '%':
                        ConnectPage();
                        break;
                    // The '/' is consumed here, so the stored name does not include it.
                    case '/':
                        parentPath = BatchBuildPlugin(firstWindow);
                        variableMap = PdfTokenKind.Name;
                        return parentPath;
                    case '(':
                        parentPath = ConnectDatabase(firstWindow);
                        variableMap = PdfTokenKind.String;
                        return parentPath;
                    // A stray ')' is reported as PdfTokenKind.Invalid with length -1.
                    // The loop is left through the flag rather than returning directly.
                    case ')':
                        variableMap = PdfTokenKind.Invalid;
                        lastIndex = false;
                        break;
                    case '<':
                        // "<<" opens a dictionary and consumes both bytes. A single '<' begins a
                        // hex string, so the peeked byte is pushed back for the hex reader. Hex
                        // strings share the String kind with literal strings.
                        cachedResult = this.firstWindow.ReadByte();
                        if (cachedResult == '<')
                        {
                            variableMap = PdfTokenKind.DictionaryStart;
                        }
                        else
                        {
                            this.firstWindow.Seek(-1, SeekOrigin.Current);
                            parentPath = ConnectCondition(firstWindow);
                            variableMap = PdfTokenKind.String;
                        }

                        return parentPath;
                    case '>':
                        // A lone '>' is treated like a stray ')', giving kind Invalid and
                        // length -1. The byte after it stays consumed.
                        cachedResult = this.firstWindow.ReadByte();
                        if (cachedResult == '>')
                        {
                            variableMap = PdfTokenKind.DictionaryEnd;
                            return parentPath;
                        }
                        else
                        {
                            variableMap = PdfTokenKind.Invalid;
                            lastIndex = false;
                        }

                        break;
                    case '[':
                        variableMap = PdfTokenKind.ArrayStart;
                        return parentPath;
                    case ']':
                        variableMap = PdfTokenKind.ArrayEnd;
                        return parentPath;
                    case '{':
                        variableMap = PdfTokenKind.ProcedureStart;
                        return parentPath;
                    case '}':
                        variableMap = PdfTokenKind.ProcedureEnd;
                        return parentPath;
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
                        // The first byte is pushed back because OrderCondition must see the sign,
                        // dot or first digit itself.
                        this.firstWindow.Seek(-1, SeekOrigin.Current);
                        parentPath = OrderCondition(firstWindow, out variableMap);
                        return parentPath;
                    default:
                        // Any other byte begins a bare word. It is read with the name reader and
                        // then classified as a keyword by its exact bytes.
                        this.firstWindow.Seek(-1, SeekOrigin.Current);
                        parentPath = BatchBuildPlugin(firstWindow);
                        variableMap = DeployAspect(firstWindow, parentPath);
                        return parentPath;
                }
            }

            variableMap = PdfTokenKind.Invalid;
            return -1;
        }
    }
}
