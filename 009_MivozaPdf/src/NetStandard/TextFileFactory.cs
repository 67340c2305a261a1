namespace Mivoza.Pdf.NetStandard
{
	internal class TextFileFactory : IccTag
	{
		internal int idInitialized;

		internal int currentQuery;
		
		internal int propStoreSet;

		protected internal TextFileFactory(int tag, byte[] data, int offset) : base(tag, data, offset, offset + 8)
		{
			this.propStoreSet = IccByteConverter.ReadInt32(data, offset);
			this.idInitialized = IccByteConverter.ReadInt32(data, offset + 4);
			this.currentQuery = IccByteConverter.ReadInt32(data, offset + 4);
		}
	}
}
