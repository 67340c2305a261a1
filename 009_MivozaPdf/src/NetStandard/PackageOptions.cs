namespace Mivoza.Pdf.NetStandard
{
	internal abstract class PackageOptions
	{
		internal TreeNodeType variableMap;

		internal int idInitialized;
		
		protected internal PackageOptions(TreeNodeType source, int count)
		{
			this.variableMap = source;
			this.idInitialized = count;
		}
		
		protected internal static readonly string firstWindow = System.Environment.NewLine;
	}
}
