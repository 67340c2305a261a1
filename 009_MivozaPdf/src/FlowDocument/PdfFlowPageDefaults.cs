namespace Mivoza.Pdf.FlowDocument
{
	/// <summary>
	/// Size and margins of the pages a flow document creates (A4 with 36 point margins unless
	/// set).
	/// </summary>
	public class PdfFlowPageDefaults
	{
		public PdfFlowPageDefaults()
		{
			Width = 595;
			Height = 842;
			Margins = new PdfFlowContentMargins(36);
		}

		public double Width { get; set; }

		public double Height { get; set; }

		public PdfFlowContentMargins Margins { get; set; }
	}
}
