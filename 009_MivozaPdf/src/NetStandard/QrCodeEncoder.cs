/*
 * Turns text or bytes into a QR code module matrix. Encode picks a segment mode and, through
 * ChooseVersion and DataCodewords, the smallest version whose data capacity holds the segment.
 * Build pads the bit stream to that capacity, packs it into bytes, adds interleaved Reed-Solomon
 * codewords and then draws the symbol. The fields size, dark and function are a canvas shared by
 * all the drawing methods: DrawFunctionPatterns must mark the fixed modules first, because
 * DrawCodewords and ApplyMask skip every module marked in function. Each Build call replaces these
 * fields, so two calls on one instance must not run at the same time.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Encodes data as a QR code (ISO/IEC 18004, model 2, versions 1 to 40): one numeric,
    /// alphanumeric or byte mode segment, the smallest version that holds it at the asked error
    /// correction level, Reed-Solomon error correction over GF(256), and the mask with the lowest
    /// penalty.
    /// </summary>
    internal class QrCodeEncoder
    {
        /// <summary>
        /// A character's position in this string is its alphanumeric value, so '0' is 0, 'A' is 10
        /// and ' ' is 36.
        /// </summary>
        private const string AlphanumericCharacters = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ $%*+-./:";

        // Error correction codewords per block, by level (L, M, Q, H) and version (index 0 unused).
        private static readonly int[][] EccCodewordsPerBlock =
        {
            new[] { -1, 7, 10, 15, 20, 26, 18, 20, 24, 30, 18, 20, 24, 26, 30, 22, 24, 28, 30, 28, 28, 28, 28, 30, 30, 26, 28, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30 },
            new[] { -1, 10, 16, 26, 18, 24, 16, 18, 22, 22, 26, 30, 22, 22, 24, 24, 28, 28, 26, 26, 26, 26, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28, 28 },
            new[] { -1, 13, 22, 18, 26, 18, 24, 18, 22, 20, 24, 28, 26, 24, 20, 30, 24, 28, 28, 26, 30, 28, 30, 30, 30, 30, 28, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30 },
            new[] { -1, 17, 28, 22, 16, 22, 28, 26, 26, 24, 28, 24, 28, 22, 24, 24, 30, 28, 28, 26, 28, 30, 24, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30 },
        };

        // Error correction blocks, by level (L, M, Q, H) and version (index 0 unused).
        private static readonly int[][] EccBlocks =
        {
            new[] { -1, 1, 1, 1, 1, 1, 2, 2, 2, 2, 4, 4, 4, 4, 4, 6, 6, 6, 6, 7, 8, 8, 9, 9, 10, 12, 12, 12, 13, 14, 15, 16, 17, 18, 19, 19, 20, 21, 22, 24, 25 },
            new[] { -1, 1, 1, 1, 2, 2, 4, 4, 4, 5, 5, 5, 8, 9, 9, 10, 10, 11, 13, 14, 16, 17, 17, 18, 20, 21, 23, 25, 26, 28, 29, 31, 33, 35, 37, 38, 40, 43, 45, 47, 49 },
            new[] { -1, 1, 1, 2, 2, 4, 4, 6, 6, 8, 8, 8, 10, 12, 16, 12, 17, 16, 18, 21, 20, 23, 23, 25, 27, 29, 34, 34, 35, 38, 40, 43, 45, 48, 51, 53, 56, 59, 62, 65, 68 },
            new[] { -1, 1, 1, 2, 4, 4, 4, 5, 6, 8, 8, 11, 11, 16, 16, 18, 16, 19, 21, 25, 25, 25, 34, 30, 32, 35, 37, 40, 42, 45, 48, 51, 54, 57, 60, 63, 66, 70, 74, 77, 81 },
        };

        /// <summary>
        /// size is the side length of the symbol in modules, 4 * version + 17.
        /// </summary>
        private int size;
        /// <summary>
        /// dark is indexed [x, y], with x as the column and y as the row; true means a dark module.
        /// </summary>
        private bool[,] dark;
        /// <summary>
        /// Marks the modules that belong to finder, timing, alignment, format or version areas.
        /// Data placement and masking leave these modules alone.
        /// </summary>
        private bool[,] function;

        internal QrCodeEncoder()
        {
        }

        /// <summary>
        /// Encodes bytes in byte mode.
        /// </summary>
        internal QrCodeMatrix Encode(byte[] data, PdfQrBarcodeErrorCorrectionLevel level)
        {
            List<bool> bits = new List<bool>();
            // Byte mode uses mode indicator 4 (0100) and a count field of 8 bits below version 10,
            // and 16 bits from version 10 on. For example, 20 bytes at level L need 4 + 8 + 160 =
            // 172 bits. Version 1 holds only 152 bits, while version 2 holds 34 * 8 = 272, so
            // version 2 is chosen.
            int version = ChooseVersion(level, 4, data.Length, v => ByteCountBits(v), 8 * data.Length);
            AppendBits(bits, 4, 4);
            // The width of the count field depends on the chosen version, so the version must be
            // known before this call.
            AppendBits(bits, data.Length, ByteCountBits(version));
            foreach (byte b in data)
            {
                AppendBits(bits, b, 8);
            }
            return Build(bits, version, level);
        }

        /// <summary>
        /// Encodes text in numeric mode when it is all digits, in alphanumeric mode when it uses
        /// only the 45 alphanumeric characters, and otherwise as bytes in the character set.
        /// </summary>
        internal QrCodeMatrix Encode(string text, PdfQrBarcodeErrorCorrectionLevel level, PdfQrBarcodeCharacterSet characterSet)
        {
            // For null or empty text, both flags stay false, so the text is encoded in byte mode
            // as zero bytes.
            text = text ?? "";
            bool numeric = text.Length > 0;
            bool alphanumeric = text.Length > 0;
            foreach (char c in text)
            {
                numeric &= c >= '0' && c <= '9';
                alphanumeric &= AlphanumericCharacters.IndexOf(c) >= 0;
            }

            if (numeric)
            {
                // Each full group of three digits takes 10 bits, and a leftover of one or two
                // digits takes 4 or 7 bits. For example, "12345" needs 10 + 7 = 17 bits.
                int dataBits = (text.Length / 3) * 10 + (text.Length % 3 == 0 ? 0 : text.Length % 3 == 1 ? 4 : 7);
                int version = ChooseVersion(level, 4, text.Length, v => v < 10 ? 10 : v < 27 ? 12 : 14, dataBits);
                List<bool> bits = new List<bool>();
                // Mode indicator 1 (0001) selects numeric mode, whose count field is 10, 12 or 14
                // bits wide depending on the version band.
                AppendBits(bits, 1, 4);
                AppendBits(bits, text.Length, version < 10 ? 10 : version < 27 ? 12 : 14);
                for (int i = 0; i < text.Length; i += 3)
                {
                    int count = Math.Min(3, text.Length - i);
                    // The width count * 3 + 1 gives 10, 7 or 4 bits for 3, 2 or 1 digits, so "45"
                    // is written as 45 in 7 bits.
                    AppendBits(bits, int.Parse(text.Substring(i, count)), count * 3 + 1);
                }
                return Build(bits, version, level);
            }

            if (alphanumeric)
            {
                // A pair takes 11 bits and a final single character takes 6. For example, "AB1"
                // needs 11 + 6 = 17 bits.
                int dataBits = (text.Length / 2) * 11 + (text.Length % 2) * 6;
                int version = ChooseVersion(level, 4, text.Length, v => v < 10 ? 9 : v < 27 ? 11 : 13, dataBits);
                List<bool> bits = new List<bool>();
                // Mode indicator 2 (0010) selects alphanumeric mode, whose count field is 9, 11 or
                // 13 bits wide.
                AppendBits(bits, 2, 4);
                AppendBits(bits, text.Length, version < 10 ? 9 : version < 27 ? 11 : 13);
                for (int i = 0; i + 1 < text.Length; i += 2)
                {
                    // The pair value is first * 45 + second. Its largest value is 44 * 45 + 44 =
                    // 2024, which fits in 11 bits. "AB" gives 10 * 45 + 11 = 461.
                    AppendBits(bits, AlphanumericCharacters.IndexOf(text[i]) * 45 + AlphanumericCharacters.IndexOf(text[i + 1]), 11);
                }
                if (text.Length % 2 == 1)
                {
                    AppendBits(bits, AlphanumericCharacters.IndexOf(text[text.Length - 1]), 6);
                }
                return Build(bits, version, level);
            }

            // Text that is neither all digits nor all alphanumeric is turned into bytes by the
            // character set and encoded in byte mode.
            return Encode(GetEncoding(characterSet).GetBytes(text), level);
        }

        /// <summary>
        /// ISO-8859-1 is returned for any other character set, and also when Encoding.GetEncoding
        /// throws because the platform lacks code page 437 or Shift_JIS.
        /// </summary>
        private static Encoding GetEncoding(PdfQrBarcodeCharacterSet characterSet)
        {
            try
            {
                switch (characterSet)
                {
                    case PdfQrBarcodeCharacterSet.Cp437: return Encoding.GetEncoding(437);
                    case PdfQrBarcodeCharacterSet.ShiftJIS: return Encoding.GetEncoding("shift_jis");
                    case PdfQrBarcodeCharacterSet.UTF8: return Encoding.UTF8;
                }
            }
            catch (ArgumentException)
            {
            }
            catch (NotSupportedException)
            {
            }
            return Encoding.GetEncoding("iso-8859-1");
        }

        private static int ByteCountBits(int version)
        {
            return version < 10 ? 8 : 16;
        }

        /// <summary>
        /// The smallest version whose data capacity at the level holds the segment.
        /// </summary>
        private static int ChooseVersion(PdfQrBarcodeErrorCorrectionLevel level, int modeBits, int count, Func<int, int> countBits, int dataBits)
        {
            // Version 1 at level L gives 208 / 8 - 7 * 1 = 19 data codewords, or 152 bits. The
            // count < 1 << bits check also rejects a version whose count field is too narrow for
            // the number of characters, even when the bits would fit.
            for (int version = 1; version <= 40; version++)
            {
                int bits = countBits(version);
                if (count < (1 << bits) && modeBits + bits + dataBits <= DataCodewords(version, level) * 8)
                {
                    return version;
                }
            }
            throw new PdfBarcodeException("The data is too long for a QR code at this error correction level.");
        }

        /// <summary>
        /// Appends the count lowest bits of value, most significant first. Bits above count are
        /// dropped, and a count of 0 appends nothing.
        /// </summary>
        private static void AppendBits(List<bool> bits, int value, int count)
        {
            for (int i = count - 1; i >= 0; i--)
            {
                bits.Add(((value >> i) & 1) != 0);
            }
        }

        /// <summary>
        /// Modules left for data and error correction after the function patterns.
        /// </summary>
        private static int RawDataModules(int version)
        {
            // Counts every module of the symbol and subtracts the finder, timing, alignment,
            // format and version modules. Version 1 gives 208 (26 codewords). Version 7 gives 1744
            // - 140 - 36 = 1568, which is 196 codewords.
            int result = (16 * version + 128) * version + 64;
            if (version >= 2)
            {
                int alignments = version / 7 + 2;
                result -= (25 * alignments - 10) * alignments - 55;
                if (version >= 7)
                {
                    result -= 36;
                }
            }
            return result;
        }

        private static int DataCodewords(int version, PdfQrBarcodeErrorCorrectionLevel level)
        {
            // The level's integer value selects the table row, in the L, M, Q, H order written
            // above the tables.
            int l = (int)level;
            return RawDataModules(version) / 8 - EccCodewordsPerBlock[l][version] * EccBlocks[l][version];
        }

        private QrCodeMatrix Build(List<bool> bits, int version, PdfQrBarcodeErrorCorrectionLevel level)
        {
            // Terminator, byte alignment and the alternating pad codewords.
            int capacity = DataCodewords(version, level) * 8;
            // The terminator is up to four zero bits, and fewer when less room is left. The second
            // call then pads to a whole byte.
            AppendBits(bits, 0, Math.Min(4, capacity - bits.Count));
            AppendBits(bits, 0, (8 - bits.Count % 8) % 8);
            // XOR with 0xEC ^ 0x11 flips pad between 0xEC and 0x11, so the pad codewords go 0xEC,
            // 0x11, 0xEC and so on until the capacity is filled.
            for (int pad = 0xEC; bits.Count < capacity; pad ^= 0xEC ^ 0x11)
            {
                AppendBits(bits, pad, 8);
            }
            // Packs the bits most significant first. The list length is now exactly DataCodewords
            // * 8, so no bit is lost.
            byte[] data = new byte[bits.Count / 8];
            for (int i = 0; i < bits.Count; i++)
            {
                if (bits[i])
                {
                    data[i >> 3] |= (byte)(0x80 >> (i & 7));
                }
            }

            byte[] codewords = AddErrorCorrection(data, version, level);

            // Version 1 gives 21 modules per side, and version 40 gives 177.
            size = version * 4 + 17;
            dark = new bool[size, size];
            function = new bool[size, size];
            // Function patterns are drawn before the codewords, because DrawCodewords places data
            // only in modules not marked as function.
            DrawFunctionPatterns(version);
            DrawCodewords(codewords);

            int bestMask = 0;
            int bestPenalty = int.MaxValue;
            // Masking is its own inverse, so the second ApplyMask restores the unmasked data. The
            // format bits need no undo because each pass redraws them. The strict < keeps the
            // lowest-numbered mask when penalties tie.
            for (int mask = 0; mask < 8; mask++)
            {
                ApplyMask(mask);
                DrawFormatBits(level, mask);
                int penalty = Penalty();
                if (penalty < bestPenalty)
                {
                    bestMask = mask;
                    bestPenalty = penalty;
                }
                ApplyMask(mask);
            }
            ApplyMask(bestMask);
            DrawFormatBits(level, bestMask);

            // The result is row-major, modules[y][x], with 0 for dark and 1 for light.
            sbyte[][] modules = new sbyte[size][];
            for (int y = 0; y < size; y++)
            {
                modules[y] = new sbyte[size];
                for (int x = 0; x < size; x++)
                {
                    modules[y][x] = (sbyte)(dark[x, y] ? 0 : 1);
                }
            }
            return new QrCodeMatrix(modules);
        }

        /// <summary>
        /// Splits the data into blocks, appends each block's Reed-Solomon codewords and
        /// interleaves data and error correction codewords.
        /// </summary>
        private static byte[] AddErrorCorrection(byte[] data, int version, PdfQrBarcodeErrorCorrectionLevel level)
        {
            // Short blocks have shortBlockLength total codewords and long blocks one more. For
            // example, version 5 at level Q has 134 raw codewords in 4 blocks with 18 ECC
            // codewords each. That gives 2 short blocks (4 - 134 % 4) and data lengths of 15, 15,
            // 16 and 16.
            int l = (int)level;
            int blocks = EccBlocks[l][version];
            int eccLength = EccCodewordsPerBlock[l][version];
            int raw = RawDataModules(version) / 8;
            int shortBlocks = blocks - raw % blocks;
            int shortBlockLength = raw / blocks;

            byte[] generator = Generator(eccLength);
            List<byte[]> dataBlocks = new List<byte[]>();
            List<byte[]> eccBlocks = new List<byte[]>();
            for (int i = 0, k = 0; i < blocks; i++)
            {
                int length = shortBlockLength - eccLength + (i < shortBlocks ? 0 : 1);
                byte[] block = new byte[length];
                // Blocks take consecutive slices of data. The short blocks come first, matching
                // the i < shortBlocks test.
                Array.Copy(data, k, block, 0, length);
                k += length;
                dataBlocks.Add(block);
                eccBlocks.Add(Remainder(block, generator));
            }

            List<byte> result = new List<byte>();
            // The loop runs shortBlockLength - eccLength + 1 times, enough for the long blocks'
            // extra codeword. The i < block.Length test skips the short blocks on the last round.
            // Interleaving takes the first codeword of each block, then the second, and so on.
            for (int i = 0; i <= shortBlockLength - eccLength; i++)
            {
                foreach (byte[] block in dataBlocks)
                {
                    if (i < block.Length)
                    {
                        result.Add(block[i]);
                    }
                }
            }
            // The ECC blocks all have the same length, so they are interleaved without a length
            // test.
            for (int i = 0; i < eccLength; i++)
            {
                foreach (byte[] block in eccBlocks)
                {
                    result.Add(block[i]);
                }
            }
            return result.ToArray();
        }

        private static int Multiply(int x, int y)
        {
            // Multiplication in GF(2^8) modulo x^8 + x^4 + x^3 + x^2 + 1.
            int z = 0;
            for (int i = 7; i >= 0; i--)
            {
                // Before each shift, a set bit 7 XORs in 0x11D, which clears bit 8 and reduces the
                // product. For example, Multiply(0x80, 2) gives 0x100 ^ 0x11D = 0x1D.
                z = (z << 1) ^ ((z >> 7) * 0x11D);
                z ^= ((y >> i) & 1) * x;
            }
            return z;
        }

        /// <summary>
        /// The generator polynomial (x - a^0)(x - a^1)...(x - a^(degree-1)), without its leading
        /// coefficient, highest power first.
        /// </summary>
        private static byte[] Generator(int degree)
        {
            // The array starts with the constant 1. Each pass multiplies in one factor (x - root),
            // with root running through 1, 2, 4 and so on as powers of the generator element 2.
            byte[] result = new byte[degree];
            result[degree - 1] = 1;
            int root = 1;
            for (int i = 0; i < degree; i++)
            {
                for (int j = 0; j < degree; j++)
                {
                    result[j] = (byte)Multiply(result[j], root);
                    if (j + 1 < degree)
                    {
                        result[j] ^= result[j + 1];
                    }
                }
                root = Multiply(root, 0x02);
            }
            return result;
        }

        /// <summary>
        /// Long division by the generator in shift-register form. Each data byte, XORed with the
        /// leading remainder coefficient, becomes the factor for the generator, and the shifted
        /// remainder absorbs it. The returned array is the ECC codewords, highest power first.
        /// </summary>
        private static byte[] Remainder(byte[] data, byte[] generator)
        {
            byte[] result = new byte[generator.Length];
            foreach (byte b in data)
            {
                int factor = b ^ result[0];
                Array.Copy(result, 1, result, 0, result.Length - 1);
                result[result.Length - 1] = 0;
                for (int i = 0; i < result.Length; i++)
                {
                    result[i] ^= (byte)Multiply(generator[i], factor);
                }
            }
            return result;
        }

        private void SetFunction(int x, int y, bool isDark)
        {
            dark[x, y] = isDark;
            function[x, y] = true;
        }

        private void DrawFunctionPatterns(int version)
        {
            // Timing patterns.
            for (int i = 0; i < size; i++)
            {
                // Timing modules alternate, starting dark at index 0. The finder drawing that
                // follows overwrites their ends.
                SetFunction(6, i, i % 2 == 0);
                SetFunction(i, 6, i % 2 == 0);
            }

            // Finder patterns with their separators.
            DrawFinder(3, 3);
            // The centres are 3 modules in from the edges. DrawFinder's 9 by 9 area includes the
            // light separator ring.
            DrawFinder(size - 4, 3);
            DrawFinder(3, size - 4);

            // Alignment patterns, but not over the finders.
            int[] positions = AlignmentPositions(version);
            int count = positions.Length;
            for (int i = 0; i < count; i++)
            {
                for (int j = 0; j < count; j++)
                {
                    // Skips the three alignment positions that would fall on the finder corners.
                    if ((i == 0 && j == 0) || (i == 0 && j == count - 1) || (i == count - 1 && j == 0))
                    {
                        continue;
                    }
                    for (int dy = -2; dy <= 2; dy++)
                    {
                        for (int dx = -2; dx <= 2; dx++)
                        {
                            // Only the ring at distance 1 is light, which leaves a dark centre and
                            // a dark outer border.
                            SetFunction(positions[i] + dx, positions[j] + dy, Math.Max(Math.Abs(dx), Math.Abs(dy)) != 1);
                        }
                    }
                }
            }

            // Format areas are reserved now and drawn for each mask.
            DrawFormatBits(PdfQrBarcodeErrorCorrectionLevel.L, 0);

            // Version information from version 7.
            if (version >= 7)
            {
                // Computes the 12-bit BCH remainder of the 6-bit version number, which is appended
                // to give 18 bits.
                int remainder = version;
                for (int i = 0; i < 12; i++)
                {
                    remainder = (remainder << 1) ^ ((remainder >> 11) * 0x1F25);
                }
                int bits = (version << 12) | remainder;
                for (int i = 0; i < 18; i++)
                {
                    bool bit = ((bits >> i) & 1) != 0;
                    // The bits fill a 3-wide by 6-tall block left of the top-right finder.
                    // Swapping a and b mirrors them into a 6-wide by 3-tall block above the
                    // bottom-left finder.
                    int a = size - 11 + i % 3;
                    int b = i / 3;
                    SetFunction(a, b, bit);
                    SetFunction(b, a, bit);
                }
            }
        }

        private void DrawFinder(int cx, int cy)
        {
            for (int dy = -4; dy <= 4; dy++)
            {
                for (int dx = -4; dx <= 4; dx++)
                {
                    int x = cx + dx;
                    int y = cy + dy;
                    if (x >= 0 && x < size && y >= 0 && y < size)
                    {
                        int distance = Math.Max(Math.Abs(dx), Math.Abs(dy));
                        // Chebyshev distance 0, 1 or 3 is dark, which draws the centre square and
                        // the outer ring. Distances 2 and 4 are the light ring and the separator.
                        // Modules outside the matrix are clipped.
                        SetFunction(x, y, distance != 2 && distance != 4);
                    }
                }
            }
        }

        /// <summary>
        /// Version 1 has no alignment patterns. Otherwise the first position is 6 and the others
        /// step back from size - 7. Version 7 (size 45, step 16) gives [6, 22, 38], and version 2
        /// gives [6, 18]. Version 32 uses the fixed step 26.
        /// </summary>
        private int[] AlignmentPositions(int version)
        {
            if (version == 1)
            {
                return new int[0];
            }
            int count = version / 7 + 2;
            int step = version == 32 ? 26 : (int)Math.Ceiling((version * 4 + 4) / (double)(count * 2 - 2)) * 2;
            int[] result = new int[count];
            result[0] = 6;
            for (int i = count - 1, position = size - 7; i >= 1; i--, position -= step)
            {
                result[i] = position;
            }
            return result;
        }

        private void DrawFormatBits(PdfQrBarcodeErrorCorrectionLevel level, int mask)
        {
            // These are the QR level codes: L is 01, M is 00, Q is 11 and H is 10. They are joined
            // with the 3-bit mask into 5 data bits, extended with a 10-bit BCH remainder, and then
            // XORed with the standard format mask.
            int levelBits = level == PdfQrBarcodeErrorCorrectionLevel.L ? 1 : level == PdfQrBarcodeErrorCorrectionLevel.M ? 0 : level == PdfQrBarcodeErrorCorrectionLevel.Q ? 3 : 2;
            int data = (levelBits << 3) | mask;
            int remainder = data;
            for (int i = 0; i < 10; i++)
            {
                remainder = (remainder << 1) ^ ((remainder >> 9) * 0x537);
            }
            int bits = ((data << 10) | remainder) ^ 0x5412;

            // The first copy wraps around the top-left finder. Bits 0 to 5 go down column 8, bits
            // 6 to 8 go round the corner, and bits 9 to 14 run along row 8. Row 6 and column 6 are
            // skipped because they hold the timing patterns.
            for (int i = 0; i <= 5; i++)
            {
                SetFunction(8, i, Bit(bits, i));
            }
            SetFunction(8, 7, Bit(bits, 6));
            SetFunction(8, 8, Bit(bits, 7));
            SetFunction(7, 8, Bit(bits, 8));
            for (int i = 9; i < 15; i++)
            {
                SetFunction(14 - i, 8, Bit(bits, i));
            }

            // The second copy puts bits 0 to 7 along row 8 from the right edge and bits 8 to 14
            // down column 8 at the bottom. Module (8, size - 8) is always dark.
            for (int i = 0; i < 8; i++)
            {
                SetFunction(size - 1 - i, 8, Bit(bits, i));
            }
            for (int i = 8; i < 15; i++)
            {
                SetFunction(8, size - 15 + i, Bit(bits, i));
            }
            SetFunction(8, size - 8, true);
        }

        private static bool Bit(int value, int index)
        {
            return ((value >> index) & 1) != 0;
        }

        /// <summary>
        /// Places the codewords in the two-column zigzag from the bottom right corner.
        /// </summary>
        private void DrawCodewords(byte[] codewords)
        {
            int i = 0;
            // Columns are taken in pairs from the right. When the pair would start on timing
            // column 6, it moves to column 5, so the last pairs are 5-4, 3-2 and 1-0.
            for (int right = size - 1; right >= 1; right -= 2)
            {
                if (right == 6)
                {
                    right = 5;
                }
                for (int vertical = 0; vertical < size; vertical++)
                {
                    for (int j = 0; j < 2; j++)
                    {
                        int x = right - j;
                        // The direction alternates by pair: for the first pair, right = size - 1,
                        // so the bit test is 0 and the pair goes upward from the bottom.
                        bool upward = ((right + 1) & 2) == 0;
                        int y = upward ? size - 1 - vertical : vertical;
                        // Modules left after the last codeword bit keep their initial light value
                        // before masking.
                        if (!function[x, y] && i < codewords.Length * 8)
                        {
                            dark[x, y] = ((codewords[i >> 3] >> (7 - (i & 7))) & 1) != 0;
                            i++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Inverts the data modules the mask pattern selects; applying it twice undoes it.
        /// </summary>
        private void ApplyMask(int mask)
        {
            for (int y = 0; y < size; y++)
            {
                for (int x = 0; x < size; x++)
                {
                    bool invert;
                    switch (mask)
                    {
                        // x is the column and y the row. Each case is one of the eight standard
                        // mask conditions, and mask 7 is the default.
                        case 0: invert = (x + y) % 2 == 0; break;
                        case 1: invert = y % 2 == 0; break;
                        case 2: invert = x % 3 == 0; break;
                        case 3: invert = (x + y) % 3 == 0; break;
                        case 4: invert = (x / 3 + y / 2) % 2 == 0; break;
                        case 5: invert = x * y % 2 + x * y % 3 == 0; break;
                        case 6: invert = (x * y % 2 + x * y % 3) % 2 == 0; break;
                        default: invert = ((x + y) % 2 + x * y % 3) % 2 == 0; break;
                    }
                    // Function modules are never inverted, so the patterns and format areas stay
                    // intact.
                    if (!function[x, y] && invert)
                    {
                        dark[x, y] = !dark[x, y];
                    }
                }
            }
        }

        /// <summary>
        /// The mask penalty: runs of five or more equal modules, 2 by 2 blocks, finder-like
        /// 1:1:3:1:1 patterns with four light modules beside them, and the dark share.
        /// </summary>
        private int Penalty()
        {
            int penalty = 0;
            int darkCount = 0;
            // Pass 0 scans rows (a = y, b = x), and pass 1 scans columns. A run of 5 equal modules
            // adds 3, and each further module in the run adds 1.
            for (int pass = 0; pass < 2; pass++)
            {
                for (int a = 0; a < size; a++)
                {
                    int run = 1;
                    for (int b = 0; b < size; b++)
                    {
                        bool module = pass == 0 ? dark[b, a] : dark[a, b];
                        if (b > 0)
                        {
                            bool previous = pass == 0 ? dark[b - 1, a] : dark[a, b - 1];
                            if (module == previous)
                            {
                                run++;
                                if (run == 5)
                                {
                                    penalty += 3;
                                }
                                else if (run > 5)
                                {
                                    penalty++;
                                }
                            }
                            else
                            {
                                run = 1;
                            }
                        }
                        // b + 10 < size keeps the 11-module window inside the line. Each match
                        // adds 40.
                        if (b + 10 < size && IsFinderLike(pass, a, b))
                        {
                            penalty += 40;
                        }
                    }
                }
            }

            for (int y = 0; y < size; y++)
            {
                for (int x = 0; x < size; x++)
                {
                    if (dark[x, y])
                    {
                        darkCount++;
                    }
                    // Each 2 by 2 block of one colour adds 3. Overlapping blocks are each counted.
                    if (x + 1 < size && y + 1 < size && dark[x, y] == dark[x + 1, y] && dark[x, y] == dark[x, y + 1] && dark[x, y] == dark[x + 1, y + 1])
                    {
                        penalty += 3;
                    }
                }
            }

            int total = size * size;
            // k is the number of whole 5% steps that the dark share lies away from 50%, rounded up
            // and less one. For example, 265 dark of 441 gives |5300 - 4410| = 890, then (890 +
            // 440) / 441 = 3, so k = 2 and the penalty rises by 20.
            int k = (Math.Abs(darkCount * 20 - total * 10) + total - 1) / total - 1;
            penalty += Math.Max(0, k) * 10;
            return penalty;
        }

        /// <summary>
        /// FinderLeft is dark-light-dark-dark-dark-light-dark followed by four light modules, and
        /// FinderRight is the mirror: four light modules then the pattern.
        /// </summary>
        private static readonly bool[] FinderLeft = { true, false, true, true, true, false, true, false, false, false, false };
        private static readonly bool[] FinderRight = { false, false, false, false, true, false, true, true, true, false, true };

        /// <summary>
        /// Checks the 11 modules from start along the line, against both the left and right
        /// finder-like patterns at once.
        /// </summary>
        private bool IsFinderLike(int pass, int line, int start)
        {
            bool left = true;
            bool right = true;
            for (int i = 0; i < 11; i++)
            {
                bool module = pass == 0 ? dark[start + i, line] : dark[line, start + i];
                left &= module == FinderLeft[i];
                right &= module == FinderRight[i];
            }
            return left || right;
        }
    }
}
