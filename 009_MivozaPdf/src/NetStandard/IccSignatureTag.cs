/*
 * Decodes a 'sig ' tag by reading three 4-byte integers at offset, offset+4 and offset+8 of the
 * tag data.
 */
namespace Mivoza.Pdf.NetStandard
{
	internal class IccSignatureTag : IccTag
	{
		internal int reserved;

		internal int currentQuery;
		
		internal int typeSignature;

		/// <summary>
		/// IccTag.Create replaces the size of 8 set here with the size from the tag table.
		/// </summary>
		protected internal IccSignatureTag(int tag, byte[] data, int offset) : base(tag, data, offset, offset + 8)
		{
			this.typeSignature = IccByteConverter.ReadInt32(data, offset);
			this.reserved = IccByteConverter.ReadInt32(data, offset + 4);
			this.currentQuery = IccByteConverter.ReadInt32(data, offset + 8);
		}
	}
}
