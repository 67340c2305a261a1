/*
 * Integer counterpart of the double curve tables. It holds count values and a Scale, and Create
 * builds a gamma table for a one-entry curve and a sampled table otherwise.
 */
namespace Mivoza.Pdf.NetStandard
{
	internal abstract class IccIntCurveTable : IccCurveTable
	{
		internal int Scale;

		internal int[] Values;
		
		/// <summary>
		/// This constructor takes no source curve, so Curve stays null.
		/// </summary>
		protected internal IccIntCurveTable(int count, int scale) : base(null, count)
		{
			this.Values = new int[count];
			this.Scale = scale;
		}
		
		protected internal IccIntCurveTable(IccCurveTag source, int count, int scale) : base(source, count)
		{
			this.Scale = scale;
			this.Values = new int[count];
		}
		
		internal static IccIntCurveTable Create(IccCurveTag source, int count, int scale)
		{
			if (source.count == 1)
			{
				return new IccIntGammaCurveTable(source, count, scale);
			}
			return new IccIntSampledCurveTable(source, count, scale);
		}
		
		internal int GetValue(int index)
		{
			return this.Values[index];
		}
	}
}
