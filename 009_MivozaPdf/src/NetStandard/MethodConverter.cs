namespace Mivoza.Pdf.NetStandard
{
	/// <summary>
	/// Reads the big-endian numbers and the composite header fields of an ICC colour profile.
	/// </summary>
	internal static class MethodConverter
	{
		internal static int CheckDirectory(byte[] data, int offset)
		{
			return (data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3];
		}

		internal static short AllocateClient(byte[] data, int offset)
		{
			return (short)((data[offset] << 8) | data[offset + 1]);
		}

		internal static BookmarkStream ReduceTemplate(byte[] data, int offset)
		{
			return new BookmarkStream(CheckDirectory(data, offset), CheckDirectory(data, offset + 4), CheckDirectory(data, offset + 8));
		}

		internal static OutlineInfo CopyBookmark(byte[] data, int offset)
		{
			return new OutlineInfo(data[offset], data[offset + 1], data[offset + 2], data[offset + 3]);
		}

		internal static BuilderInfo ChangeImage(byte[] data, int offset)
		{
			int[] values = new int[6];
			for (int i = 0; i < values.Length; i++)
			{
				values[i] = AllocateClient(data, offset + (i * 2)) & 0xFFFF;
			}
			return new BuilderInfo(values);
		}

		internal static byte[] FindTextFile(long value)
		{
			return new byte[] { (byte)(value >> 24), (byte)(value >> 16), (byte)(value >> 8), (byte)value };
		}
	}
}
