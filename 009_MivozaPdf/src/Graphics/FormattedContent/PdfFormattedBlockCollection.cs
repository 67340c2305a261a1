/*
 * Ordered list of formatted blocks that only this assembly can construct.
 */
using System.Collections.ObjectModel;

namespace Mivoza.Pdf.Graphics.FormattedContent
{
	public class PdfFormattedBlockCollection : Collection<PdfFormattedBlock>
	{
		internal PdfFormattedBlockCollection()
		{
		}
	}
}
