/*
 * Packs a byte array of ASCII digits into codewords, one per pair of digits, each being the pair's
 * value from 0 to 99 plus 130, so "1234" gives 142 and 164; empty input returns an empty array.
 */
using System;

namespace Mivoza.Pdf.NetStandard
{
    internal class DataMatrixNumericEncoder:DataMatrixEncoder
    {
        internal DataMatrixNumericEncoder()
        {
        }

        internal override byte[] Encode(byte[] data)
        {
            if (data == null) return null;

            byte[] digits = data;
            // An odd count gets a leading '0', so "123" becomes "0123" and yields 131 and 153; the
            // positions in the exceptions below then count that added digit.
            if (digits.Length % 2 == 1)
            {
                digits = new byte[data.Length + 1];
                digits[0] = 48;
                Array.Copy(data, 0, digits, 1, data.Length);
            }
            byte[] codewords = new byte[digits.Length / 2];

            for (int i = 0; i < codewords.Length; i++)
            {
                // Bytes 48 to 57 are ASCII '0' to '9'; any other byte in either half of a pair
                // stops the encoding.
                if (digits[2 * i] < 48 || digits[2*i] > 57) throw new Pdf.Graphics.PdfBarcodeException("Data can not be encoded using DataMatrix Numeric encoding because it contains an invalid character in position " + (2 * i));
                if (digits[2 * i+1] < 48 || digits[2*i+1] > 57) throw new Pdf.Graphics.PdfBarcodeException("Data can not be encoded using DataMatrix Numeric encoding because it contains an invalid character in position " + (2 * i+1));
                
                codewords[i] = (byte)((digits[2*i] - 48)*10 + (digits[2*i+1] - 48) + 130);
            }
            return codewords;
        }
    }
}
