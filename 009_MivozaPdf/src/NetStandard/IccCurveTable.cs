/*
 * Base for curve tables built from an ICC curve tag: it holds the source curve and the number of
 * table entries.
 */
namespace Mivoza.Pdf.NetStandard
{
	internal abstract class IccCurveTable
	{
		internal IccCurveTag Curve;

		internal int Count;
		
		protected internal IccCurveTable(IccCurveTag source, int count)
		{
			this.Curve = source;
			this.Count = count;
		}
		
		protected internal static readonly string NewLine = System.Environment.NewLine;
	}
}
