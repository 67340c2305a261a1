/*
 * Opens a PDF form from a stream and presents it to the parser as a document view whose tabs are
 * its pages, each wrapped in a PdfTab.
 */
namespace PDF.Parser.ParserControls
{
	using System.Collections.Generic;
	using System.IO;
	using System.Linq;
	using Interfaces;
	using Mivoza.Pdf;


	/// <summary>
	/// A PDF form as the parser's document view: the PDF document with one PdfTab per page.
	/// </summary>
	public class PdfControl : PdfFixedDocument, IDocView
	{
		public PdfControl( Stream stream ) : base( stream )
		{
			// Pages are wrapped only at construction, so a page added later appears in neither
			// PdfPages nor Tabs.
			PdfPages = Pages.Cast<PdfPage>().Select( p => new PdfTab( p ) ).ToList();
			Visible = true;
		}


		public List<PdfTab> PdfPages { get; }

		/// <summary>
		/// Tabs builds a new list on each call; adding to it or removing from it leaves PdfPages
		/// unchanged.
		/// </summary>
		public List<IParserContainerControl> Tabs => PdfPages.Cast<IParserContainerControl>().ToList();

		public string Name { get; set; }
		public string FieldName => Name;
		public bool Mandatory { get; set; }
		public int RowConfig { get; set; }
		public FieldType FieldType => FieldType.Template;
		public bool ReadOnly { get; set; }
		public int FieldWidth { get; set; }
		public bool Visible { get; set; }
		public object FieldTag { get; set; }


		public List<IParserField> GetAllFields()
		{
			return PdfPages.SelectMany( p => p.GetAllFields() ).ToList();
		}


		public List<IParserField> GetNextLevelFields()
		{
			return PdfPages.Cast<IParserField>().ToList();
		}
	}
}
