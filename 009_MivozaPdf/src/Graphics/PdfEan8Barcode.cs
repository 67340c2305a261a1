using System.Text;

namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// Represents EAN8 barcode.
	/// </summary>
	public class PdfEan8Barcode : PdfEanBarcode
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="PdfEan8Barcode"/> class.
		/// </summary>
		public PdfEan8Barcode()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfEan8Barcode" /> class.
		/// </summary>
		/// <param name="data">The data to be encoded.</param>
		public PdfEan8Barcode(string data) : base(data)
		{
		}

		protected override void Initialize()
		{
			base.Initialize();

			// The data must be exactly 7 digits, encoded and shown in groups of four.
			this.separateCheckDigit = false;
			this.splitData = true;
			this.requiredLength = new int[] { 7 };
			this.groupEncodeCount = 4;
			this.groupDisplayCount = 4;
		}

		/// <summary>
		/// EAN-8 has no leading digit outside the bars, so nothing is printed there.
		/// </summary>
		protected override string GetFirstDigit()
		{
			return "";
		}

		protected override string GetDataToEncode(string originalData)
		{
			StringBuilder dataBuilder = new StringBuilder();

			// Assumes at least four characters. Each of the first four digits becomes its numeric
			// value as a char, so '3' becomes (char)3, which picks a different symbol table from
			// the plain digit characters after the middle symbol.
			for (int i = 0; i < 4; i++)
			{
				int result = originalData[i] - 48;

				dataBuilder.Append((char)result);
			}
			dataBuilder.Append(this.middleSymbol);
			// The characters after the first four are added unchanged, after the middle separator.
			dataBuilder.Append(originalData.Substring(4));

			return dataBuilder.ToString();
		}
	}
}
