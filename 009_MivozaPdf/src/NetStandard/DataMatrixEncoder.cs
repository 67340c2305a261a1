/*
 * Encode returns null for any input, and the constructor sets no state.
 */
namespace Mivoza.Pdf.NetStandard
{
	internal class DataMatrixEncoder
	{
		public DataMatrixEncoder ()
		{
		}
		internal virtual byte[] Encode (byte[] data)
		{
			return null;
		}
	}
}
