namespace Mivoza.Pdf.NetStandard
{
	internal abstract class StreamSerializer : IccCurveTable
	{
		internal int propStoreSet;

		internal int[] windowDisposed;
		
		protected internal StreamSerializer(int count, int scale) : base(null, count)
		{
			this.windowDisposed = new int[count];
			this.propStoreSet = scale;
		}
		
		protected internal StreamSerializer(IccCurveTag source, int count, int scale) : base(source, count)
		{
			this.propStoreSet = scale;
			this.windowDisposed = new int[count];
		}
		
		internal static StreamSerializer OrderCondition(IccCurveTag source, int count, int scale)
		{
			if (source.count == 1)
			{
				return new IccIntGammaCurveTable(source, count, scale);
			}
			return new IccIntSampledCurveTable(source, count, scale);
		}
		
		internal int BatchBuildPlugin(int index)
		{
			return this.windowDisposed[index];
		}
	}
}
