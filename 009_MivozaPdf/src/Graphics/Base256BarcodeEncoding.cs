using System.Collections.Generic;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Data Matrix Base 256 encodation: the latch codeword 231, a length field (one codeword up
    /// to 249 bytes, else two) and the bytes, the length and data codewords randomised with the
    /// 255-state algorithm by their position.
    /// </summary>
    internal class Base256BarcodeEncoding : BarcodeEncoding
    {
        internal override byte[] EncodeData(byte[] data)
        {
            List<byte> codewords = new List<byte>();
            codewords.Add(231);
            List<int> field = new List<int>();
            if (data.Length <= 249)
            {
                field.Add(data.Length);
            }
            else
            {
                field.Add(data.Length / 250 + 249);
                field.Add(data.Length % 250);
            }
            foreach (int value in field)
            {
                codewords.Add(Randomize255State(value, codewords.Count + 1));
            }
            foreach (byte b in data)
            {
                codewords.Add(Randomize255State(b, codewords.Count + 1));
            }
            return codewords.ToArray();
        }

        /// <summary>
        /// The 255-state randomising of a codeword at its 1-based position in the data.
        /// </summary>
        private static byte Randomize255State(int value, int position)
        {
            int pseudoRandom = ((149 * position) % 255) + 1;
            int result = value + pseudoRandom;
            return (byte)(result <= 255 ? result : result - 256);
        }
    }
}
