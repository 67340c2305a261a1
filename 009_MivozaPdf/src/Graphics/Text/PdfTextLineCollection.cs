namespace Mivoza.Pdf.Graphics.Text
{
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	/// <summary>
	/// Represents a read-only collection of text lines.
	/// </summary>
	public class PdfTextLineCollection : ReadOnlyCollection<PdfTextLine>
	{
		/// <summary>
		/// The collection wraps the given list as a read-only view. Callers can enumerate and index
		/// it but cannot add or remove lines.
		/// </summary>
		internal PdfTextLineCollection(IList<PdfTextLine> lines) : base(lines)
		{

		}
	}
}
