using System.IO;
using Mivoza.Pdf.NetStandard;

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
                WriteBits(CcittDecoder.extendedMakeUpCodes[CcittDecoder.extendedMakeUpCodes.Length - 1]);
                run -= 2560;
            }
            if (run >= 64)
            {
                int makeUp = run / 64;
                if (makeUp <= 27)
                {
                    WriteBits(white ? CcittDecoder.whiteMakeUpCodes[makeUp - 1] : CcittDecoder.blackMakeUpCodes[makeUp - 1]);
                }
                else
                {
                    WriteBits(CcittDecoder.extendedMakeUpCodes[makeUp - 28]);
                }
                run -= makeUp * 64;
            }
            WriteBits(white ? CcittDecoder.whiteCodes[run] : CcittDecoder.blackCodes[run]);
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
