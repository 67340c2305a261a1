/*
 * Decodes a 'XYZ ' tag into one XYZ triple and writes it back as twelve big-endian bytes.
 */
namespace Mivoza.Pdf.NetStandard
{
	using System;
	using System.IO;
	
	internal class IccXyzTag : IccTag
	{
		internal long x;

		internal long y;
		
		internal long z;
		
		protected internal IccXyzTag(int tag, byte[] data, int offset, int end) : base(tag, data, offset, end)
		{
			// The triple starts after the 4-byte type signature and 4 reserved bytes, and each
			// value is sign-extended into the long.
			this.x = IccByteConverter.ReadInt32(data, offset + 8);
			this.y = IccByteConverter.ReadInt32(data, offset + 12);
			this.z = IccByteConverter.ReadInt32(data, offset + 16);
		}
		
		internal static long ToS15Fixed16(double value)
		{
			return ((long)Math.Floor((value * 65536d) + 0.5d));
		}
		
		internal static double FromS15Fixed16(long value)
		{
			return (value / 65536d);
		}
		
		internal virtual void WriteXyz(Stream stream)
		{
			// ToBigEndianBytes keeps the low 32 bits, so a negative value read by the constructor
			// is written back as the same four bytes.
			byte[] first = IccByteConverter.ToBigEndianBytes(this.x);
			byte[] second = IccByteConverter.ToBigEndianBytes(this.y);
			byte[] third = IccByteConverter.ToBigEndianBytes(this.z);

			stream.Write(first, 0, 4);
			stream.Write(second, 0, 4);
			stream.Write(third, 0, 4);
		}
	}
}
