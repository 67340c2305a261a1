namespace Mivoza.Pdf.NetStandard
{
	using System;
	using System.IO;
	
	internal class BookmarkStream
	{
		internal static readonly int firstWindow;

		internal int variableMap;
		
		internal int idInitialized;

		internal int propStoreSet;
		
		static BookmarkStream()
		{
			firstWindow = 12;
		}
		
		internal BookmarkStream(int first, int second, int third)
		{
			this.variableMap = first;
			this.idInitialized = second;
			this.propStoreSet = third;
		}
		
		internal static int ConnectPage(double value)
		{
			return ((int)Math.Floor((value * 65536d) + 0.5d));
		}
		
		internal static double OrderCondition(int value)
		{
			return (value / 65536d);
		}
		
		internal virtual void ReplaceComponent(Stream stream)
		{
			new BinaryWriter(stream).Write(this.variableMap);
			new BinaryWriter(stream).Write(this.idInitialized);
			new BinaryWriter(stream).Write(this.propStoreSet);
		}
	}
}
