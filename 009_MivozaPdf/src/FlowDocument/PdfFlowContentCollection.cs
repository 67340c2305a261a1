using System.Collections.ObjectModel;

namespace Mivoza.Pdf.FlowDocument
{
	/// <summary>
	/// A list of flow contents.
	/// </summary>
	public class PdfFlowContentCollection : Collection<PdfFlowContent>
	{
	}
}
