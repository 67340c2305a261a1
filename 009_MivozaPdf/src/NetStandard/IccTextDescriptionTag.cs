/*
 * Decodes a 'desc' tag and keeps its ASCII description bytes.
 */
namespace Mivoza.Pdf.NetStandard
{
	using System;
	
	internal class IccTextDescriptionTag : IccTag
	{
		internal byte[] asciiDescription;

		internal int reserved;

		internal int asciiCount;
		
		internal int typeSignature;
		
		protected internal IccTextDescriptionTag(int tag, byte[] data, int offset, int end) : base(tag, data, offset, end)
		{
			this.typeSignature = IccByteConverter.ReadInt32(data, offset);
			offset += 4;
			this.reserved = IccByteConverter.ReadInt32(data, offset);
			offset += 4;
			
			this.asciiCount = IccByteConverter.ReadInt32(data, offset);
			offset += 4;
			
			// asciiCount includes a final byte that is not copied, so a count of 5 copies 4 bytes.
			// A count below 1, or one that runs past the end of data, throws.
			if (asciiCount < 1 || asciiCount - 1 > data.Length - offset)
			{
				throw new ArgumentOutOfRangeException("data", "Text length exceeds the tag data.");
			}
			
			this.asciiDescription = new byte[asciiCount - 1];
			
			Array.Copy(data, offset, this.asciiDescription, 0, asciiCount - 1);
		}
	}
}
