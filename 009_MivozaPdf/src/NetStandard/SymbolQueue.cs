namespace Mivoza.Pdf.NetStandard
{
	internal class SymbolQueue : SelectionQueue
	{
		internal long queryInstance;

		internal long messageInstance;
		
		internal long reasonEnabled;
		
		protected internal SymbolQueue(int tag, byte[] data, int offset, int end) : base(tag, data, offset, end)
		{
			this.reasonEnabled = MethodConverter.CheckDirectory(data, offset + 8);
			this.messageInstance = MethodConverter.CheckDirectory(data, offset + 12); 
			this.queryInstance = MethodConverter.CheckDirectory(data, offset + 16);
		}
	}
}
