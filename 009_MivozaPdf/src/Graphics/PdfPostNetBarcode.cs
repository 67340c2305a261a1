/*
 * Encodes 5, 9 or 11 digits plus a digit-sum check digit as height-modulated bars, five per digit,
 * with a one-bar '*' symbol as both start and stop.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics
{
	public class PdfPostNetBarcode : PdfPostalBarcode
	{
		public PdfPostNetBarcode()
		{
		}

		public PdfPostNetBarcode(string data) : base(data)
		{
		}

		protected override void Initialize()
		{
			base.Initialize();

			this.startSymbol = (char)0x2a;
            this.stopSymbol = (char)0x2a;
            this.enableCheckSum = true;

            // '00000'...'99999999999'
            this.allowedSymbols = "0123456789";
            // 5-Digit ZIP Code
            // 9-Digit ZIP+4 Code
            // 11-Digit ZIP+4 Code + 2 digit Delivery Point
            this.requiredLength = new int[] { 5, 9, 11 };

            // Each digit has exactly two elements of value 2 among its five, written as 1 in the
            // trailing bit strings, so every digit has the same mix of bar values.
            this.symbolTable['0'] = new HeightModulatedBarcodeSymbol('0', 0, new byte[] { 2, 2, 1, 1, 1 }); // 11000
			this.symbolTable['1'] = new HeightModulatedBarcodeSymbol('1', 1, new byte[] { 1, 1, 1, 2, 2 }); // 00011
			this.symbolTable['2'] = new HeightModulatedBarcodeSymbol('2', 2, new byte[] { 1, 1, 2, 1, 2 }); // 00101
			this.symbolTable['3'] = new HeightModulatedBarcodeSymbol('3', 3, new byte[] { 1, 1, 2, 2, 1 }); // 00110
			this.symbolTable['4'] = new HeightModulatedBarcodeSymbol('4', 4, new byte[] { 1, 2, 1, 1, 2 }); // 01001
			this.symbolTable['5'] = new HeightModulatedBarcodeSymbol('5', 5, new byte[] { 1, 2, 1, 2, 1 }); // 01010
			this.symbolTable['6'] = new HeightModulatedBarcodeSymbol('6', 6, new byte[] { 1, 2, 2, 1, 1 }); // 01100
			this.symbolTable['7'] = new HeightModulatedBarcodeSymbol('7', 7, new byte[] { 2, 1, 1, 1, 2 }); // 10001
			this.symbolTable['8'] = new HeightModulatedBarcodeSymbol('8', 8, new byte[] { 2, 1, 1, 2, 1 }); // 10010
			this.symbolTable['9'] = new HeightModulatedBarcodeSymbol('9', 9, new byte[] { 2, 1, 2, 1, 1 }); // 10100

            this.symbolTable['*'] = new HeightModulatedBarcodeSymbol('*', 0, new byte[] { 2 });
        }

		/// <summary>
		/// The digits are only summed, so the loop direction does not matter. The check digit lifts
		/// the sum to the next multiple of 10: "12345" sums to 15, giving 10 - 5 = 5, and a sum of
		/// 20 gives '0'. The other branch returns null when enableCheckSum is false.
		/// </summary>
		protected internal override char[] GetCheckSumSymbols()
		{
			if (this.enableCheckSum)
			{
				char[] ds = new char[1];
				int k = 0;

				for (int i = this.data.Length - 1; i >= 0; i--)
				{
					int num = this.data[i] - 48;
					k += num;
				}

				if (k % 10 == 0)
				{
					ds[0] = (char) 48;
				}
				else
				{
					ds[0] = (char) (48 + (10 - (k%10)));
				}
				return ds;
			}
			return null;
		}
	}
}
