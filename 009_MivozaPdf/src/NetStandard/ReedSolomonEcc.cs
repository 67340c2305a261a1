/*
 * Computes Reed-Solomon error-correction codewords over a Galois field of fieldSize elements built
 * from the given reducing polynomial. Each Compute call rebuilds its log and antilog tables and
 * its generator polynomial, then divides the data by the generator in a shift register. The byte
 * and short overloads run the same steps; the short one holds values too large for a byte.
 */
namespace Mivoza.Pdf.NetStandard
{
    internal class ReedSolomonEcc
    {
        protected ReedSolomonEcc() { }

        private static int Multiply(int x, int y, int[] logTable, int[] expTable, int fieldSize)
        {
            // Zero has no logarithm, so it is handled here; this keeps the logTable[0] placeholder
            // from ever being read.
            if (x == 0 || y == 0) return 0;
            return expTable[(logTable[x] + logTable[y]) % (fieldSize - 1)];
        }

        public static byte[] Compute(byte[] data, int eccCount, int fieldSize, int polynomial)
        {
            // Treats the whole array as data.
            return Compute(data, data.Length, eccCount, fieldSize, polynomial);
        }

        public static byte[] Compute(byte[] data, int dataLength, int eccCount, int fieldSize, int polynomial)
        {
            int i, j, errpos;
            int[] logTable = new int[fieldSize];
            int[] expTable = new int[fieldSize];
            logTable[0] = 1 - fieldSize;
            expTable[0] = 1; 
            // Doubling multiplies by the field's generator element, and a result that leaves the
            // field is reduced by XOR with the polynomial. With fieldSize 256 and polynomial 285,
            // 128·2 = 256 becomes 256 ^ 285 = 29. XOR reduction of this kind assumes fieldSize is
            // a power of two.
            for (i = 1; i < fieldSize; i++)
            {
                expTable[i] = expTable[i - 1] * 2;
                if (expTable[i] >= fieldSize)
                    expTable[i] = expTable[i] ^ polynomial;
                logTable[expTable[i]] = i;
            }
            int[] generatorData = new int[eccCount + 1];
            generatorData[0] = 1;
            for (i = 1; i <= eccCount; i++)
                generatorData[i] = 0;
            // Multiplies the generator by (x + alpha^i) for i from 1 to eccCount. Its roots are
            // the first eccCount powers of the generator element, and generatorData[eccCount] ends
            // as the leading 1.
            for (i = 1; i <= eccCount; i++)
            {
                generatorData[i] = generatorData[i - 1];
                for (j = i - 1; j >= 1; j--)
                    generatorData[j] = (generatorData[j - 1] ^ Multiply(generatorData[j], expTable[i], logTable, expTable, fieldSize));

                generatorData[0] = Multiply(generatorData[0], expTable[i], logTable, expTable, fieldSize);
            }

            byte[] finalData = new byte[eccCount + 1];

            // Each data value is XORed with the head of the register as feedback. The register
            // then shifts left while that feedback times the generator coefficients is added in.
            // After dataLength values the first eccCount entries hold the remainder. The last
            // entry is never written and stays zero.
            for (i = 0; i < dataLength; i++)
            {
                errpos = finalData[0] ^ data[i];
                for (j = 0; j < eccCount; j++)
                    finalData[j] = (byte)(finalData[j + 1] ^ Multiply(errpos, generatorData[eccCount - j - 1], logTable, expTable, fieldSize));
            }
            return finalData;
        }

        public static short[] Compute(short[] data, int dataLength, int eccCount, int fieldSize, int polynomial)
        {
            int i, j, errpos;
            int[] logTable = new int[fieldSize];
            int[] expTable = new int[fieldSize];
            logTable[0] = 1 - fieldSize;
            expTable[0] = 1;
            for (i = 1; i < fieldSize; i++)
            {
                expTable[i] = expTable[i - 1] * 2;
                if (expTable[i] >= fieldSize)
                    expTable[i] = expTable[i] ^ polynomial;
                logTable[expTable[i]] = i;
            }
            int[] generatorData = new int[eccCount + 1];
            generatorData[0] = 1;
            for (i = 1; i <= eccCount; i++)
                generatorData[i] = 0;
            for (i = 1; i <= eccCount; i++)
            {
                generatorData[i] = generatorData[i - 1];
                for (j = i - 1; j >= 1; j--)
                    generatorData[j] = (generatorData[j - 1] ^ Multiply(generatorData[j], expTable[i], logTable, expTable, fieldSize));

                generatorData[0] = Multiply(generatorData[0], expTable[i], logTable, expTable, fieldSize);
            }

            short[] finalData = new short[eccCount + 1];

            for (i = 0; i < dataLength; i++)
            {
                errpos = finalData[0] ^ data[i];
                for (j = 0; j < eccCount; j++)
                    finalData[j] = (short)(finalData[j + 1] ^ Multiply(errpos, generatorData[eccCount - j - 1], logTable, expTable, fieldSize));
            }
            return finalData;
        }
    }
}
