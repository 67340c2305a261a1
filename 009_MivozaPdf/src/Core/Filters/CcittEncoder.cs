using System.IO;

namespace Mivoza.Pdf.Core.Filters
{
    /// <summary>
    /// Encoder of 1-bit images for the /CCITTFaxDecode filter (Group 4, K -1), used when TIFF fax
    /// images are imported and when redaction writes back a bilevel image. The rows are read packed,
    /// 1 bit a pixel, each row starting on a byte; 0 bits are coded as the white colour of ITU-T T.6
    /// and 1 bits as black, so the stored sense (BlackIs1, TIFF photometric) is left to the caller.
    /// The rows are coded two-dimensionally against the row above (an all-white row before the
    /// first) and end with the end-of-facsimile-block code, padded to a byte.
    /// </summary>
    internal class CcittEncoder
    {
        // Codes of T.4 tables 2 and 3: the terminating codes of run lengths 0 to 63, the make-up
        // codes of 64 to 1728 and the extended make-up codes of 1792 to 2560 shared by both colours.
        private static readonly string[] whiteCodes =
        {
            "00110101", "000111", "0111", "1000", "1011", "1100", "1110", "1111", "10011", "10100", "00111", "01000", "001000", "000011", "110100", "110101",
            "101010", "101011", "0100111", "0001100", "0001000", "0010111", "0000011", "0000100", "0101000", "0101011", "0010011", "0100100", "0011000", "00000010", "00000011", "00011010",
            "00011011", "00010010", "00010011", "00010100", "00010101", "00010110", "00010111", "00101000", "00101001", "00101010", "00101011", "00101100", "00101101", "00000100", "00000101", "00001010",
            "00001011", "01010010", "01010011", "01010100", "01010101", "00100100", "00100101", "01011000", "01011001", "01011010", "01011011", "01001010", "01001011", "00110010", "00110011", "00110100"
        };

        private static readonly string[] whiteMakeUpCodes =
        {
            "11011", "10010", "010111", "0110111", "00110110", "00110111", "01100100", "01100101", "01101000", "01100111", "011001100", "011001101", "011010010", "011010011",
            "011010100", "011010101", "011010110", "011010111", "011011000", "011011001", "011011010", "011011011", "010011000", "010011001", "010011010", "011000", "010011011"
        };

        private static readonly string[] blackCodes =
        {
            "0000110111", "010", "11", "10", "011", "0011", "0010", "00011", "000101", "000100", "0000100", "0000101", "0000111", "00000100", "00000111", "000011000",
            "0000010111", "0000011000", "0000001000", "00001100111", "00001101000", "00001101100", "00000110111", "00000101000", "00000010111", "00000011000", "000011001010", "000011001011", "000011001100", "000011001101", "000001101000", "000001101001",
            "000001101010", "000001101011", "000011010010", "000011010011", "000011010100", "000011010101", "000011010110", "000011010111", "000001101100", "000001101101", "000011011010", "000011011011", "000001010100", "000001010101", "000001010110", "000001010111",
            "000001100100", "000001100101", "000001010010", "000001010011", "000000100100", "000000110111", "000000111000", "000000100111", "000000101000", "000001011000", "000001011001", "000000101011", "000000101100", "000001011010", "000001100110", "000001100111"
        };

        private static readonly string[] blackMakeUpCodes =
        {
            "0000001111", "000011001000", "000011001001", "000001011011", "000000110011", "000000110100", "000000110101", "0000001101100", "0000001101101", "0000001001010", "0000001001011", "0000001001100", "0000001001101", "0000001110010",
            "0000001110011", "0000001110100", "0000001110101", "0000001110110", "0000001110111", "0000001010010", "0000001010011", "0000001010100", "0000001010101", "0000001011010", "0000001011011", "0000001100100", "0000001100101"
        };

        private static readonly string[] extendedMakeUpCodes =
        {
            "00000001000", "00000001100", "00000001101", "000000010010", "000000010011", "000000010100", "000000010101", "000000010110", "000000010111", "000000011100", "000000011101", "000000011110", "000000011111"
        };

        // Vertical mode codes of T.4 table 4 for a1 - b1 from -3 to 3.
        private static readonly string[] verticalCodes = { "0000010", "000010", "010", "1", "011", "000011", "0000011" };

        private int width;
        private int height;
        private Stream data;

        private MemoryStream output;
        private int bitBuffer;
        private int bitCount;

        internal CcittEncoder(int width, int height, Stream data)
        {
            this.width = width;
            this.height = height;
            this.data = data;
        }

