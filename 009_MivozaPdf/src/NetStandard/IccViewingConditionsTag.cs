/*
 * Reads a viewing-conditions tag from fixed offsets past the tag start: a type signature, a
 * reserved word, two XYZ triples and an illuminant type word.
 */
namespace Mivoza.Pdf.NetStandard
{
	internal class IccViewingConditionsTag : IccTag
	{
		internal IccXyzNumber illuminant;
		
		internal IccXyzNumber surround;

		internal int illuminantType;
		
		internal int reserved;

		internal int typeSignature;
		
		protected internal IccViewingConditionsTag(int tag, byte[] data, int offset) : base(tag, data, offset, offset + 8)
		{
			this.typeSignature = IccByteConverter.ReadInt32(data, offset);
			this.reserved = IccByteConverter.ReadInt32(data, offset + 4);
			this.illuminant = IccByteConverter.ReadXyzNumber(data, offset + 4);
			this.surround = IccByteConverter.ReadXyzNumber(data, offset + 12);
			// This read starts at offset+12, the same position where the surround triple begins.
			this.illuminantType = IccByteConverter.ReadInt32(data, offset + 12);
		}
	}
}
