/*
 * Writes and reads back PKCS#7-style padding, in which every pad byte holds the pad length.
 */
namespace Mivoza.Pdf.NetStandard
{
    class Pkcs7Padding
    {
        public Pkcs7Padding()
        {
        }

        /// <summary>
        /// Writes the number of bytes from start to the end of the array into each of those bytes.
        /// A 32-byte array padded from index 27 gets five bytes of 5, and 5 is returned.
        /// </summary>
        internal int AddPadding(byte[] seed, int start)
        {
            byte size = (byte)(seed.Length - start);
            for (; start < seed.Length; start++)
            {
                seed[start] = size;
            }
            return size;
        }

        internal int PadCount(byte[] data)
        {
            // Uses the last byte as the pad count when it is below the array length; otherwise the
            // whole array counts as padding.
            int num = (int)(data[data.Length - 1] & byte.MaxValue);
            if (num < data.Length)
            {
                for (int i = 1; i <= num; i++)
                {
                    if ((int)data[data.Length - i] != num)
                    {
                        num = data.Length - i;
                    }
                }
            }
            else
            {
                num = data.Length;
            }
            return num;
        }
    }
}
