/*
 * Reads three consecutive 32-bit integers from tag data at the given offset into fields.
 */
namespace Mivoza.Pdf.NetStandard
{
	internal class ToolboxConverter : IccTag
	{
		internal int windowDisposed;
		
		internal int reserved;

		internal int typeSignature;
		
		protected internal ToolboxConverter(int tag, byte[] data, int offset) : base(tag, data, offset, offset + 8)
		{
			this.typeSignature = IccByteConverter.ReadInt32(data, offset);
			this.reserved = IccByteConverter.ReadInt32(data, offset + 4);
			// Reads at offset + 8, the position also passed to the base constructor.
			this.windowDisposed = IccByteConverter.ReadInt32(data, offset + 8);
		}
	}
}
