/*
 * After the base constructor runs, reads three 32-bit signed values at offsets 8, 12 and 16 into
 * the long fields x, y and z.
 */
namespace Mivoza.Pdf.NetStandard
{
	internal class SymbolQueue : IccXyzTag
	{
		internal long z;

		internal long y;
		
		internal long x;
		
		protected internal SymbolQueue(int tag, byte[] data, int offset, int end) : base(tag, data, offset, end)
		{
			this.x = IccByteConverter.ReadInt32(data, offset + 8);
			this.y = IccByteConverter.ReadInt32(data, offset + 12); 
			this.z = IccByteConverter.ReadInt32(data, offset + 16);
		}
	}
}
