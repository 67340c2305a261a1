namespace Mivoza.Pdf.NetStandard
{
	internal abstract class PackageOptions
	{
		internal IccCurveTag variableMap;

		internal int idInitialized;
		
		protected internal PackageOptions(IccCurveTag source, int count)
		{
			this.variableMap = source;
			this.idInitialized = count;
		}
		
		protected internal static readonly string firstWindow = System.Environment.NewLine;
	}
}
