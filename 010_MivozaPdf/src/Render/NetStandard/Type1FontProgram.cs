/*
 * Loads a Type 1 font program from a stream. Read splits the data at the eexec keyword into a
 * clear-text header and an encrypted portion, then decrypts the encrypted portion. It takes the
 * font matrix, bounding box and encoding from the header, and lenIV, Subrs and CharStrings from
 * the decrypted bytes. Subroutines and charstrings are stored already decrypted, keyed by index
 * and by glyph name, and served through Subr and CharString. LoadGlyph builds each glyph with a
 * fresh charstring interpreter. All parsing shares a token scratch buffer and a skip table held in
 * fields, so parse calls on one instance must not overlap.
 */
namespace Mivoza.Pdf.Render.NetStandard
{
    using global::System;
    using global::System.Globalization;
    using global::System.Collections.Generic;
    using global::System.IO;
    using global::System.Text;

    using global::Mivoza.Pdf.Graphics;
    using Mivoza.Pdf.Graphics.Fonts.TrueType;
    using global::Mivoza.Pdf.Core.Encodings;
    using global::Mivoza.Pdf.Rendering.Core;
    using global::Mivoza.Pdf.Rendering.Core.Fonts;

    internal class Type1FontProgram : FontProgram
    {
        /// <summary>
        /// Set only when the header's /Encoding entry is the token StandardEncoding; otherwise it
        /// stays false.
        /// </summary>
        private bool m_standardEncoding;
        /// <summary>
        /// Starts as a default matrix and is replaced only when /FontMatrix yields at least six
        /// numbers; Read derives unitsPerEm from its M11.
        /// </summary>
        private PdfMatrix m_fontMatrix;
        /// <summary>
        /// Scratch buffer every token reader writes into; tokens longer than its 1024 bytes are cut
        /// short.
        /// </summary>
        private byte[] m_fileBuffer;

        /// <summary>
        /// Maps each character code 0 to 255 to a glyph name; it starts as the standard table and
        /// /Encoding entries overwrite single slots.
        /// </summary>
        private string[] m_encoding;
        /// <summary>
        /// Number of leading bytes dropped from each decrypted subroutine and charstring; it stays
        /// 4 unless a /lenIV value is parsed.
        /// </summary>
        private int m_lenIV;
        /// <summary>
        /// Bad-character skip table for Find, rebuilt on every call.
        /// </summary>
        private int[] m_occ_table;
        /// <summary>
        /// Decrypted subroutines keyed by their index in the Subrs array.
        /// </summary>
        private Dictionary<int, byte[]> m_subrs;
        /// <summary>
        /// Decrypted charstrings keyed by glyph name without the leading slash.
        /// </summary>
        private Dictionary<string, byte[]> m_charStrings;
        private EncodingRecord[] m_encodings;

        internal Type1FontProgram()
        {
            this.m_fontMatrix = new PdfMatrix();
            this.m_fileBuffer = new byte[1024];

            this.m_occ_table = new int[256];

            this.m_lenIV = 4;

            this.m_subrs = new Dictionary<int, byte[]>();
            this.m_charStrings = new Dictionary<string, byte[]>();

            this.programKind = FontProgramKind.Type1;

            // A private copy of the standard table, so custom encoding entries written later only
            // change this instance.
            this.m_encoding = GetStandardEncoding();
        }

        internal bool UsesStandardEncoding
        {
            get { return this.m_standardEncoding; }
        }

        internal string[] Encoding
        {
            get { return this.m_encoding; }
        }

        internal override EncodingRecord[] EncodingRecords
        {
            get { return this.m_encodings; }
        }

