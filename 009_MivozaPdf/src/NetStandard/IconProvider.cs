namespace Mivoza.Pdf.NetStandard
{
	internal class IconProvider : IccTag
	{
		internal IccXyzNumber nameHandle;
		
		internal IccXyzNumber firstWrapper;

		internal int activeWrapper;
		
		internal int idInitialized;

		internal int propStoreSet;
		
		protected internal IconProvider(int tag, byte[] data, int offset) : base(tag, data, offset, offset + 8)
		{
			this.propStoreSet = IccByteConverter.ReadInt32(data, offset);
			this.idInitialized = IccByteConverter.ReadInt32(data, offset + 4);
			this.nameHandle = IccByteConverter.ReadXyzNumber(data, offset + 4);
			this.firstWrapper = IccByteConverter.ReadXyzNumber(data, offset + 12);
			this.activeWrapper = IccByteConverter.ReadInt32(data, offset + 12);
		}
	}
}
