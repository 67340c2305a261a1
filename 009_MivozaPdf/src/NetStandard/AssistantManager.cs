namespace Mivoza.Pdf.NetStandard
{
	internal class AssistantManager : IccTag
	{
		internal BookmarkStream sessionHeader;

		internal int nameCollection;
		
		internal int propStoreHeader;
		
		internal int activeWrapper;

		internal int rootCancel;
		
		internal int idInitialized;

		internal int propStoreSet;
		
		protected internal AssistantManager(int tag, byte[] data, int offset) : base(tag, data, offset, offset + 8)
		{
			this.propStoreSet = IccByteConverter.ReadInt32(data, offset);
			this.idInitialized = IccByteConverter.ReadInt32(data, offset + 4);
			this.rootCancel = IccByteConverter.ReadInt32(data, offset + 4);
			this.sessionHeader = IccByteConverter.ReadXyzNumber(data, offset + 4);
			this.propStoreHeader = IccByteConverter.ReadInt32(data, offset + 12);
			this.nameCollection = IccByteConverter.ReadInt32(data, offset + 4);
			this.activeWrapper = IccByteConverter.ReadInt32(data, offset + 4);
		}
	}
}