        internal PdfStream Encode()
        {
            int rowBytes = (width + 7) / 8;
            byte[] row = new byte[rowBytes];
            int[] reference = new int[width + 1];
            int[] current = new int[width + 1];
            int referenceCount = 0;
            output = new MemoryStream();
            bitBuffer = 0;
            bitCount = 0;

            if (data.CanSeek)
            {
                data.Position = 0;
            }

            for (int y = 0; y < height; y++)
            {
                int read = 0;
                while (read < rowBytes)
                {
                    int count = data.Read(row, read, rowBytes - read);
                    if (count <= 0)
                    {
                        break;
                    }
                    read += count;
                }
                for (int i = read; i < rowBytes; i++)
                {
                    row[i] = 0;
                }

                int currentCount = Changes(row, current);
                EncodeRow(reference, referenceCount, current, currentCount);

                int[] swap = reference;
                reference = current;
                current = swap;
                referenceCount = currentCount;
            }

            // End of facsimile block: two EOL codes.
            WriteBits("000000000001");
            WriteBits("000000000001");
            if (bitCount > 0)
            {
                WriteBits(new string('0', 8 - bitCount));
            }

            PdfBlockStream result = new PdfBlockStream();
            byte[] bytes = output.ToArray();
            result.Write(bytes, 0, bytes.Length);
            result.Position = 0;
            return result;
        }

        /// <summary>
        /// The changing elements of a row: the positions where a pixel differs from the one before
        /// it, the row starting white. Even indexes turn the row black, odd ones white.
        /// </summary>
        private int Changes(byte[] row, int[] changes)
        {
            int count = 0;
            int colour = 0;
            for (int x = 0; x < width; x++)
            {
                int bit = (row[x >> 3] >> (7 - (x & 7))) & 1;
                if (bit != colour)
                {
                    changes[count++] = x;
                    colour = bit;
                }
            }
            return count;
        }

        /// <summary>
        /// Codes one row against its reference row (T.4, 4.2.1.3): pass mode when b2 lies left of
        /// a1, vertical mode when a1 is within 3 of b1, else horizontal mode with the runs a0a1 and
        /// a1a2.
        /// </summary>
        private void EncodeRow(int[] reference, int referenceCount, int[] current, int currentCount)
        {
            int a0 = -1;
            bool white = true;
            int next = 0;
            while (a0 < width)
            {
                // a1: the next change on this row after a0, a2 the one after it.
                while (next < currentCount && current[next] <= a0)
                {
                    next++;
                }
                int a1 = next < currentCount ? current[next] : width;
                int a2 = next + 1 < currentCount ? current[next + 1] : width;

                // b1: the first change on the reference row after a0 to the colour opposite a0's.
                int index = white ? 0 : 1;
                while (index < referenceCount && reference[index] <= a0)
                {
                    index += 2;
                }
                int b1 = index < referenceCount ? reference[index] : width;
                int b2 = index + 1 < referenceCount ? reference[index + 1] : width;

                if (b2 < a1)
                {
                    WriteBits("0001");
                    a0 = b2;
                }
                else if (a1 - b1 >= -3 && a1 - b1 <= 3)
                {
                    WriteBits(verticalCodes[a1 - b1 + 3]);
                    a0 = a1;
                    white = !white;
                }
                else
                {
                    WriteBits("001");
                    WriteRun(a1 - (a0 < 0 ? 0 : a0), white);
                    WriteRun(a2 - a1, !white);
                    a0 = a2;
                }
            }
        }

        private void WriteRun(int run, bool white)
        {
            while (run >= 2560)
            {
                WriteBits(extendedMakeUpCodes[extendedMakeUpCodes.Length - 1]);
                run -= 2560;
            }
            if (run >= 64)
            {
                int makeUp = run / 64;
                if (makeUp <= 27)
                {
                    WriteBits(white ? whiteMakeUpCodes[makeUp - 1] : blackMakeUpCodes[makeUp - 1]);
                }
                else
                {
                    WriteBits(extendedMakeUpCodes[makeUp - 28]);
                }
                run -= makeUp * 64;
            }
            WriteBits(white ? whiteCodes[run] : blackCodes[run]);
        }

        private void WriteBits(string bits)
        {
            foreach (char c in bits)
            {
                bitBuffer = (bitBuffer << 1) | (c == '1' ? 1 : 0);
                bitCount++;
                if (bitCount == 8)
                {
                    output.WriteByte((byte)bitBuffer);
                    bitBuffer = 0;
                    bitCount = 0;
                }
            }
        }
    }
}
