namespace Mivoza.Pdf.NetStandard
{
	using System;
	
	internal class LineEventArgs : IccTag
	{
		internal byte[] generator;

		internal int idInitialized;

		internal int fontSet;
		
		internal int propStoreSet;
		
		protected internal LineEventArgs(int tag, byte[] data, int offset, int end) : base(tag, data, offset, end)
		{
			this.propStoreSet = IccByteConverter.ReadInt32(data, offset);
			offset += 4;
			this.idInitialized = IccByteConverter.ReadInt32(data, offset);
			offset += 4;
			
			this.fontSet = IccByteConverter.ReadInt32(data, offset);
			offset += 4;
			
			if (fontSet < 1 || fontSet - 1 > data.Length - offset)
			{
				throw new ArgumentOutOfRangeException("data", "Text length exceeds the tag data.");
			}
			
			this.generator = new byte[fontSet - 1];
			
			Array.Copy(data, offset, this.generator, 0, fontSet - 1);
		}
	}
}
