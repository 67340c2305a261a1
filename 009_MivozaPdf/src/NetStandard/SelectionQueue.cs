namespace Mivoza.Pdf.NetStandard
{
	using System;
	using System.IO;
	
	internal class SelectionQueue : IccTag
	{
		internal long queryInstance;

		internal long messageInstance;
		
		internal long reasonEnabled;
		
		protected internal SelectionQueue(int tag, byte[] data, int offset, int end) : base(tag, data, offset, end)
		{
			this.queryInstance = IccByteConverter.ReadInt32(data, offset + 8);
			this.messageInstance = IccByteConverter.ReadInt32(data, offset + 12);
			this.reasonEnabled = IccByteConverter.ReadInt32(data, offset + 16);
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
			byte[] first = IccByteConverter.ToBigEndianBytes(this.queryInstance);
			byte[] second = IccByteConverter.ToBigEndianBytes(this.messageInstance);
			byte[] third = IccByteConverter.ToBigEndianBytes(this.reasonEnabled);

			stream.Write(first, 0, 4);
			stream.Write(second, 0, 4);
			stream.Write(third, 0, 4);
		}
	}
}
