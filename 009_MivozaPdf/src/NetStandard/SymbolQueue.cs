namespace Mivoza.Pdf.NetStandard
{
	internal class SymbolQueue : SelectionQueue
	{
		internal long queryInstance;

		internal long messageInstance;
		
		internal long reasonEnabled;
		
		protected internal SymbolQueue(int tag, byte[] data, int offset, int end) : base(tag, data, offset, end)
		{
			this.reasonEnabled = IccByteConverter.ReadInt32(data, offset + 8);
			this.messageInstance = IccByteConverter.ReadInt32(data, offset + 12); 
			this.queryInstance = IccByteConverter.ReadInt32(data, offset + 16);
		}
	}
}
