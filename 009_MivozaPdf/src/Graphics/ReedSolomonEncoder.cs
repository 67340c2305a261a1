namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Reed-Solomon error correction codewords for Data Matrix ECC 200: the remainder of the
    /// data polynomial times x^n divided by the generator (x - a^1)...(x - a^n), over the Galois
    /// field given by its size and prime polynomial (256 and 301 for Data Matrix).
    /// </summary>
    internal static class ReedSolomonEncoder
    {
        /// <summary>
        /// Encodes all of data. The result holds the error codewords, highest power first, and
        /// one trailing zero.
        /// </summary>
        internal static byte[] Encode(byte[] data, int errorCodewords, int fieldSize, int prime)
        {
            return Encode(data, data.Length, errorCodewords, fieldSize, prime);
        }

        /// <summary>
        /// Encodes the first length codewords of data.
        /// </summary>
        internal static byte[] Encode(byte[] data, int length, int errorCodewords, int fieldSize, int prime)
        {
            int[] log = new int[fieldSize];
            int[] antilog = new int[fieldSize];
            int value = 1;
            for (int i = 0; i < fieldSize - 1; i++)
            {
                antilog[i] = value;
                log[value] = i;
                value <<= 1;
                if (value >= fieldSize)
                {
                    value ^= prime;
                }
            }

            // Generator coefficients g[0..n], g[n] = 1.
            int[] generator = new int[errorCodewords + 1];
            generator[0] = 1;
            for (int i = 1; i <= errorCodewords; i++)
            {
                generator[i] = generator[i - 1];
                for (int j = i - 1; j >= 1; j--)
                {
                    generator[j] = generator[j - 1] ^ Multiply(generator[j], antilog[i], log, antilog, fieldSize);
                }
                generator[0] = Multiply(generator[0], antilog[i], log, antilog, fieldSize);
            }

            int[] remainder = new int[errorCodewords + 1];
            for (int i = 0; i < length; i++)
            {
                int factor = remainder[errorCodewords - 1] ^ data[i];
                for (int j = errorCodewords - 1; j >= 1; j--)
                {
                    remainder[j] = remainder[j - 1] ^ Multiply(factor, generator[j], log, antilog, fieldSize);
                }
                remainder[0] = Multiply(factor, generator[0], log, antilog, fieldSize);
            }

            byte[] result = new byte[errorCodewords + 1];
            for (int i = 0; i < errorCodewords; i++)
            {
                result[i] = (byte)remainder[errorCodewords - 1 - i];
            }
            return result;
        }

        private static int Multiply(int a, int b, int[] log, int[] antilog, int fieldSize)
        {
            if (a == 0 || b == 0)
            {
                return 0;
            }
            return antilog[(log[a] + log[b]) % (fieldSize - 1)];
        }
    }
}
