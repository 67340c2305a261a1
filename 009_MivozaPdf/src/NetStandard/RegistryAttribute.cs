/*
 * Reads two 32-bit header words, then copies the zero-terminated byte run that follows into
 * generator, leaving out the terminator.
 */
namespace Mivoza.Pdf.NetStandard
{
	using System;

	internal class RegistryAttribute : IccTag
	{
		internal byte[] generator;

		internal int idInitialized;

		internal int propStoreSet;
		
		protected internal RegistryAttribute(int tag, byte[] data, int offset, int end) : base(tag, data, offset, end)
		{
			this.propStoreSet = IccByteConverter.ReadInt32(data, offset);
			offset += 4;
			this.idInitialized = IccByteConverter.ReadInt32(data, offset);
			offset += 4;
			int length = 0;
			// A zero byte must occur before the array ends, or indexing runs past data and throws;
			// an immediate zero yields an empty array.
			while (data[offset + length] != 0)
			{
				length++;
			}
			this.generator = new byte[length];
			Array.Copy(data, offset, this.generator, 0, length);
		}
	}
}
