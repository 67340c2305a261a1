namespace Mivoza.Pdf.NetStandard
{
	internal class MemoryConverter
	{
		public MemoryConverter ()
		{
		}
		internal virtual byte[] RegisterGroup (byte[] data)
		{
			return null;
		}
	}
}
