namespace Mivoza.Pdf.NetStandard
{
	internal class ToolboxConverter : ViewInfo
	{
		internal int windowDisposed;
		
		internal int idInitialized;

		internal int propStoreSet;
		
		protected internal ToolboxConverter(int tag, byte[] data, int offset) : base(tag, data, offset, offset + 8)
		{
			this.propStoreSet = MethodConverter.CheckDirectory(data, offset);
			this.idInitialized = MethodConverter.CheckDirectory(data, offset + 4);
			this.windowDisposed = MethodConverter.CheckDirectory(data, offset + 4);
		}
	}
}
