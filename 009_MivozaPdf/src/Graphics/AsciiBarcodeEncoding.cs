using System.Collections.Generic;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Data Matrix ASCII encodation: two digits in one codeword (130 + value), other ASCII
    /// characters as value + 1, and bytes above 127 after an upper shift (235) as value - 127.
    /// </summary>
    internal class AsciiBarcodeEncoding : BarcodeEncoding
    {
        internal override byte[] EncodeData(byte[] data)
        {
            List<byte> codewords = new List<byte>();
            for (int i = 0; i < data.Length; i++)
            {
                byte b = data[i];
                if (IsDigit(b) && i + 1 < data.Length && IsDigit(data[i + 1]))
                {
                    codewords.Add((byte)(130 + (b - '0') * 10 + (data[i + 1] - '0')));
                    i++;
                }
                else if (b > 127)
                {
                    codewords.Add(235);
                    codewords.Add((byte)(b - 127));
                }
                else
                {
                    codewords.Add((byte)(b + 1));
                }
            }
            return codewords.ToArray();
        }

        private static bool IsDigit(byte b)
        {
            return b >= '0' && b <= '9';
        }
    }
}
