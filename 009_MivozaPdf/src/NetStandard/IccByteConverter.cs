/*
 * Decodes big-endian integers and the version, date-time and XYZ fields of an ICC profile at given
 * byte offsets, and encodes a value back as four big-endian bytes.
 */
namespace Mivoza.Pdf.NetStandard
{
	/// <summary>
	/// Reads the big-endian numbers and the composite header fields of an ICC colour profile.
	/// </summary>
	internal static class IccByteConverter
	{
		internal static int ReadInt32(byte[] data, int offset)
		{
			// A first byte of 0x80 or more gives a negative int.
			return (data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
		}

		internal static short ReadInt16(byte[] data, int offset)
		{
			return (short)((data[offset] << 8) | data[offset + 1]);
		}

		internal static IccXyzNumber ReadXyzNumber(byte[] data, int offset)
		{
			return new IccXyzNumber(ReadInt32(data, offset), ReadInt32(data, offset + 4), ReadInt32(data, offset + 8));
		}

		internal static IccVersion ReadVersion(byte[] data, int offset)
		{
			return new IccVersion(data[offset], data[offset + 1], data[offset + 2], data[offset + 3]);
		}

		internal static IccDateTime ReadDateTime(byte[] data, int offset)
		{
			int[] values = new int[6];
			for (int i = 0; i < values.Length; i++)
			{
				// The mask turns each signed 16-bit read into a value from 0 to 65535, six of them
				// filling IccDateTime's 12 bytes.
				values[i] = ReadInt16(data, offset + (i * 2)) & 0xFFFF;
			}
			return new IccDateTime(values);
		}

		internal static byte[] ToBigEndianBytes(long value)
		{
			// Only the low 32 bits survive, so 0x100000002 writes as 00 00 00 02.
			return new byte[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
		}
	}
}
