/*
 * Reads a measurement tag's fields from fixed offsets past the tag start: 32-bit integers plus one
 * XYZ triple.
 */
namespace Mivoza.Pdf.NetStandard
{
	internal class IccMeasurementTag : IccTag
	{
		internal IccXyzNumber sessionHeader;

		internal int nameCollection;
		
		internal int propStoreHeader;
		
		internal int activeWrapper;

		internal int rootCancel;
		
		internal int reserved;

		internal int typeSignature;
		
		protected internal IccMeasurementTag(int tag, byte[] data, int offset) : base(tag, data, offset, offset + 8)
		{
			// Several fields come from the same bytes: reserved, rootCancel, nameCollection and
			// activeWrapper are all read at offset+4, where sessionHeader also starts, and
			// propStoreHeader at offset+12.
			this.typeSignature = IccByteConverter.ReadInt32(data, offset);
			this.reserved = IccByteConverter.ReadInt32(data, offset + 4);
			this.rootCancel = IccByteConverter.ReadInt32(data, offset + 4);
			this.sessionHeader = IccByteConverter.ReadXyzNumber(data, offset + 4);
			this.propStoreHeader = IccByteConverter.ReadInt32(data, offset + 12);
			this.nameCollection = IccByteConverter.ReadInt32(data, offset + 4);
			this.activeWrapper = IccByteConverter.ReadInt32(data, offset + 4);
		}
	}
}
