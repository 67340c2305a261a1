/*
 * Encodes digits in MSI Plessey form, with no gap between characters, separate start and stop
 * patterns, and a check value computed from the digits with cycling weights modulo 11.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics
{
	public class PdfMsiPlesseyBarcode : Pdf1DBarcode
	{
		public PdfMsiPlesseyBarcode()
		{
		}

		public PdfMsiPlesseyBarcode(string data) : base(data)
		{
		}

		protected override void Initialize()
		{
			this.startSymbol = (char)0xfe; // Start
			this.stopSymbol = (char)0xff; // Stop
			
			this.enableCheckSum = true;
			this.allowedSymbols = "0123456789";

            // With a zero gap, consecutive characters are drawn back to back.
            this.intercharacterGapSize = 0.0;

			// Each digit is four element pairs, one per bit of its value starting from the most
			// significant bit. A (1, 2) pair stands for 0 and a (2, 1) pair for 1, so '9' reads
			// 1001.
			this.symbolTable['0'] = new BarcodeSymbol('0', 0, new byte[] { 1, 2, 1, 2, 1, 2, 1, 2 });
			this.symbolTable['1'] = new BarcodeSymbol('1', 1, new byte[] { 1, 2, 1, 2, 1, 2, 2, 1 });
			this.symbolTable['2'] = new BarcodeSymbol('2', 2, new byte[] { 1, 2, 1, 2, 2, 1, 1, 2 });
			this.symbolTable['3'] = new BarcodeSymbol('3', 3, new byte[] { 1, 2, 1, 2, 2, 1, 2, 1 });
			this.symbolTable['4'] = new BarcodeSymbol('4', 4, new byte[] { 1, 2, 2, 1, 1, 2, 1, 2 });
			this.symbolTable['5'] = new BarcodeSymbol('5', 5, new byte[] { 1, 2, 2, 1, 1, 2, 2, 1 });
			this.symbolTable['6'] = new BarcodeSymbol('6', 6, new byte[] { 1, 2, 2, 1, 2, 1, 1, 2 });
			this.symbolTable['7'] = new BarcodeSymbol('7', 7, new byte[] { 1, 2, 2, 1, 2, 1, 2, 1 });
			this.symbolTable['8'] = new BarcodeSymbol('8', 8, new byte[] { 2, 1, 1, 2, 1, 2, 1, 2 });
			this.symbolTable['9'] = new BarcodeSymbol('9', 9, new byte[] { 2, 1, 1, 2, 1, 2, 2, 1 });

			this.symbolTable['\xfe'] = new BarcodeSymbol('\xfe', 0, new byte[] { 2, 1 }); // start
			this.symbolTable['\xff'] = new BarcodeSymbol('\xff', 0, new byte[] { 1, 2, 1 }); // stop
		}

		protected internal override char[] GetCheckSumSymbols()
		{
			if (this.enableCheckSum)
			{
				char[] ds = new char[1];

				int odd = 0;
				int mod = 2;
				// Weights run 2, 3, … 7 from the rightmost digit and then restart at 2. For "1234"
				// the sum is 4*2 + 3*3 + 2*4 + 1*5 = 30, the remainder is 8, and the check digit
				// is 11 - 8 = 3.
				for (int i = this.data.Length - 1; i >= 0; i--)
				{
					int k = this.data[i] - 48;
					odd += k*mod;

					mod++;

					if (mod > 7)
					{
						mod = 2;
					}
				}

				if (odd % 11 == 0)
				{
					ds[0] = (char) 48;
				}
				else if (odd % 11 == 1)
				{
					// A check value of 10 is written as the two digits '1' and '0'.
					ds = new char[] { '1', '0' };
				}
				else
				{
					// Remainders from 2 to 10 give a single check digit from 9 down to 1.
					ds[0] = (char) (48 + (11 - (odd % 11)));
				}
				return ds;
			}
			return null;
		}
	}
}
