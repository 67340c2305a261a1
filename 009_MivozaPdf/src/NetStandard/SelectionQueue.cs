namespace Mivoza.Pdf.NetStandard
{
	using System;
	using System.IO;
	
	internal class SelectionQueue : ViewInfo
	{
		internal long queryInstance;

		internal long messageInstance;
		
		internal long reasonEnabled;
		
		protected internal SelectionQueue(int tag, byte[] data, int offset, int end) : base(tag, data, offset, end)
		{
			this.queryInstance = MethodConverter.CheckDirectory(data, offset + 8);
			this.messageInstance = MethodConverter.CheckDirectory(data, offset + 12);
			this.reasonEnabled = MethodConverter.CheckDirectory(data, offset + 16);
		}
		
		internal static long DetachVector(double value)
		{
			return ((long)Math.Floor((value * 65536d) + 0.5d));
		}
		
		internal static double ConnectNetwork(long value)
		{
			return (value / 65536d);
		}
		
		internal virtual void OpenPath(Stream stream)
		{
			byte[] first = MethodConverter.FindTextFile(this.queryInstance);
			byte[] second = MethodConverter.FindTextFile(this.messageInstance);
			byte[] third = MethodConverter.FindTextFile(this.reasonEnabled);

			stream.Write(first, 0, 4);
			stream.Write(second, 0, 4);
			stream.Write(third, 0, 4);
		}
	}
}
