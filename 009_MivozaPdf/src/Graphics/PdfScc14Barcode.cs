/*
 * Encodes 13 digits through the PdfCode128CBarcode encoder, preceded by the functionCode character
 * and "01" and followed by a weighted mod-10 check digit. The text shows "(01)", then the data and
 * the check digit.
 */
namespace Mivoza.Pdf.Graphics
{
	public class PdfScc14Barcode : PdfCode128CBarcode
	{
		public PdfScc14Barcode()
		{
		}

		public PdfScc14Barcode(string data) : base(data)
		{
		}

		protected override void Initialize()
		{
			base.Initialize();

			this.allowedSymbols = "0123456789";
			
			this.requiredLength = new int[] { 13 };
			this.showCheckSum = true;
			this.enableCheckSum = true;
		}

		protected internal override char[] GetCheckSumSymbols()
		{
			if (this.enableCheckSum)
			{
				char[] ds = new char[1];
				int odd = 0;

				bool mod = true;

				// Weights alternate 3 and 1, starting with 3 on the rightmost digit.
				// "1234567890123" gives 87 + 22 = 109, so the check digit is 10 - 9 = 1 and the
				// text reads "(01)12345678901231".
				for (int i = this.data.Length - 1; i >= 0; i--)
				{
					int num = mod ? 3 : 1;
					// Character value in string data
					int num2 = (this.data[i] - 48);
					odd += num2 * num;

					// Reverse mod value
					mod = !mod;
				}

				if (odd % 10 == 0)
				{
					ds[0] = (char) 48;
				}
				else
				{
					ds[0] = (char) (48 + (10 - (odd % 10)));
				}
				return ds;
			}
			return null;
		}

		protected override string GetBarcodeText()
		{
			string checkSumValue = "";
			if (this.showCheckSum)
			{
				char[] checkSum = GetCheckSumSymbols();
				if (checkSum != null)
				{
					checkSumValue = new string(checkSum[0], 1);
				}
			}

			return "(01)" + this.data + checkSumValue;
		}

		protected override string GetBarcodeSymbols()
		{
			string startSymbolString = (this.startSymbol == '\0' || !this.showStartStopCharacters) ? "" : new string(this.startSymbol, 1);
			string stopSymbolString = (this.stopSymbol == '\0' || !this.showStartStopCharacters) ? "" : new string(this.stopSymbol, 1);
			string functionCode = new string((char) 0xf0, 1);
			string checkSumString = new string(GetCheckSumSymbols()[0], 1);

			// The check digit goes into the symbol string whatever showCheckSum says; only the
			// start and stop characters depend on showStartStopCharacters and on being non-zero.
			return startSymbolString + functionCode + "01" + this.data + checkSumString + stopSymbolString;
		}
	}
}
