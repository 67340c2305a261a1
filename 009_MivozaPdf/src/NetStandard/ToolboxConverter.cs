namespace Mivoza.Pdf.NetStandard
{
	internal class ToolboxConverter : IccTag
	{
		internal int windowDisposed;
		
		internal int idInitialized;

		internal int propStoreSet;
		
		protected internal ToolboxConverter(int tag, byte[] data, int offset) : base(tag, data, offset, offset + 8)
		{
			this.propStoreSet = IccByteConverter.ReadInt32(data, offset);
			this.idInitialized = IccByteConverter.ReadInt32(data, offset + 4);
			this.windowDisposed = IccByteConverter.ReadInt32(data, offset + 4);
		}
	}
}
