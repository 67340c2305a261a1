namespace Mivoza.Pdf.NetStandard
{
	internal class IccViewingConditionsTag : IccTag
	{
		internal IccXyzNumber nameHandle;
		
		internal IccXyzNumber firstWrapper;

		internal int activeWrapper;
		
		internal int reserved;

		internal int typeSignature;
		
		protected internal IccViewingConditionsTag(int tag, byte[] data, int offset) : base(tag, data, offset, offset + 8)
		{
			this.typeSignature = IccByteConverter.ReadInt32(data, offset);
			this.reserved = IccByteConverter.ReadInt32(data, offset + 4);
			this.nameHandle = IccByteConverter.ReadXyzNumber(data, offset + 4);
			this.firstWrapper = IccByteConverter.ReadXyzNumber(data, offset + 12);
			this.activeWrapper = IccByteConverter.ReadInt32(data, offset + 12);
		}
	}
}