        /// <summary>
        /// Returns true when the first 24 bytes contain either PostScript font header marker. The
        /// stream stays advanced by the bytes read, so a caller that parses afterwards has to
        /// reposition it.
        /// </summary>
        internal static bool IsEncrepted(Stream buffer)
        {
            byte[] buf = new byte[24];

            buffer.Read(buf, 0, buf.Length);

            string str = System.Text.Encoding.UTF8.GetString(buf, 0, buf.Length);

            if (str.IndexOf("%!FontType") != -1 || str.IndexOf("%!PS-AdobeFont") != -1)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Builds a new 256-entry code-to-name table. Unlisted codes stay ".notdef" and the listed
        /// codes get their standard glyph names, so a fresh array comes back on every call.
        /// </summary>
        private string[] GetStandardEncoding()
        {
            var encoding = new string[256];

            for (int i = 0; i < encoding.Length; i++)
            {
                encoding[i] = ".notdef";
            }

            encoding[32] = "space";
            encoding[33] = "exclam";
            encoding[34] = "quotedbl";
            encoding[35] = "numbersign";
            encoding[36] = "dollar";
            encoding[37] = "percent";
            encoding[38] = "ampersand";
            encoding[39] = "quoteright";
            encoding[40] = "parenleft";
            encoding[41] = "parenright";
            encoding[42] = "asterisk";
            encoding[43] = "plus";
            encoding[44] = "comma";
            encoding[45] = "hyphen";
            encoding[46] = "period";
            encoding[47] = "slash";
            encoding[48] = "zero";
            encoding[49] = "one";
            encoding[50] = "two";
            encoding[51] = "three";
            encoding[52] = "four";
            encoding[53] = "five";
            encoding[54] = "six";
            encoding[55] = "seven";
            encoding[56] = "eight";
            encoding[57] = "nine";
            encoding[58] = "colon";
            encoding[59] = "semicolon";
            encoding[60] = "less";
            encoding[61] = "equal";
            encoding[62] = "greater";
            encoding[63] = "question";
            encoding[64] = "at";
            encoding[65] = "A";
            encoding[66] = "B";
            encoding[67] = "C";
            encoding[68] = "D";
            encoding[69] = "E";
            encoding[70] = "F";
            encoding[71] = "G";
            encoding[72] = "H";
            encoding[73] = "I";
            encoding[74] = "J";
            encoding[75] = "K";
            encoding[76] = "L";
            encoding[77] = "M";
            encoding[78] = "N";
            encoding[79] = "O";
            encoding[80] = "P";
            encoding[81] = "Q";
            encoding[82] = "R";
            encoding[83] = "S";
            encoding[84] = "T";
            encoding[85] = "U";
            encoding[86] = "V";
            encoding[87] = "W";
            encoding[88] = "X";
            encoding[89] = "Y";
            encoding[90] = "Z";
            encoding[91] = "bracketleft";
            encoding[92] = "backslash";
            encoding[93] = "bracketright";
            encoding[94] = "asciicircum";
            encoding[95] = "underscore";
            encoding[96] = "quoteleft";
            encoding[97] = "a";
            encoding[98] = "b";
            encoding[99] = "c";
            encoding[100] = "d";
            encoding[101] = "e";
            encoding[102] = "f";
            encoding[103] = "g";
            encoding[104] = "h";
            encoding[105] = "i";
            encoding[106] = "j";
            encoding[107] = "k";
            encoding[108] = "l";
            encoding[109] = "m";
            encoding[110] = "n";
            encoding[111] = "o";
            encoding[112] = "p";
            encoding[113] = "q";
            encoding[114] = "r";
            encoding[115] = "s";
            encoding[116] = "t";
            encoding[117] = "u";
            encoding[118] = "v";
            encoding[119] = "w";
            encoding[120] = "x";
            encoding[121] = "y";
            encoding[122] = "z";
            encoding[123] = "braceleft";
            encoding[124] = "bar";
            encoding[125] = "braceright";
            encoding[126] = "asciitilde";
            encoding[161] = "exclamdown";
            encoding[162] = "cent";
            encoding[163] = "sterling";
            encoding[164] = "fraction";
            encoding[165] = "yen";
            encoding[166] = "florin";
            encoding[167] = "section";
            encoding[168] = "currency1";
            encoding[169] = "quotesingle";
            encoding[170] = "quotedblleft";
            encoding[171] = "guillemotleft";
            encoding[172] = "guilsinglleft";
            encoding[173] = "guilsinglright";
            encoding[174] = "fi";
            encoding[175] = "fl";
            encoding[177] = "endash";
            encoding[178] = "dagger";
            encoding[179] = "daggerdbl";
            encoding[180] = "periodcentered";
            encoding[182] = "paragraph";
            encoding[183] = "bullet";
            encoding[184] = "quotesinglbase";
            encoding[185] = "quotedblbase";
            encoding[186] = "quotedblright";
            encoding[187] = "guillemotright";
            encoding[188] = "ellipsis";
            encoding[189] = "perthousand";
            encoding[191] = "questiondown";
            encoding[193] = "grave";
            encoding[194] = "acute";
            encoding[195] = "circumflex";
            encoding[196] = "tilde";
            encoding[197] = "macron";
            encoding[198] = "breve";
            encoding[199] = "dotaccent";
            encoding[200] = "dieresis";
            encoding[202] = "ring";
            encoding[203] = "cedilla";
            encoding[205] = "hungarumlaut";
            encoding[206] = "ogonek";
            encoding[207] = "caron";
            encoding[208] = "emdash";
            encoding[225] = "AE";
            encoding[227] = "ordfeminine";
            encoding[232] = "Lslash";
            encoding[233] = "Oslash";
            encoding[234] = "OE";
            encoding[235] = "ordmasculine";
            encoding[241] = "ae";
            encoding[245] = "dotlessi";
            encoding[248] = "lslash";
            encoding[249] = "oslash";
            encoding[250] = "oe";
            encoding[251] = "germandbls";

            return encoding;
        }

        /// <summary>
        /// Character codes are used directly as glyph indices.
        /// </summary>
        internal override int GlyphIndexOfCid(int cid)
        {
            return cid;
        }

        /// <summary>
        /// A new interpreter is created for each glyph and given this font, so it can reach the
        /// font's data.
        /// </summary>
        protected override GlyphDefinition LoadGlyph(int glyph)
        {
            Type1CharStringInterpreter parser = new Type1CharStringInterpreter(this);

            return parser.BuildGlyph(glyph);
        }

        /// <summary>
        /// Linear search that returns the first matching position. An unknown name yields 0, the
        /// same result as a match at index 0.
        /// </summary>
        internal override int GlyphIndexOfName(string s)
        {
            int index = 0;

            for (int i = 0; i < this.glyphNames.Length; i++)
            {
                if (this.glyphNames[i] == s)
                {
                    index = i;
                    break;
                }
            }

            return index;
        }

        /// <summary>
        /// Maps a glyph index to its name through glyphNames and returns the decrypted charstring.
        /// Returns null for indices of 256 or more, for a null name, or for a name with no parsed
        /// charstring.
        /// </summary>
        internal byte[] CharString(int index)
        {
            byte[] subr = null;

            if (index < 256)
            {
                string name = this.glyphNames[index];

                if (name != null)
                {
                    this.m_charStrings.TryGetValue(name, out subr);
                }
            }

            return subr;
        }

        /// <summary>
        /// Returns null when no subroutine was parsed for the index.
        /// </summary>
        internal byte[] Subr(int index)
        {
            byte[] subr = null;

            this.m_subrs.TryGetValue(index, out subr);

            return subr;
        }


        /// <summary>
        /// Parse font data.
        /// </summary>
        /// <param name="data">Type 1 Font data.</param>
        internal void Read(Stream data)
        {
            // The clear-text header is read into a fixed 16384-byte buffer, and the encrypted
            // portion into a fixed 256000-byte one.
            byte[] binaryData = new byte[0x4000];

            int binaryLength = ReadClearText(data, binaryData);

            byte[] eexecData = new byte[0x3E800];

            int eexecLength = ReadEncryptedPortion(data, eexecData);

            int prefix = 0;

            // A leading 0x80 byte followed by 1 or 2 marks a PFB segment header, whose 6 bytes are
            // skipped before decryption.
            if (eexecData[0] == 0x80)
            {
                if (eexecData[1] == 0x01 || eexecData[1] == 0x02)
                {
                    prefix = 6;
                }
            }

            // Decrypt drops the first 4 plaintext bytes, so the length is reduced by 4 to match
            // the returned array.
            eexecData = Decrypt(eexecData, prefix, eexecLength, 55665, 4);

            eexecLength -= 4;

            ParseClearText(binaryData, binaryLength);
            // lenIV has to be parsed before Subrs and CharStrings, because both decrypt with
            // m_lenIV and drop that many leading bytes.
            ParseLenIV(eexecData, eexecLength);
            ParseSubrs(eexecData, eexecLength);
            ParseCharStrings(eexecData, eexecLength);

            this.glyphCount = this.m_charStrings.Count;
            // The em size is the rounded reciprocal of the matrix's x scale. For example, M11 =
            // 0.001 gives 1/0.001 + 0.5 = 1000.5, stored as 1000.
            if (this.m_fontMatrix == null)
                this.unitsPerEm = 1000;
            else
                this.unitsPerEm = (ushort)(1.0d / this.m_fontMatrix.M11 + 0.5d);

            // Registers a single Unicode encoding record and also makes it the current one.
            this.m_encodings = new EncodingRecord[1];
            EncodingRecord encodingMap = new EncodingRecord();
            encodingMap.PlatformID = 3;
            encodingMap.EncodingID = 1;
            encodingMap.Encoding = PdfFontEncoding.Unicode;
            this.m_encodings[0] = encodingMap;
            this.encodingRecord = encodingMap;
        }

        /// <summary>
        /// Copies bytes one at a time until the five bytes ending at a 'c' spell "eexec", then
        /// stops. The return value is the index of that final 'c', so the count covers everything
        /// before it. The stream is left just after "eexec".
        /// </summary>
        private int ReadClearText(Stream data, byte[] dss)
        {
            int idx = 0;

            while (true)
            {
                dss[idx] = (byte)data.ReadByte();

                if (dss[idx] == 'c')
                {
                    string s = "eexec";
                    int n = 4;
                    int i = idx;
                    bool eexec = true;

                    // Compares backwards from the 'c' against "eexec"; n reaches -1 only after all
                    // five bytes match.
                    for (; i >= 0 && n >= 0; i--, n--)
                    {
                        if (dss[i] != s[n])
                        {
                            eexec = false;
                            break;
                        }
                    }

                    // If the start of the buffer is reached before five bytes have been compared,
                    // n is still positive and the match is rejected.
                    if (n > 0)
                    {
                        eexec = false;
                    }

                    if (eexec)
                    {
                        break;
                    }
                }

                idx++;
            }

            return idx;
        }

        /// <summary>
        /// Skips the spaces, CR and LF that follow eexec, steps back one byte so the first
        /// non-whitespace byte is included, then reads the rest of the stream up to the buffer
        /// size. Returns the number of bytes read.
        /// </summary>
        private int ReadEncryptedPortion(Stream data, byte[] buf)
        {
            int chr;

            do
            {
                chr = data.ReadByte();

                while (chr == ' ' || chr == 0x0A || chr == 0x0D)
                {
                    chr = data.ReadByte();
                }
            }
            while (false);

            data.Position = data.Position - 1;

            int rdLen = (int)(data.Length - data.Position);

            return data.Read(buf, 0, Math.Min(rdLen, buf.Length));
        }

        /// <summary>
        /// Rolling-key decryption. Each output byte is the cipher byte XORed with the key's high
        /// byte, and the key is then advanced using the cipher byte and the constants c2 and c. The
        /// first r plaintext bytes are discarded, so the result holds bufferLength - r bytes. For
        /// example, 10 cipher bytes with r = 4 give 6 output bytes.
        /// </summary>
        private byte[] Decrypt(byte[] eexecData, int offset, int bufferLength, int c1, int r)
        {
            byte[] buf = new byte[bufferLength - r];

            int c2 = 52845;
            int c = 22719;
            long key = c1;

            for (int i = offset; i < offset + bufferLength; i++)
            {
                if (i - offset >= r)
                {
                    buf[i - offset - r] = (byte)(eexecData[i] ^ (key >> 8));
                }

                key = (eexecData[i] + key) * c2 + c;
            }

            return buf;
        }

        /// <summary>
        /// Searches the whole array for the pattern by comparing from the pattern's end and
        /// skipping ahead with the bad-character table. Returns the 0-based index where the match
        /// starts, or -1. Pattern characters must be below 256, because they index the table.
        /// </summary>
        private int Find(byte[] textBytes, int start, int length, string pattern)
        {
            int i, j, k;

            for (k = 0; k < 256; ++k)
            {
                this.m_occ_table[k] = pattern.Length;
            }

            j = 1;
            while (j <= pattern.Length)
            {
                // Each pattern character gets its distance from the pattern's last position;
                // characters that are absent keep the full pattern length as their skip.
                this.m_occ_table[pattern[j - 1]] = pattern.Length - j;
                j++;
            }

            i = pattern.Length;
            j = pattern.Length;
            int n = textBytes.Length;
            do
            {
                // On a match both cursors step back; when j reaches 0, i sits on the first byte of
                // the match.
                if (textBytes[i - 1] == pattern[j - 1])
                {
                    i--;
                    j--;
                }
                else
                {
                    // Takes the larger of the bad-character skip and the shift past the part
                    // already matched, so the window always moves forward.
                    if (pattern.Length - j + 1 > this.m_occ_table[textBytes[i - 1]])
                    {
                        i += pattern.Length - j + 1;
                    }
                    else
                    {
                        i += this.m_occ_table[textBytes[i - 1]];
                    }

                    j = pattern.Length;
                }
            }
            while (j >= 1 && i <= n);

            if (i >= n)
            {
                return -1;
            }

            return i;
        }

        /// <summary>
        /// Skips spaces, CR and LF, then copies the next run of non-whitespace bytes into the
        /// buffer. It stops at the data length or when the buffer is full, and returns the position
        /// after the token. Tabs are not treated as separators.
        /// </summary>
        private int ReadToken(byte[] bytes, int start, int length, byte[] buffer, out int bytesRead)
        {
            int rdLen = 0;

            while (start < length && (bytes[start] == ' ' || bytes[start] == 0x0D || bytes[start] == 0x0A))
            {
                start++;
            }

            while (start < length && rdLen < buffer.Length && bytes[start] != ' ' && bytes[start] != 0x0D && bytes[start] != 0x0A)
            {
                buffer[rdLen] = bytes[start];

                start++; rdLen++;
            }

            bytesRead = rdLen;

            return start;
        }

        /// <summary>
        /// Reads a token the same way as ReadToken and converts it as decimal digits, working right
        /// to left. Every byte is treated as a digit, so there is no sign or decimal point
        /// handling. For example, "123" gives 3*1 + 2*10 + 1*100 = 123.
        /// </summary>
        private int ReadInteger(byte[] bytes, int start, int length, byte[] buffer, out int value)
        {
            int rdLen = 0;

            while (start < length && (bytes[start] == ' ' || bytes[start] == 0x0D || bytes[start] == 0x0A))
            {
                start++;
            }

            while (start < length && rdLen < buffer.Length && bytes[start] != ' ' && bytes[start] != 0x0D && bytes[start] != 0x0A)
            {
                buffer[rdLen] = bytes[start];

                start++;
                rdLen++;
            }

            value = 0;
            rdLen--;

            int multiplier = 1;

            for (; rdLen >= 0; rdLen--)
            {
                value = value + (buffer[rdLen] - '0') * multiplier;

                multiplier *= 10;
            }

            return start;
        }

        /// <summary>
        /// Reads whitespace-separated numbers after an optional opening bracket until a token ends
        /// with the closing character. For example, "[0.001 0 0 0.001 0 0]" yields six values, with
        /// the closing bracket stripped from "0]". A token that fails to parse adds 0. A closing
        /// bracket standing alone ends the loop without adding a value.
        /// </summary>
        private double[] ReadNumberArray(byte[] bytes, int start, int length, char open, char end)
        {
            List<double> doubleValues = new List<double>();

            int rdLen = 0;
            double res = 0;

            bool ending = false;

            while (start < length && (bytes[start] == ' ' || bytes[start] == 0x0D || bytes[start] == 0x0A))
            {
                start++;
            }

            if (start < length)
            {
                if (bytes[start] == open)
                {
                    start++;
                }

                do
                {
                    start = ReadToken(bytes, start, length, this.m_fileBuffer, out rdLen);

                    // Also stops on an empty token or at the data end; a token that ends exactly
                    // at the data end is not added.
                    if (rdLen == 0 || start >= length)
                    {
                        break;
                    }

                    if (this.m_fileBuffer[rdLen - 1] == end)
                    {
                        rdLen--;

                        if (rdLen == 0)
                        {
                            break;
                        }

                        ending = true;
                    }

                    bool res2 = double.TryParse(System.Text.Encoding.UTF8.GetString(this.m_fileBuffer, 0, rdLen), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out res);

                    doubleValues.Add(res);
                }
                while (!ending);
            }

            return doubleValues.ToArray();
        }

        /// <summary>
        /// Compares a byte token with an ASCII string; the lengths must be equal and each byte must
        /// equal the matching character.
        /// </summary>
        private bool TokenEquals(byte[] bytes, int size, string value)
        {
            if (size != value.Length)
            {
                return false;
            }

            for (int i = 0; i < size; i++)
            {
                if (bytes[i] != value[i])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Walks the header token by token. It picks up /FontMatrix in brackets, /FontBBox in
        /// braces, and /Encoding, and ignores every other token.
        /// </summary>
        private void ParseClearText(byte[] bytes, int size)
        {
            int rdLen = 0;
            int idx = 0;

            while (true)
            {
                idx = ReadToken(bytes, idx, size, this.m_fileBuffer, out rdLen);

                if (rdLen == 0 || idx >= size)
                {
                    break;
                }

                if (TokenEquals(this.m_fileBuffer, rdLen, "/FontMatrix"))
                {
                    var matrix = ReadNumberArray(bytes, idx, size, '[', ']');

                    if (matrix.Length >= 6)
                    {
                        this.m_fontMatrix = new PdfMatrix(matrix[0], matrix[1], matrix[2], matrix[3], matrix[4], matrix[5]);
                    }
                }
                else if (TokenEquals(this.m_fileBuffer, rdLen, "/FontBBox"))
                {
                    var box = ReadNumberArray(bytes, idx, size, '{', '}');

                    if (box.Length >= 4)
                    {
                        this.fontBBox = new BoundingBox(box[0], box[1], box[2], box[3]);
                    }
                }
                else if (TokenEquals(this.m_fileBuffer, rdLen, "/Encoding"))
                {
                    idx = ReadToken(bytes, idx, size, this.m_fileBuffer, out rdLen);

                    int look = -1;
                    int idxR = 0;

                    this.m_standardEncoding = TokenEquals(this.m_fileBuffer, rdLen, "StandardEncoding");

                    // A custom encoding starts with an entry count. Only a positive count starts
                    // the scan of "dup code /name put" entries, which ends at "readonly".
                    if (!this.m_standardEncoding)
                    {
                        int count = 0;

                        bool res = int.TryParse(System.Text.Encoding.UTF8.GetString(this.m_fileBuffer, 0, rdLen), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out count);

                        if (count > 0)
                        {
                            do
                            {
                                idx = ReadToken(bytes, idx, size, this.m_fileBuffer, out rdLen);

                                if (rdLen == 0 || idx >= size)
                                {
                                    break;
                                }

                                // State machine: "dup" sets look to 1, a parsed integer code moves
                                // it to 2, and the following name token is stored, after which
                                // look resets to -1. The trailing "put" matches no branch and is
                                // skipped.
                                if (TokenEquals(this.m_fileBuffer, rdLen, "dup"))
                                {
                                    look = 1;
                                }
                                else if (look == 1)
                                {
                                    bool res2 = int.TryParse(System.Text.Encoding.UTF8.GetString(this.m_fileBuffer, 0, rdLen), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out idxR);

                                    if (res2)
                                    {
                                        look = 2;
                                    }
                                }
                                else if (look == 2)
                                {
                                    string value = System.Text.Encoding.UTF8.GetString(this.m_fileBuffer, 0, rdLen);

                                    if (idxR >= 0 && idxR < this.m_encoding.Length)
                                    {
                                        // The leading slash is removed. Codes outside 0 to 255 are
                                        // ignored, and slots never written keep their standard
                                        // names.
                                        this.m_encoding[idxR] = value.Substring(1);
                                    }
                                    look = -1;
                                }
                                else if (TokenEquals(this.m_fileBuffer, rdLen, "readonly"))
                                {
                                    break;
                                }
                            }
                            while (true);
                        }
                    }
                }
            }
        }

        private void ParseLenIV(byte[] bytes, int size)
        {
            int start = Find(bytes, 0, size, "/lenIV");

            if (start == -1)
            {
                return;
            }

            // Steps past the 6 characters of "/lenIV" to the value token. If parsing fails,
            // TryParse still writes 0 into m_lenIV.
            start += 6;

            int bytesRead = 0;
            start = ReadToken(bytes, start, size, this.m_fileBuffer, out bytesRead);

            if (bytesRead > 0)
            {
                bool res = int.TryParse(System.Text.Encoding.UTF8.GetString(this.m_fileBuffer, 0, bytesRead), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out this.m_lenIV);
            }
        }

        /// <summary>
        /// Reads the subroutine count after "/Subrs", skips tokens up to the first "dup", and then
        /// parses that many entries.
        /// </summary>
        private void ParseSubrs(byte[] bytes, int size)
        {
            int start = Find(bytes, 0, size, "/Subrs");

            if (start == -1)
            {
                return;
            }

            start += 6;

            int value = 0;

            start = ReadInteger(bytes, start, size, this.m_fileBuffer, out value);

            int bytesRead = 0;

            bool ending = false;

            do
            {
                start = ReadToken(bytes, start, size, this.m_fileBuffer, out bytesRead);

                if (bytesRead == 0 || start >= size)
                {
                    break;
                }

                ending = TokenEquals(this.m_fileBuffer, bytesRead, "dup");
            }
            while (!ending);

            if (ending)
            {
                // Backs up over the three bytes of "dup" so that ParseSubr reads it again as the
                // start of the first entry.
                start -= 3;

                for (int i = 0; i < value && start < size; i++)
                {
                    ParseSubr(bytes, size, ref start);
                }
            }
        }

        /// <summary>
        /// Parses one entry of the form "dup index length token &lt;binary&gt;", where a single
        /// separator byte follows the token. Leaves start at the end of the entry's line. Returns
        /// without advancing when the first token is not "dup".
        /// </summary>
        private void ParseSubr(byte[] bytes, int size, ref int start)
        {
            int bytesRead = 0;

            start = ReadToken(bytes, start, size, this.m_fileBuffer, out bytesRead);

            if (bytesRead == 0 || start >= size)
            {
                return;
            }

            if (!TokenEquals(this.m_fileBuffer, bytesRead, "dup"))
            {
                return;
            }

            int index = 0;

            start = ReadInteger(bytes, start, size, this.m_fileBuffer, out index);

            int cost = 0;

            start = ReadInteger(bytes, start, size, this.m_fileBuffer, out cost);
            start = ReadToken(bytes, start, size, this.m_fileBuffer, out bytesRead);

            start = start + 1;

            // A length shorter than lenIV, or one reaching past the data, sets start to size,
            // which ends the caller's loop.
            if (cost < Math.Max(0, this.m_lenIV) || cost > size - start)
            {
                start = size;
                return;
            }

            // Decrypted with the charstring key, so the first m_lenIV plaintext bytes are dropped.
            byte[] subrObject = Decrypt(bytes, start, cost, 4330, this.m_lenIV);

            this.m_subrs[index] = subrObject;

            start = start + cost;

            // Skips the trailing text after the binary data up to the next CR or LF.
            while (start < size && bytes[start] != 0x0A && bytes[start] != 0x0D)
            {
                start = start + 1;
            }
        }

        /// <summary>
        /// Steps past the 12 characters of "/CharStrings", reads the entry count, moves to the
        /// first '/', and parses that many entries.
        /// </summary>
        private void ParseCharStrings(byte[] bytes, int size)
        {
            int start = Find(bytes, 0, size, "/CharStrings");

            if (start == -1)
            {
                return;
            }

            start += 12;

            int value = 0;

            start = ReadInteger(bytes, start, size, this.m_fileBuffer, out value);

            //Seek for first key
            for (; start < size && bytes[start] != 0x2F; start++);

            for (int i = 0; i < value && start < size; i++)
            {
                ParseCharString(bytes, size, ref start);
            }
        }

        /// <summary>
        /// Parses one entry of the form "/name length token &lt;binary&gt; token". Stores the
        /// decrypted bytes under the name without its slash, and leaves start on the next entry's
        /// '/'. If start is not on a '/', it returns without advancing, so the caller's remaining
        /// iterations do nothing.
        /// </summary>
        private void ParseCharString(byte[] bytes, int size, ref int start)
        {
            if (start >= bytes.Length || bytes[start] != 0x2F)
            {
                return;
            }

            int bytesRead = 0;

            start = ReadToken(bytes, start, size, this.m_fileBuffer, out bytesRead);

            string name = System.Text.Encoding.UTF8.GetString(this.m_fileBuffer, 0, bytesRead);

            name = name.Substring(1);

            int cost = 0;

            start = ReadInteger(bytes, start, size, this.m_fileBuffer, out cost);
            start = ReadToken(bytes, start, size, this.m_fileBuffer, out bytesRead);

            start = start + 1;

            // As in ParseSubr, a length that does not fit sets start to size and stops all further
            // entries.
            if (cost < Math.Max(0, this.m_lenIV) || cost > size - start)
            {
                start = size;
                return;
            }

            byte[] glyphObject = Decrypt(bytes, start, cost, 4330, this.m_lenIV);

            this.m_charStrings[name] = glyphObject;

            start = start + cost;

            // Consumes the token after the binary data, then the whitespace before the next name.
            start = ReadToken(bytes, start, size, this.m_fileBuffer, out bytesRead);

            while (start < size && (bytes[start] == ' ' || bytes[start] == 0x0D || bytes[start] == 0x0A))
            {
                start = start + 1;
            }
        }
    }
}
