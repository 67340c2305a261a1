/*
 * Parses a curve-style tag: a 32-bit word at offset and offset+4, a 32-bit entry count at
 * offset+8, then that many 16-bit entries from offset+12, stored as unsigned values in
 * firstWindow. The static helpers only forward to IccCurveTag's fixed-point conversions, and
 * RebuildForm returns a stored raw entry by index.
 */
namespace Mivoza.Pdf.NetStandard
{
	using System;

	internal class ConfigManager : IccTag
	{
		internal int[] firstWindow;
		
		internal int variableMap;

		internal int idInitialized;

		internal int propStoreSet;

		protected internal ConfigManager(int tag, byte[] data, int offset) : base(tag, data, offset, offset + 8)
		{
			this.propStoreSet = IccByteConverter.ReadInt32(data, offset);
			this.idInitialized = IccByteConverter.ReadInt32(data, offset + 4);
			this.variableMap = IccByteConverter.ReadInt32(data, offset + 8);
			// Rejects a negative count or one larger than the 2-byte slots left after the 12-byte
			// header; e.g. data length 40 at offset 8 allows (40-8-12)/2 = 10 entries.
			if (this.variableMap < 0 || this.variableMap > (data.Length - offset - 12) / 2)
			{
				throw new ArgumentOutOfRangeException("data", "Curve entry count exceeds the tag data.");
			}
			this.firstWindow = new int[this.variableMap];
			for (int index = 0; index < this.variableMap; index++)
			{
				// Masking with 0xFFFF keeps each entry in 0..65535, so a signed read of -1 is
				// stored as 65535.
				this.firstWindow[index] = ((int)(IccByteConverter.ReadInt16(data, offset + 12 + (index * 2)) & 0xFFFF));
			}
		}
		
		internal static double DeletePackage(int value)
		{
			return IccCurveTag.FromUInt16Fraction(value);
		}
		
		internal static short ViewNetwork(int value)
		{
			return IccCurveTag.ToUInt16Fraction(value);
		}
		
		internal static double HideEditor(int value)
		{
			return IccCurveTag.FromU8Fixed8(value);
		}
		
		internal int RebuildForm(int index)
		{
			return this.firstWindow[index];
		}
	}
}
