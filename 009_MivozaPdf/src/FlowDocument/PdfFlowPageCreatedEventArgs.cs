namespace Mivoza.Pdf.FlowDocument
{
	/// <summary>
	/// Provides data for PageCreated event.
	/// </summary>
	public class PdfFlowPageCreatedEventArgs
		: PdfFlowPageEventArgs
	{
		private PdfFlowPageDefaults m_pageDefaults;



		/// <summary>
		/// The defaults object is handed over as given, so changes made through PageDefaults affect
		/// the instance the caller passed in, not a copy.
		/// </summary>
		internal PdfFlowPageCreatedEventArgs(PdfPage page, PdfFlowPageDefaults pageDefaults)
			: base(page)
		{
			m_pageDefaults = pageDefaults;
		}



		/// <summary>
		/// Gets a PdfFlowPageDefaults object that represents PdfFlowDocument page defaults that need to be set for each newly created page.
		/// </summary>
		public PdfFlowPageDefaults PageDefaults
		{
			get
			{
				return m_pageDefaults;
			}
		}



	}
}
