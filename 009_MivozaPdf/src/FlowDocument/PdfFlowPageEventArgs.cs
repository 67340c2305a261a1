using System;

namespace Mivoza.Pdf.FlowDocument
{
	/// <summary>
	/// Data of a flow document page event: the page.
	/// </summary>
	public class PdfFlowPageEventArgs : EventArgs
	{
		private PdfPage page;

		internal PdfFlowPageEventArgs(PdfPage page)
		{
			this.page = page;
		}

		public PdfPage Page
		{
			get { return page; }
		}
	}
}
