/*
 * Splits a CMap stream into tokens, one per ReadToken call, reading byte by byte from a PdfStream
 * rewound to its start. ReadToken first calls SkipWhiteSpace to pass white space and % comments,
 * then picks the token kind from the first byte it gets. It uses Peek to look ahead without
 * consuming, so the next call starts exactly at the following token. The caller owns and reuses
 * the token buffer, and the returned length says how many of its bytes are valid.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Core
{
    /// <summary>
    /// Reads the tokens of a CMap stream (a ToUnicode map, ISO 32000-1, 9.10.3) for the text
    /// extractor: strings (hex or literal, given as their bytes), array brackets and keywords
    /// (operators, names, numbers, dictionary brackets, given as their text). The parser is its
    /// own lexer.
    /// </summary>
    internal class PdfCMapParser
    {
        private PdfStream input;

        internal PdfCMapParser(PdfStream stream)
        {
            input = stream;
            // Rewinding makes the parser read from the CMap's first byte wherever the stream was
            // left; the stream's position is shared with any other reader of it.
            input.Position = 0;
        }

        internal PdfCMapParser Lexer
        {
            get { return this; }
        }

        /// <summary>
        /// Reads the next token into token and returns its length in bytes.
        /// </summary>
        internal int ReadToken(byte[] token, out PdfTokenType tokenType)
        {
            // c is the token's first byte, already consumed; -1 means only white space or comments
            // were left.
            int c = SkipWhiteSpace();
            if (c < 0)
            {
                tokenType = PdfTokenType.EndOfStream;
                return 0;
            }

            int length = 0;
            if (c == '[' || c == ']')
            {
                // This write and the one before the keyword loop are not bounds-checked, so token
                // must hold at least two bytes for << and >>.
                token[length++] = (byte)c;
                tokenType = c == '[' ? PdfTokenType.ArrayStart : PdfTokenType.ArrayEnd;
                return length;
            }

            // A single < opens a hex string, while << is left to the keyword path as a dictionary
            // start.
            if (c == '<' && input.Peek() != '<')
            {
                tokenType = PdfTokenType.HexString;
                int high = -1;
                // Two hex digits make one byte, high nibble first; non-hex bytes such as white
                // space are skipped, and digits past the buffer end are dropped. For <41 42> the
                // token is 0x41 0x42.
                while ((c = input.ReadByte()) >= 0 && c != '>')
                {
                    if (!PdfLexer.IsHexDigit(c))
                    {
                        continue;
                    }
                    if (high < 0)
                    {
                        high = PdfLexer.HexDigitValue(c);
                    }
                    else if (length < token.Length)
                    {
                        token[length++] = (byte)((high << 4) | PdfLexer.HexDigitValue(c));
                        high = -1;
                    }
                }
                // An odd last digit gets a zero low nibble, so <414> gives 0x41 0x40.
                if (high >= 0 && length < token.Length)
                {
                    token[length++] = (byte)(high << 4);
                }
                return length;
            }

            if (c == '(')
            {
                tokenType = PdfTokenType.HexString;
                int depth = 1;
                // Parentheses nest by depth and the final one is not stored; the byte after a
                // backslash is stored as it is without changing depth, so (a\)b) gives a)b.
                while ((c = input.ReadByte()) >= 0)
                {
                    if (c == '\\')
                    {
                        c = input.ReadByte();
                    }
                    else if (c == '(')
                    {
                        depth++;
                    }
                    else if (c == ')' && --depth == 0)
                    {
                        break;
                    }
                    if (c >= 0 && length < token.Length)
                    {
                        token[length++] = (byte)c;
                    }
                }
                return length;
            }

            tokenType = PdfTokenType.Keyword;
            token[length++] = (byte)c;
            if ((c == '<' || c == '>') && input.Peek() == c)
            {
                token[length++] = (byte)input.ReadByte();
                return length;
            }
            // Any other first byte, including / or a lone delimiter, starts a keyword that runs to
            // the next white space, delimiter or %, which stays unread. A keyword longer than the
            // buffer returns Error with the bytes read so far.
            while (true)
            {
                int next = input.Peek();
                if (next < 0 || ParserUtils.IsWhiteSpace(next) || ParserUtils.IsDelimiter(next) || next == '%')
                {
                    break;
                }
                if (length >= token.Length)
                {
                    tokenType = PdfTokenType.Error;
                    return length;
                }
                token[length++] = (byte)input.ReadByte();
            }
            return length;
        }

        private int SkipWhiteSpace()
        {
            int c = input.ReadByte();
            while (c >= 0)
            {
                // A comment runs up to a CR or LF, which is then read past like white space.
                if (c == '%')
                {
                    while (c >= 0 && c != '\r' && c != '\n')
                    {
                        c = input.ReadByte();
                    }
                }
                else if (!ParserUtils.IsWhiteSpace(c))
                {
                    break;
                }
                c = input.ReadByte();
            }
            return c;
        }
    }
}
