/*
 * Decodes CCITT fax data into packed rows of 1-bit pixels. Decode reads the whole source into
 * memory, and every reader advances one shared bit cursor through it. Each row is decoded into a
 * list of positions where the colour changes. WriteRow then expands those changes into bytes. The
 * decoded list becomes the reference row that the next two-dimensional row is coded against. The
 * code tables are built on the first construction and shared by all instances afterward.
 */
using System.Collections.Generic;
using System.IO;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// CCITT fax decoder of the /CCITTFaxDecode filter (ISO 32000-1, 7.4.6): one-dimensional
    /// (K = 0), mixed (K &gt; 0) and two-dimensional group 4 (K &lt; 0) coding as ITU-T T.4 and
    /// T.6 define them, with the Columns, Rows, BlackIs1, EncodedByteAlign and EndOfBlock
    /// parameters. The rows are written packed, 1 bit a pixel, 0 for black unless BlackIs1.
    /// </summary>
    internal class CcittDecoder
    {
        /// <summary>
        /// Negative results, so they can never clash with a run length or a vertical mode value.
        /// </summary>
        private const int EndOfLine = -1;
        private const int Pass = -2;
        private const int Horizontal = -3;
        private const int Extension = -4;

        // Run lengths by code, as "bits:length" pairs: the terminating codes 0 to 63 and the
        // make-up codes of T.4 tables 2 and 3, the extended make-up codes shared by both colours.
        internal static readonly string[] whiteCodes =
        {
            "00110101", "000111", "0111", "1000", "1011", "1100", "1110", "1111", "10011", "10100", "00111", "01000", "001000", "000011", "110100", "110101",
            "101010", "101011", "0100111", "0001100", "0001000", "0010111", "0000011", "0000100", "0101000", "0101011", "0010011", "0100100", "0011000", "00000010", "00000011", "00011010",
            "00011011", "00010010", "00010011", "00010100", "00010101", "00010110", "00010111", "00101000", "00101001", "00101010", "00101011", "00101100", "00101101", "00000100", "00000101", "00001010",
            "00001011", "01010010", "01010011", "01010100", "01010101", "00100100", "00100101", "01011000", "01011001", "01011010", "01011011", "01001010", "01001011", "00110010", "00110011", "00110100"
        };

        internal static readonly string[] whiteMakeUpCodes =
        {
            "11011", "10010", "010111", "0110111", "00110110", "00110111", "01100100", "01100101", "01101000", "01100111", "011001100", "011001101", "011010010", "011010011",
            "011010100", "011010101", "011010110", "011010111", "011011000", "011011001", "011011010", "011011011", "010011000", "010011001", "010011010", "011000", "010011011"
        };

        internal static readonly string[] blackCodes =
        {
            "0000110111", "010", "11", "10", "011", "0011", "0010", "00011", "000101", "000100", "0000100", "0000101", "0000111", "00000100", "00000111", "000011000",
            "0000010111", "0000011000", "0000001000", "00001100111", "00001101000", "00001101100", "00000110111", "00000101000", "00000010111", "00000011000", "000011001010", "000011001011", "000011001100", "000011001101", "000001101000", "000001101001",
            "000001101010", "000001101011", "000011010010", "000011010011", "000011010100", "000011010101", "000011010110", "000011010111", "000001101100", "000001101101", "000011011010", "000011011011", "000001010100", "000001010101", "000001010110", "000001010111",
            "000001100100", "000001100101", "000001010010", "000001010011", "000000100100", "000000110111", "000000111000", "000000100111", "000000101000", "000001011000", "000001011001", "000000101011", "000000101100", "000001011010", "000001100110", "000001100111"
        };

        internal static readonly string[] blackMakeUpCodes =
        {
            "0000001111", "000011001000", "000011001001", "000001011011", "000000110011", "000000110100", "000000110101", "0000001101100", "0000001101101", "0000001001010", "0000001001011", "0000001001100", "0000001001101", "0000001110010",
            "0000001110011", "0000001110100", "0000001110101", "0000001110110", "0000001110111", "0000001010010", "0000001010011", "0000001010100", "0000001010101", "0000001011010", "0000001011011", "0000001100100", "0000001100101"
        };

        internal static readonly string[] extendedMakeUpCodes =
        {
            "00000001000", "00000001100", "00000001101", "000000010010", "000000010011", "000000010100", "000000010101", "000000010110", "000000010111", "000000011100", "000000011101", "000000011110", "000000011111"
        };

        // Two-dimensional modes of T.4 table 4: vertical offsets -3 to 3, pass, horizontal.
        private static readonly string[] modeCodes = { "0000010", "000010", "010", "1", "011", "000011", "0000011", "0001", "001", "000000000001" };
        /// <summary>
        /// Vertical modes are stored as offset plus 100, so VL3 to VR3 become 97 to 103 and stay
        /// clear of the negative modes; DecodeTwoDimensional subtracts the 100 again.
        /// </summary>
        private static readonly int[] modeValues = { -3 + 100, -2 + 100, -1 + 100, 100, 1 + 100, 2 + 100, 3 + 100, Pass, Horizontal, EndOfLine };

        /// <summary>
        /// Keyed by Key, which includes the bit length, so codes such as 0111 and 111 stay
        /// distinct.
        /// </summary>
        private static Dictionary<long, int> whiteTable;
        private static Dictionary<long, int> blackTable;
        private static Dictionary<long, int> modeTable;

        /// <summary>
        /// Below zero means group 4, zero means one-dimensional only, and above zero means a tag
        /// bit before each row chooses the coding.
        /// </summary>
        private int k;
        private int columns;
        /// <summary>
        /// Zero or less means there is no row limit, so decoding runs until the data or an end code
        /// stops it.
        /// </summary>
        private int rows;
        private bool blackIs1;
        private bool byteAlign;

        private byte[] data;
        /// <summary>
        /// The read cursor, counted in bits from the most significant bit of data[0]; all bit
        /// readers share it.
        /// </summary>
        private int bitPosition;

        internal CcittDecoder(PdfCosDictionary parameters)
        {
            // The tables are static, so only the first decoder builds them.
            if (whiteTable == null)
            {
                whiteTable = BuildRunTable(whiteCodes, whiteMakeUpCodes);
                blackTable = BuildRunTable(blackCodes, blackMakeUpCodes);
                modeTable = new Dictionary<long, int>();
                for (int i = 0; i < modeCodes.Length; i++)
                {
                    modeTable[Key(modeCodes[i])] = modeValues[i];
                }
            }

            // These are the values used when no parameters are given: 1728 columns, K = 0, and no
            // row limit.
            columns = 1728;
            if (parameters != null)
            {
                k = parameters.GetInteger("/K", 0);
                columns = parameters.GetInteger("/Columns", 1728);
                rows = parameters.GetInteger("/Rows", 0);
                blackIs1 = parameters.GetBool("/BlackIs1", false);
                byteAlign = parameters.GetBool("/EncodedByteAlign", false);
            }
        }

        /// <summary>
        /// Decodes the coded rows of source into target: Rows rows when the parameters give them,
        /// else until the data, an end-of-block or a bad code ends them.
        /// </summary>
        internal void Decode(Stream source, PdfBlockStream target)
        {
            MemoryStream buffer = new MemoryStream();
            source.CopyTo(buffer);
            // The whole encoded stream is held in memory, because readers may peek ahead by bit
            // position.
            data = buffer.ToArray();
            bitPosition = 0;

            // Rounds up to whole bytes, e.g. 1728 columns give 216 bytes and 10 columns give 2.
            int rowBytes = (columns + 7) / 8;
            byte[] row = new byte[rowBytes];
            // Starts empty, which FindB1 treats as an all-white row: b1 and b2 both fall at
            // columns.
            List<int> reference = new List<int>();
            List<int> current = new List<int>();
            int rowCount = 0;

            while ((rows <= 0 || rowCount < rows) && bitPosition < data.Length * 8)
            {
                // Group 4 rows are aligned here, while K >= 0 rows are aligned after each EOL in
                // SkipEndOfLines; e.g. bit 13 rounds to 16, and bit 16 stays at 16.
                if (byteAlign && k < 0)
                {
                    bitPosition = (bitPosition + 7) & ~7;
                }

                int endOfLines = SkipEndOfLines();
                // For K >= 0 one EOL normally precedes each row, so a second one in a row ends the
                // data; for group 4 a single EOL is already the end.
                if (endOfLines >= 2 || (k < 0 && endOfLines == 1))
                {
                    // An end of block (two EOLs in group 4) or return to control (six EOLs).
                    break;
                }

                bool twoDimensional = k < 0;
                if (k > 0)
                {
                    // Reads the tag bit after the EOL: 0 selects two-dimensional coding.
                    twoDimensional = ReadBit() == 0;
                }

                current.Clear();
                bool decoded = twoDimensional ? DecodeTwoDimensional(reference, current) : DecodeOneDimensional(current);
                if (!decoded)
                {
                    // The failed row is not written, but rows already written stay in target.
                    break;
                }

                WriteRow(current, row);
                target.Write(row, 0, rowBytes);
                rowCount++;

                // Swapping reuses both lists: the new row becomes the reference, and the old
                // reference is cleared at the next pass.
                List<int> swap = reference;
                reference = current;
                current = swap;
            }

            // Rewinds target so the caller reads it from the first row.
            target.Position = 0;
        }

        /// <summary>
        /// Starts a new strip: the next data begins with an all-white reference row.
        /// </summary>
        internal void Reset()
        {
            // Decode reloads data and resets the cursor itself; this only drops the buffered
            // bytes.
            data = null;
            bitPosition = 0;
        }

        /// <summary>
        /// Alternating white and black runs, each adding its end position, clamped to columns; e.g.
        /// with 8 columns, white 3 and black 5 give changes [3, 8]. A zero-length first white run
        /// adds 0, so the row starts black.
        /// </summary>
        private bool DecodeOneDimensional(List<int> changes)
        {
            int position = 0;
            bool white = true;
            while (position < columns)
            {
                int run = ReadRun(white);
                if (run < 0)
                {
                    return false;
                }
                position += run;
                changes.Add(position > columns ? columns : position);
                white = !white;
            }
            return true;
        }

        /// <summary>
        /// Codes the row against the reference row by its changing elements (T.4, 4.2.1.3):
        /// a0 is the current position, b1 the first change on the reference row to the right of a0
        /// to the colour opposite a0's, b2 the change after b1.
        /// </summary>
        private bool DecodeTwoDimensional(List<int> reference, List<int> changes)
        {
            // -1 stands for the imaginary pixel before the row, so a reference change at 0 can
            // still be b1.
            int a0 = -1;
            bool white = true;
            while (a0 < columns)
            {
                int index = FindB1(reference, a0, white);
                // Missing changes on the reference row are taken to fall at the right edge.
                int b1 = index < reference.Count ? reference[index] : columns;
                int b2 = index + 1 < reference.Count ? reference[index + 1] : columns;
                int mode = ReadCode(modeTable, 12);
                if (mode == Pass)
                {
                    // Pass mode records no change and keeps the colour, skipping to below b2.
                    a0 = b2;
                }
                else if (mode == Horizontal)
                {
                    // The first horizontal run starts at 0 rather than -1; the colour is unchanged
                    // after the two runs.
                    int start = a0 < 0 ? 0 : a0;
                    int run1 = ReadRun(white);
                    int run2 = ReadRun(!white);
                    if (run1 < 0 || run2 < 0)
                    {
                        return false;
                    }
                    int a1 = System.Math.Min(start + run1, columns);
                    int a2 = System.Math.Min(a1 + run2, columns);
                    changes.Add(a1);
                    changes.Add(a2);
                    a0 = a2;
                }
                else if (mode >= 97 && mode <= 103)
                {
                    // E.g. b1 = 10 with mode value 101 (VR1) gives a1 = 11, and the colour flips.
                    int a1 = b1 + mode - 100;
                    if (a1 < 0 || a1 > columns)
                    {
                        return false;
                    }
                    changes.Add(a1);
                    a0 = a1;
                    white = !white;
                }
                else
                {
                    // An EndOfLine or unmatched code inside a row ends it as a failure.
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The index of b1 in the reference row's changes, or their count when there is none.
        /// </summary>
        private static int FindB1(List<int> reference, int a0, bool white)
        {
            // Changes at even indexes turn the row black, at odd indexes white.
            for (int i = white ? 0 : 1; i < reference.Count; i += 2)
            {
                // The parity of the start index fixes the colour of the change, so the first
                // change past a0 is b1; e.g. for reference [3, 8], a0 = -1 and white, index 0
                // gives b1 = 3.
                if (reference[i] > a0)
                {
                    return i;
                }
            }
            return reference.Count;
        }

        private void WriteRow(List<int> changes, byte[] row)
        {
            // Clears the row to white first: white pixels are 1 bits unless BlackIs1.
            byte whiteByte = blackIs1 ? (byte)0x00 : (byte)0xFF;
            for (int i = 0; i < row.Length; i++)
            {
                row[i] = whiteByte;
            }

            int start = 0;
            // Even-index changes start black, so each pair is a black span; a final unpaired
            // change is black up to columns. E.g. [3, 8] blackens pixels 3 to 7.
            for (int i = 0; i < changes.Count; i += 2)
            {
                start = changes[i];
                int end = i + 1 < changes.Count ? changes[i + 1] : columns;
                for (int x = start; x < end && x < columns; x++)
                {
                    if (blackIs1)
                    {
                        // The leftmost pixel is the most significant bit; e.g. x = 9 sets byte 1
                        // with mask 0x40.
                        row[x >> 3] |= (byte)(0x80 >> (x & 7));
                    }
                    else
                    {
                        row[x >> 3] &= (byte)~(0x80 >> (x & 7));
                    }
                }
            }
        }

        /// <summary>
        /// Sums make-up values (64 or more) until a terminating value below 64 ends the run; e.g.
        /// 64 then 2 gives 66.
        /// </summary>
        private int ReadRun(bool white)
        {
            Dictionary<long, int> table = white ? whiteTable : blackTable;
            int total = 0;
            while (true)
            {
                int value = ReadCode(table, 13);
                if (value < 0)
                {
                    // An unmatched code or the end of data makes the whole run fail.
                    return -1;
                }
                total += value;
                if (value < 64)
                {
                    return total;
                }
            }
        }

        /// <summary>
        /// Skips fill bits and end-of-line codes; returns how many EOLs were skipped.
        /// </summary>
        private int SkipEndOfLines()
        {
            // Counts consecutive EOLs, so the caller can tell a row start from an end of block.
            int count = 0;
            while (true)
            {
                int zeros = 0;
                int position = bitPosition;
                // Peeks at the zeros without consuming them, so a short run leaves the cursor in
                // place.
                while (position < data.Length * 8 && Bit(position) == 0)
                {
                    zeros++;
                    position++;
                }
                // Eleven or more zeros followed by a 1 count as one EOL, so fill zeros before it
                // are absorbed.
                if (zeros >= 11 && position < data.Length * 8)
                {
                    // Moves past the closing 1 bit.
                    bitPosition = position + 1;
                    count++;
                    if (byteAlign)
                    {
                        bitPosition = (bitPosition + 7) & ~7;
                    }
                }
                else
                {
                    if (zeros >= 11)
                    {
                        // Zeros running to the end of data move the cursor to the end, which stops
                        // the Decode loop.
                        bitPosition = data.Length * 8;
                    }
                    return count;
                }
            }
        }

        /// <summary>
        /// Reads one bit at a time, most significant first, and tries the (length, bits) key after
        /// each bit. The bits read are not returned on failure.
        /// </summary>
        private int ReadCode(Dictionary<long, int> table, int maxLength)
        {
            long code = 0;
            for (int length = 1; length <= maxLength && bitPosition < data.Length * 8; length++)
            {
                code = (code << 1) | (long)ReadBit();
                int value;
                if (table.TryGetValue(((long)length << 32) | code, out value))
                {
                    return value;
                }
            }
            // Reached when no code matches within maxLength bits or the data runs out.
            return Extension;
        }

        private int ReadBit()
        {
            int bit = Bit(bitPosition);
            bitPosition++;
            return bit;
        }

        private int Bit(int position)
        {
            // Bits past the end read as 0.
            if (position >= data.Length * 8)
            {
                return 0;
            }
            return (data[position >> 3] >> (7 - (position & 7))) & 1;
        }

        /// <summary>
        /// Terminating code i means run i. Make-up code i means (i + 1) * 64, e.g. index 2 gives
        /// 192. Extended code i means 1792 + i * 64.
        /// </summary>
        private static Dictionary<long, int> BuildRunTable(string[] terminating, string[] makeUp)
        {
            Dictionary<long, int> table = new Dictionary<long, int>();
            for (int i = 0; i < terminating.Length; i++)
            {
                table[Key(terminating[i])] = i;
            }
            for (int i = 0; i < makeUp.Length; i++)
            {
                table[Key(makeUp[i])] = (i + 1) * 64;
            }
            for (int i = 0; i < extendedMakeUpCodes.Length; i++)
            {
                table[Key(extendedMakeUpCodes[i])] = 1792 + i * 64;
            }
            return table;
        }

        private static long Key(string bits)
        {
            long code = 0;
            foreach (char c in bits)
            {
                code = (code << 1) | (c == '1' ? 1L : 0L);
            }
            // Puts the length above bit 32 and the value below, e.g. 011 becomes (3 << 32) | 3.
            return ((long)bits.Length << 32) | code;
        }
    }
}
