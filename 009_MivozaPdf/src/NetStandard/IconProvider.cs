namespace Mivoza.Pdf.NetStandard
{
	internal class IconProvider : ViewInfo
	{
		internal BookmarkStream nameHandle;
		
		internal BookmarkStream firstWrapper;

		internal int activeWrapper;
		
		internal int idInitialized;

		internal int propStoreSet;
		
		protected internal IconProvider(int tag, byte[] data, int offset) : base(tag, data, offset, offset + 8)
		{
			this.propStoreSet = MethodConverter.CheckDirectory(data, offset);
			this.idInitialized = MethodConverter.CheckDirectory(data, offset + 4);
			this.nameHandle = MethodConverter.ReduceTemplate(data, offset + 4);
			this.firstWrapper = MethodConverter.ReduceTemplate(data, offset + 12);
			this.activeWrapper = MethodConverter.CheckDirectory(data, offset + 12);
		}
	}
}
