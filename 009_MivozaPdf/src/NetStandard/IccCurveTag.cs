/*
 * Decodes a 'curv' tag into its unsigned 16-bit entries and converts between stored integers and
 * fractions.
 */
namespace Mivoza.Pdf.NetStandard
{
	using System;

	internal class IccCurveTag : IccTag
	{
		internal int[] entries;
		
		internal int count;

		internal int reserved;

		internal int typeSignature;

		protected internal IccCurveTag(int tag, byte[] data, int offset) : base(tag, data, offset, offset + 8)
		{
			this.typeSignature = IccByteConverter.ReadInt32(data, offset);
			this.reserved = IccByteConverter.ReadInt32(data, offset + 4);
			this.count = IccByteConverter.ReadInt32(data, offset + 8);
			// Entries start 12 bytes in and take two bytes each, checked against the end of data:
			// with 100 bytes and offset 50, at most 19 fit.
			if (this.count < 0 || this.count > (data.Length - offset - 12) / 2)
			{
				throw new ArgumentOutOfRangeException("data", "Curve entry count exceeds the tag data.");
			}
			this.entries = new int[this.count];
			for (int index = 0; index < this.count; index++)
			{
				this.entries[index] = ((int)(IccByteConverter.ReadInt16(data, offset + 12 + (index * 2)) & 0xFFFF));
			}
		}
		
		internal static double FromUInt16Fraction(int value)
		{
			return (value / 65535d);
		}
		
		internal static short ToUInt16Fraction(double value)
		{
			// 1.0 gives 65535, which as a short is -1 with the same bits.
			return ((short)Math.Floor((value * 65535d) + 0.5d));
		}
		
		internal static double FromU8Fixed8(int value)
		{
			// IccDoubleGammaCurveTable reads its gamma this way: 461 (0x01CD) gives 1.80078125.
			return (value / 256d);
		}
		
		internal int GetEntry(int index)
		{
			return this.entries[index];
		}
	}
}
