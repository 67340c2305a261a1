/*
 * Converts bytes to Data Matrix ASCII codewords, packing digit pairs into one codeword and
 * escaping bytes of 127 and above.
 */
using System.IO;
namespace Mivoza.Pdf.NetStandard
{
	internal class DataMatrixAsciiEncoder : DataMatrixEncoder
	{
		internal DataMatrixAsciiEncoder ()
		{
		}
		internal override byte[] Encode (byte[] data)
		{
			if (data == null)
			{
				return null;
			}
			MemoryStream output = new MemoryStream();
			for (int i = 0;i < data.Length;i++)
			{
				if (data[i] < 127)
				{
					bool digitPair = false;
					// Two adjacent digits become 130 plus their two-digit value, e.g. "42" gives
					// 172, consuming both bytes.
					if (data[i] >= 48 && data[i] <= 57 && i + 1 < data.Length && data[i + 1] >= 48 && data[i + 1] <= 57)
					{
						byte value = (byte)(130 + (data[i] - 48) * 10 + (data[i + 1] - 48));
						output.WriteByte(value);
						i++;
						digitPair = true;
					}
					if (!digitPair)
					{
						output.WriteByte((byte)(data[i] + 1));
					}
				}
				else
				{
					// Bytes of 127 and up become 235 then value - 127, e.g. 200 gives 235, 73.
					output.WriteByte(235);
					output.WriteByte((byte)((data[i] - 128) + 1));
				}
			}
			return output.ToArray();
		}
	}
}
