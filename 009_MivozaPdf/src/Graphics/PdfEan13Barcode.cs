namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// Represents EAN13 barcode.
	/// </summary>
	public class PdfEan13Barcode : PdfEanBarcode
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfEan13Barcode"/> class.
		/// </summary>
		public PdfEan13Barcode()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfEan13Barcode" /> class.
		/// </summary>
		/// <param name="data">The data to be encoded.</param>
		public PdfEan13Barcode(string data) : base(data)
		{
		}

		protected override void Initialize()
		{
			base.Initialize();

			// The check digit is kept with the data rather than set apart, and the 12 required
			// digits are split into two groups of six.
			this.separateCheckDigit = false;
			this.splitData = true;
			this.requiredLength = new int[] { 12 };
			this.groupEncodeCount = 6;
			this.groupDisplayCount = 6;
		}
	}
}
