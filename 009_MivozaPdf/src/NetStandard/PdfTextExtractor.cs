/*
 * Turns the byte strings of a PDF font's text into glyphs that carry character codes and Unicode
 * text. The constructor picks one encoding object from the font dictionary: a named or dictionary
 * /Encoding entry, a match in the supplied encoding collection, or WinAnsi by default. Any
 * /ToUnicode stream replaces that choice with a UnicodeMapEncoding filled by parsing the CMap.
 * GetGlyphs then splits input bytes into one- or two-byte codes according to the type of that
 * encoding. All the private helpers write the shared m_encoding field, so their results depend on
 * the order in which they run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Mivoza.Pdf.Content;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Core.Encodings;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.NetStandard
{
    internal class PdfTextExtractor
    {
        #region Private fields

        /// <summary>
        /// Can stay null, for example when an unrecognised encoding name has no match in the
        /// collection and there is no ToUnicode stream. GetGlyphs then converts each byte straight
        /// to a char.
        /// </summary>
        private PdfEncoding m_encoding;

        #endregion Private fields

        #region .ctor

        internal PdfTextExtractor(PdfCosDictionary font, PdfEncodingCollection fontEncodings)
        {
            m_encoding = CreateFontEncodingWrapper(font, fontEncodings);
        }

        #endregion .ctor

        #region Internal properties

        internal PdfEncoding FontEncoding
        {
            get
            {
                return m_encoding;
            }
        }

        #endregion Internal properties

        #region Internal methods

        /// <summary>
        /// Picks how to cut data into codes from the runtime type of m_encoding; each branch yields
        /// one glyph per code, with corner points left at their defaults.
        /// </summary>
        internal List<PdfTextGlyph> GetGlyphs(byte[] data)
        {
            List<PdfTextGlyph> glyphs = new List<PdfTextGlyph>();

            if (m_encoding is SingleByteEncoding)
            {
                for (int i = 0; i < data.Length; i++)
                {
                    PdfTextGlyph glyph = new PdfTextGlyph();
                    glyph.CharCode = data[i];
                    glyph.Text = new string(m_encoding.GetChars(data[i]));

                    glyphs.Add(glyph);
                }
            }
            else if (m_encoding is ToUnicodeCMap)
            {
                for (int i = 0; i < data.Length; i++)
                {
                    PdfTextGlyph glyph = new PdfTextGlyph();

                    // Bytes below 128, and a last byte with no partner, form one-byte codes. Any
                    // other byte is joined big-endian with the next one: 0x82 0x41 gives
                    // 130*256+65 = 33345, with length 2.
                    if (data[i] < 128 || i + 1 >= data.Length)
                    {
                        glyph.CharCode = data[i];
                        glyph.Text = new string(m_encoding.GetChars(data[i]));
                    }
                    else
                    {
                        glyph.CharCode = data[i] * 256 + data[i + 1];
                        glyph.CharCodeLength = 2;
                        glyph.Text = new string(m_encoding.GetChars(glyph.CharCode));
                        i++;
                    }
                    glyphs.Add(glyph);
                }
            }
            else if (m_encoding is UnicodeMapEncoding)
            {
                UnicodeMapEncoding unicodeMapEncoding = m_encoding as UnicodeMapEncoding;

                for (int i = 0; i < data.Length; i++)
                {
                    PdfTextGlyph glyph = new PdfTextGlyph();

                    // The one-byte code is recorded first, but a known two-byte code starting at
                    // this byte overrides it and consumes the next byte, so two-byte codes win
                    // when both are known. If neither is known, CharCode stays 0 and code 0 is
                    // looked up.
                    if (unicodeMapEncoding.IsKnownCode(data[i]))
                    {
                        glyph.CharCode = data[i];
                    }

                    char[] chars;

                    if (i + 1 < data.Length)
                    {
                        int charCode = (data[i] << 8) + data[i + 1];

                        if (unicodeMapEncoding.IsKnownCode(charCode))
                        {
                            i++;
                            glyph.CharCode = charCode;
                            glyph.CharCodeLength = 2;
                        }
                    }

                    chars = m_encoding.GetChars(glyph.CharCode);

                    // Text stays null when the map has no characters for the code.
                    if (chars != null)
                    {
                        glyph.Text = new string(chars);
                    }

                    glyphs.Add(glyph);
                }
            }
            else if (m_encoding is IdentityHEncoding)
            {
                // Reads big-endian byte pairs; integer division drops a trailing odd byte, so 5
                // bytes give 2 glyphs.
                for (int i = 0; i < data.Length/2; i++)
                {
                    PdfTextGlyph glyph = new PdfTextGlyph();

                    glyph.CharCodeLength = 2;
                    glyph.CharCode = (data[2 * i] << 8) + data[2 * i + 1];
                    glyph.Text = new string(m_encoding.GetChars(glyph.CharCode));

                    glyphs.Add(glyph);
                }
            }
            else
            {
                // Reached when m_encoding is null or of another type: each byte becomes the char
                // with the same numeric value.
                for (int i = 0; i < data.Length; i++)
                {
                    PdfTextGlyph glyph = new PdfTextGlyph();
                    glyph.CharCode = data[i];
                    glyph.Text = ((char)data[i]).ToString();

                    glyphs.Add(glyph);
                }
            }

            return glyphs;
        }

        #endregion Internal methods

        #region Private methods

        /// <summary>
        /// Sets m_encoding as it goes and also returns it. A ToUnicode stream overrides anything
        /// chosen from /Encoding.
        /// </summary>
        private PdfEncoding CreateFontEncodingWrapper(PdfCosDictionary font, PdfEncodingCollection fontEncodings)
        {
            m_encoding = null;

            PdfCosObject encoding = font[PdfNames.Encoding];
            
            if (encoding != null)
            {
                PdfCosName encodingName = encoding as PdfCosName;

                if (encodingName != null)
                {
                    AssignFontEncodingWrapper(encodingName, false);

                    // A name that AssignFontEncodingWrapper does not know is compared with the
                    // CMapName of each supplied encoding, and the first equal one is used.
                    if (m_encoding == null && fontEncodings != null)
                    {
                        for (int i = 0; i < fontEncodings.Count; i++)
                        {
                            if (encodingName.Value == fontEncodings[i].CMapName)
                            {
                                m_encoding = fontEncodings[i];
                                break;
                            }
                        }
                    }
                }
                else
                {
                    PdfCosDictionary encodingDictionary = encoding as PdfCosDictionary;

                    if (encodingDictionary != null)
                    {
                        AssignFontEncodingWrapper(encodingDictionary);
                    }
                }
            }
            else
            {
                // A font with no /Encoding entry starts from WinAnsi.
                AssignFontEncodingWrapper(PdfNames.WinAnsiEncoding, false);
            }

            PdfCosStream toUnicode = font[PdfNames.ToUnicode] as PdfCosStream;

            if (toUnicode != null)
            {
                // m_encoding must already be the new UnicodeMapEncoding before UnpackToUnicodeCMap
                // runs, because the mapping helpers cast it to that type.
                m_encoding = new UnicodeMapEncoding();

                UnpackToUnicodeCMap(toUnicode);
            }

            return m_encoding;
        }

        /// <summary>
        /// Names are compared with their leading slash. Standard, AdobeStandard, WinAnsi and PdfDoc
        /// names all give WinAnsi; the listed UCS2 and Identity names give the shared
        /// IdentityHEncoding; unmatched names leave m_encoding unchanged. When useBaseEncoding is
        /// true, a fresh WinAnsi object is built so that Differences applied through SetMapping
        /// change this font's copy and not the shared Instance.
        /// </summary>
        private void AssignFontEncodingWrapper(PdfCosName encodingName, bool useBaseEncoding)
        {
            if (encodingName.Value == "/StandardEncoding" || encodingName.Value == "/AdobeStandardEncoding" || encodingName.Value == "/WinAnsiEncoding")
            {
                m_encoding = useBaseEncoding ? (PdfEncoding)new WinAnsiEncoding() : WinAnsiEncoding.Instance;
            }
            else if (encodingName.Value == "/PdfDocEncoding")
            {
                m_encoding = useBaseEncoding ? (PdfEncoding)new WinAnsiEncoding() : WinAnsiEncoding.Instance;
            }
            else if (encodingName.Value == "/MacRomanEncoding")
            {
                m_encoding = useBaseEncoding ? (PdfEncoding)new MacRomanEncoding() : new MacRomanEncoding();
            }
            else if (encodingName.Value == "/UniGB-UCS2-H" || encodingName.Value == "/UniGB-UCS2-V" || encodingName.Value == "/UniCNS-UCS2-H" || encodingName.Value == "/UniCNS-UCS2-V" || encodingName.Value == "/UniJIS-UCS2-H" || encodingName.Value == "/UniJIS-UCS2-V" || encodingName.Value == "/UniKS-UCS2-H" || encodingName.Value == "/UniKS-UCS2-V" || encodingName.Value == "/Identity-H" || encodingName.Value == "/Identity-V")
            {
                m_encoding = IdentityHEncoding.Instance;
            }
        }

        /// <summary>
        /// Starts from /BaseEncoding, or from WinAnsi when it is absent, then applies /Differences.
        /// In that array a number sets the next code and each name maps that code and advances it,
        /// so [32 /space /exclam 65 /A] maps codes 32, 33 and 65. Entries of other types are
        /// skipped.
        /// </summary>
        private void AssignFontEncodingWrapper(PdfCosDictionary encodingDictionary)
        {
            PdfCosName baseEncoding = encodingDictionary[PdfNames.BaseEncoding] as PdfCosName;

            if (baseEncoding == null)
            {
                baseEncoding = PdfNames.WinAnsiEncoding;
            }

            AssignFontEncodingWrapper(baseEncoding, true);

            PdfCosArray differences = encodingDictionary[PdfNames.Differences] as PdfCosArray;

            if (differences != null)
            {
                // An unrecognised base name leaves m_encoding null, so WinAnsi is built here
                // before any mappings are added; with no Differences it stays null.
                if (m_encoding == null)
                {
                    AssignFontEncodingWrapper(PdfNames.WinAnsiEncoding, true);
                }

                int lastCharCode = 0;

                for (int i = 0; i < differences.Length; i++)
                {
                    PdfCosName name = differences[i] as PdfCosName;

                    if (name != null)
                    {
                        char ch;
                        // Drops the name's leading slash before the glyph-list lookup.
                        string s = name.Value.Substring(1);

                        if ((ch = (char)PdfAdobeGlyphList.LookupGlyphCode(s)) != 0)
                        {
                            m_encoding.SetMapping(lastCharCode, ch.ToString());
                        }
                        else if (s.StartsWith("uni"))
                        {
                            // A name made of uni plus exactly four hex digits maps to that UTF-16
                            // unit; any other name maps nothing.
                            s = s.Substring(3);

                            if (s.Length == 4)
                            {
                                int c = 0;

                                if (int.TryParse(s, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out c))
                                {
                                    m_encoding.SetMapping(lastCharCode, ((char)c).ToString());
                                }
                            }
                        }
                        // The code advances even when the name resolved to nothing, which keeps
                        // later names at their positions.
                        lastCharCode++;
                    }
                    else
                    {
                        PdfCosNumber number = differences[i] as PdfCosNumber;

                        if (number != null)
                        {
                            lastCharCode = (int)number.Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the CMap token by token and rebuilds each bfchar pair or bfrange entry as
        /// bracketed hex text in line, which AddToUnicodeChar and AddToUnicodeRange then parse.
        /// bbfc and bbfr record whether parsing is inside a beginbfchar or beginbfrange block, and
        /// stringCount counts the hex strings in the current entry.
        /// </summary>
        private void UnpackToUnicodeCMap(PdfCosStream toUnicode)
        {
            byte[] token = new byte[16384];

            byte[] line = new byte[16384];

            int lineLength = 0;

            byte[] hexDigits = new byte[] { 48, 49, 50, 51, 52, 53, 54, 55, 56, 57, 65, 66, 67, 68, 69, 70 };

            bool bbfr = false;

            bool bbfc = false;

            PdfBlockStream stream = toUnicode.DecodedStream as PdfBlockStream;

            bool done = false;

            int length = 0;

            int stringCount = 0;

            PdfTokenType tokenType;

            PdfCMapParser parser = new PdfCMapParser(stream);

            while (!done)
            {
                length = parser.Lexer.ReadToken(token, out tokenType);

                // A negative length from the lexer stops parsing at once and keeps the mappings
                // added so far.
                if (length < 0)
                {
                    return;
                }

                switch (tokenType)
                {
                    case PdfTokenType.EndOfStream:
                    case PdfTokenType.Error:
                        done = true;
                        break;

                    case PdfTokenType.HexString:
                        // Each token byte becomes two hexDigits entries, one for each four-bit
                        // half, wrapped in angle brackets, so 2*length+2 bytes are reserved.
                        line = EnsureLineCapacity(line, lineLength, 2 * length + 2);
                        line[lineLength++] = (byte)'<';

                        for (int i = 0; i < length; i++)
                        {
                            line[lineLength++] = hexDigits[token[i] / 16];
                            line[lineLength++] = hexDigits[token[i] % 16];
                        }

                        line[lineLength++] = (byte)'>';

                        stringCount++;

                        // Inside bfchar, a source and destination pair completes an entry. Outside
                        // both blocks, pairs are discarded. Inside bfrange, the entry waits for
                        // its third string.
                        if (stringCount == 2)
                        {
                            if (bbfc)
                            {
                                AddToUnicodeChar(line, lineLength);
                                stringCount = 0;
                                lineLength = 0;
                            }
                            else if (!bbfr)
                            {
                                stringCount = 0;
                                lineLength = 0;
                            }
                        }

                        // The third string is the destination of a range entry; outside bfrange it
                        // is discarded.
                        if (stringCount == 3)
                        {
                            if (bbfr)
                            {
                                AddToUnicodeRange(line, lineLength);
                            }

                            stringCount = 0;
                            lineLength = 0;
                        }
                        break;

                    case PdfTokenType.ArrayStart:
                        // Handles an array destination of a bfrange entry: the bracket tokens are
                        // copied as they are and each hex string inside is re-encoded, so the
                        // range parser sees the two source codes followed by the bracketed list.
                        while (tokenType != PdfTokenType.ArrayEnd && tokenType != PdfTokenType.EndOfStream && tokenType != PdfTokenType.Error)
                        {
                            if (tokenType == PdfTokenType.ArrayStart)
                            {
                                line = EnsureLineCapacity(line, lineLength, length);
                                Array.Copy(token, 0, line, lineLength, length);
                                lineLength += length;
                            }
                            else if (tokenType == PdfTokenType.HexString)
                            {
                                line = EnsureLineCapacity(line, lineLength, 2 * length + 2);
                                line[lineLength++] = (byte)'<';

                                for (int i = 0; i < length; i++)
                                {
                                    line[lineLength++] = hexDigits[token[i] / 16];
                                    line[lineLength++] = hexDigits[token[i] % 16];
                                }

                                line[lineLength++] = (byte)'>';
                            }

                            length = parser.Lexer.ReadToken(token, out tokenType);
                        }

                        if (tokenType == PdfTokenType.ArrayEnd)
                        {
                            line = EnsureLineCapacity(line, lineLength, length);
                            Array.Copy(token, 0, line, lineLength, length);
                            lineLength += length;

                            if (bbfr)
                            {
                                AddToUnicodeRange(line, lineLength);
                            }

                            stringCount = 0;
                            lineLength = 0;
                        }
                        else
                        {
                            // The stream ended or failed inside an array, so parsing stops.
                            done = true;
                        }
                        break;

                    case PdfTokenType.Keyword:
                        // These keywords switch block state and clear any partial entry; all other
                        // keywords are ignored.
                        string keyword = WinAnsiEncoding.Instance.GetString(token, 0, length);

                        if (keyword == "beginbfchar")
                        {
                            bbfc = true;
                            stringCount = 0;
                            lineLength = 0;
                        }

                        if (keyword == "beginbfrange")
                        {
                            bbfr = true;
                            stringCount = 0;
                            lineLength = 0;
                        }

                        if (keyword == "endbfchar")
                        {
                            bbfc = false;
                        }

                        if (keyword == "endbfrange")
                        {
                            bbfr = false;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Returns the same buffer when the extra bytes fit or required is negative. Otherwise it
        /// grows to the larger of double the size and the exact need, so 16384 bytes with 16380
        /// used and 10 required become 32768.
        /// </summary>
        private static byte[] EnsureLineCapacity(byte[] buffer, int used, int required)
        {
            if (required < 0 || used + required <= buffer.Length)
            {
                return buffer;
            }

            int size = Math.Max(buffer.Length * 2, used + required);
            Array.Resize(ref buffer, size);
            return buffer;
        }

        /// <summary>
        /// Parses one range entry. The first two hex numbers are the low and high source codes,
        /// with the code length in bytes taken from the low one's digit count. Each later hex
        /// string, or each one inside a bracketed list, is a destination split into UTF-16 units of
        /// four hex digits.
        /// </summary>
        private void AddToUnicodeRange(byte[] raw, int count)
        {
            int[] key = new int[2];
            int[] mapCharCount = new int[2];

            int counter = 0;

            List<List<char>> mappedChars = new List<List<char>>();

            List<char> chars = new List<char>();

            int number = 0;

            int hexCount = 0;

            bool isCharHex = false;

            bool okcaraymiz = false;

            for (int i = 0; i < count; i++)
            {
                if (raw[i] == '<')
                {
                    isCharHex = true;
                }
                else if (raw[i] == '>')
                {
                    isCharHex = false;

                    if (okcaraymiz)
                    {
                        mappedChars.Add(chars);

                        chars = new List<char>();
                    }
                    else if (counter < key.Length)
                    {
                        mapCharCount[counter] = hexCount / 2;
                        key[counter++] = number;

                        if (counter >= 2)
                        {
                            okcaraymiz = true;
                        }
                    }

                    number = 0;
                    hexCount = 0;
                }
                else if (raw[i] == '[')
                {
                    okcaraymiz = true;
                }
                else if (raw[i] == ']')
                {
                    okcaraymiz = false;
                }
                else if (isCharHex)
                {
                    number = (number << 4) + PdfLexer.HexDigitValue(raw[i]);
                    hexCount++;

                    if (hexCount == 4 & okcaraymiz)
                    {
                        chars.Add((char)number);

                        number = 0;
                        hexCount = 0;
                    }
                }
            }

            // A single destination has its last unit incremented for each code: <41><43><0061>
            // maps codes 0x41, 0x42 and 0x43 to units 0x61, 0x62 and 0x63, each with a code length
            // of 1 byte.
            if (mappedChars.Count == 1)
            {
                List<char> chrs = mappedChars[0];

                if (chrs.Count == 0)
                {
                    // A destination with fewer than four hex digits yields no units, so nothing is
                    // mapped.
                    return;
                }

                int lastChar = chrs[chrs.Count - 1];

                for (int i = key[0]; i <= key[1]; i++)
                {
                    string str = new string(chrs.ToArray());
                    m_encoding.SetMapping(i, str);
                    ((UnicodeMapEncoding)m_encoding).SetCodeLength(i, mapCharCount[0]);
                    lastChar++;

                    chrs[chrs.Count - 1] = (char)lastChar;
                }
                return;
            }

            // In the array form, the nth destination maps to key[0]+n, stopping at the end of the
            // range or of the list, whichever comes first.
            for (int i = key[0]; i <= key[1] && i - key[0] < mappedChars.Count; i++)
            {
                string str = new string(mappedChars[i - key[0]].ToArray());
                m_encoding.SetMapping(i, str);
                ((UnicodeMapEncoding)m_encoding).SetCodeLength(i, mapCharCount[0]);
            }
        }

        /// <summary>
        /// Parses one bfchar entry. The first hex string is the source code, with its length in
        /// bytes from its digit count, and the second is split into UTF-16 units of four hex
        /// digits: &lt;0003&gt;&lt;00410042&gt; maps code 3, length 2, to units 0x41 and 0x42.
        /// </summary>
        private void AddToUnicodeChar(byte[] raw, int count)
        {
            int[] key = new int[1];
            int[] keyLenght = new int[1];

            int counter = 0;

            List<List<char>> mappedChars = new List<List<char>>();

            List<char> chars = new List<char>();

            int number = 0;

            int hexCount = 0;

            bool isCharHex = false;
            bool okchar = false;

            for (int i = 0; i < count; i++)
            {
                if (raw[i] == '<')
                {
                    isCharHex = true;
                }
                else if (raw[i] == '>')
                {
                    isCharHex = false;

                    if (okchar)
                    {
                        mappedChars.Add(chars);

                        chars = new List<char>();
                    }
                    else
                    {
                        keyLenght[counter] = hexCount / 2;
                        key[counter++] = number;

                        if (counter >= 1)
                        {
                            okchar = true;
                        }
                    }

                    number = 0;
                    hexCount = 0;
                }
                else if (isCharHex)
                {
                    number = (number << 4) + PdfLexer.HexDigitValue(raw[i]);
                    hexCount++;

                    if (hexCount == 4 & okchar)
                    {
                        chars.Add((char)number);

                        number = 0;
                        hexCount = 0;
                    }
                }
            }

            // Only an entry with exactly one destination is stored.
            if (mappedChars.Count == 1)
            {
                string tdeneme = new string(mappedChars[0].ToArray());
                m_encoding.SetMapping(key[0], tdeneme);
                ((UnicodeMapEncoding)m_encoding).SetCodeLength(key[0], keyLenght[0]);
            }
        }


        #endregion Private methods

    }
}
