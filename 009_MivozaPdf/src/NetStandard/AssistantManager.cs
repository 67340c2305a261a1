namespace Mivoza.Pdf.NetStandard
{
	internal class AssistantManager : ViewInfo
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
			this.propStoreSet = MethodConverter.CheckDirectory(data, offset);
			this.idInitialized = MethodConverter.CheckDirectory(data, offset + 4);
			this.rootCancel = MethodConverter.CheckDirectory(data, offset + 4);
			this.sessionHeader = MethodConverter.ReduceTemplate(data, offset + 4);
			this.propStoreHeader = MethodConverter.CheckDirectory(data, offset + 12);
			this.nameCollection = MethodConverter.CheckDirectory(data, offset + 4);
			this.activeWrapper = MethodConverter.CheckDirectory(data, offset + 4);
		}
	}
}
