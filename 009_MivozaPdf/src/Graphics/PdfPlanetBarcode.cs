/*
 * Encodes 11 or 13 digits plus a digit-sum check digit as height-modulated bars, five per digit. A
 * one-bar '*' symbol serves as both start and stop.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics
{
	public class PdfPlanetBarcode : PdfPostalBarcode
	{
		public PdfPlanetBarcode()
		{
		}

		public PdfPlanetBarcode(string data) : base(data)
		{
		}

		protected override void Initialize()
		{
			base.Initialize();

			this.startSymbol = (char)0x2a;
			this.stopSymbol = (char)0x2a;
			this.enableCheckSum = true;

			this.allowedSymbols = "0123456789";
            // Eleven or thirteen digits plus the check digit give twelve or fourteen. The data is
            // checked before the check digit is added, so eleven and thirteen are accepted.
            this.requiredLength = new int[] { 11, 13 };

			// Every digit has exactly three elements of value 2 and two of value 1. Each pattern
			// is the PostNet pattern for the same digit with 1 and 2 swapped; the trailing bit
			// strings write 2 as 1.
			this.symbolTable['0'] = new HeightModulatedBarcodeSymbol('0', 0, new byte[] { 1, 1, 2, 2, 2 }); // 00111
			this.symbolTable['1'] = new HeightModulatedBarcodeSymbol('1', 1, new byte[] { 2, 2, 2, 1, 1 }); // 11100
			this.symbolTable['2'] = new HeightModulatedBarcodeSymbol('2', 2, new byte[] { 2, 2, 1, 2, 1 }); // 11010
			this.symbolTable['3'] = new HeightModulatedBarcodeSymbol('3', 3, new byte[] { 2, 2, 1, 1, 2 }); // 11001
			this.symbolTable['4'] = new HeightModulatedBarcodeSymbol('4', 4, new byte[] { 2, 1, 2, 2, 1 }); // 10110
			this.symbolTable['5'] = new HeightModulatedBarcodeSymbol('5', 5, new byte[] { 2, 1, 2, 1, 2 }); // 10101
			this.symbolTable['6'] = new HeightModulatedBarcodeSymbol('6', 6, new byte[] { 2, 1, 1, 2, 2 }); // 10011
			this.symbolTable['7'] = new HeightModulatedBarcodeSymbol('7', 7, new byte[] { 1, 2, 2, 2, 1 }); // 01110
			this.symbolTable['8'] = new HeightModulatedBarcodeSymbol('8', 8, new byte[] { 1, 2, 2, 1, 2 }); // 01101
			this.symbolTable['9'] = new HeightModulatedBarcodeSymbol('9', 9, new byte[] { 1, 2, 1, 2, 2 }); // 01011

			this.symbolTable['*'] = new HeightModulatedBarcodeSymbol('*', 0, new byte[] { 2 });
		}

		/// <summary>
		/// The check digit makes the digit sum a multiple of 10. "12345678901" sums to 46, so the
		/// check digit is 10 - 6 = 4; a sum already divisible by 10 gives '0'. Returns null when
		/// enableCheckSum is off.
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
