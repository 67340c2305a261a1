/*
 * Encodes digits and capital letters as four-element height-modulated symbols, with '(' as the
 * start symbol and ')' as the stop symbol. Each symbol's number packs a row in its high byte and a
 * column in its low byte, each from 0 to 5. The check character sums rows and columns separately
 * modulo 6 and looks the pair up in checkSumTable, which holds the inverse mapping. PdfKixBarcode
 * and PdfSingaporePostBarcode build on this class.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics
{
    public class PdfRm4sccBarcode : PdfPostalBarcode
    {
		/// <summary>
		/// Row i, column j holds the character whose symbol number is i * 256 + j; for example,
		/// [1][0] is '5' (256) and [2][5] is 'A' (517). Changing a symbol number without changing
		/// this table breaks the check character. The trailing comments give each row index in
		/// binary.
		/// </summary>
		private char[][] checkSumTable;

		public PdfRm4sccBarcode()
        {
        }

        public PdfRm4sccBarcode(string data) : base(data)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();

            // 0x28 and 0x29 are '(' and ')', the keys of the start and stop entries at the end of
            // symbolTable.
            this.startSymbol = (char)0x28;
            this.stopSymbol = (char)0x29;
            this.enableCheckSum = true;

            this.allowedSymbols = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";

            this.checkSumTable = new char[][]
            {
                new char[] {'Z','U','V','W','X','Y'}, // 000
                new char[] {'5','0','1','2','3','4'}, // 001
                new char[] {'B','6','7','8','9','A'}, // 010
                new char[] {'H','C','D','E','F','G'}, // 011
                new char[] {'N','I','J','K','L','M'}, // 100
                new char[] {'T','O','P','Q','R','S'}  // 101
            };

            // The number passed second is row * 256 + column. '0' to '5' are row 1, '6' to 'B' row
            // 2, 'C' to 'H' row 3, 'I' to 'N' row 4, 'O' to 'T' row 5 and 'U' to 'Z' row 0; within
            // each group the columns run 1 to 5 and then 0. The four element values are drawn from
            // 0, 2, 3 and 6.
            this.symbolTable['0'] = new HeightModulatedBarcodeSymbol('0', 257, new byte[] { 0, 0, 2, 2 });
            this.symbolTable['1'] = new HeightModulatedBarcodeSymbol('1', 258, new byte[] { 0, 6, 3, 2 });
            this.symbolTable['2'] = new HeightModulatedBarcodeSymbol('2', 259, new byte[] { 0, 6, 2, 3 });
            this.symbolTable['3'] = new HeightModulatedBarcodeSymbol('3', 260, new byte[] { 6, 0, 3, 2 });
            this.symbolTable['4'] = new HeightModulatedBarcodeSymbol('4', 261, new byte[] { 6, 0, 2, 3 });
            this.symbolTable['5'] = new HeightModulatedBarcodeSymbol('5', 256, new byte[] { 6, 6, 3, 3 });
            this.symbolTable['6'] = new HeightModulatedBarcodeSymbol('6', 513, new byte[] { 0, 3, 6, 2 });
            this.symbolTable['7'] = new HeightModulatedBarcodeSymbol('7', 514, new byte[] { 0, 2, 0, 2 });
            this.symbolTable['8'] = new HeightModulatedBarcodeSymbol('8', 515, new byte[] { 0, 2, 6, 3 });
            this.symbolTable['9'] = new HeightModulatedBarcodeSymbol('9', 516, new byte[] { 6, 3, 0, 2 });
            this.symbolTable['A'] = new HeightModulatedBarcodeSymbol('A', 517, new byte[] { 6, 3, 6, 3 });
            this.symbolTable['B'] = new HeightModulatedBarcodeSymbol('B', 512, new byte[] { 6, 2, 0, 3 });
            this.symbolTable['C'] = new HeightModulatedBarcodeSymbol('C', 769, new byte[] { 0, 3, 2, 6 });
            this.symbolTable['D'] = new HeightModulatedBarcodeSymbol('D', 770, new byte[] { 0, 2, 3, 6 });
            this.symbolTable['E'] = new HeightModulatedBarcodeSymbol('E', 771, new byte[] { 0, 2, 2, 0 });
            this.symbolTable['F'] = new HeightModulatedBarcodeSymbol('F', 772, new byte[] { 6, 3, 3, 6 });
            this.symbolTable['G'] = new HeightModulatedBarcodeSymbol('G', 773, new byte[] { 6, 3, 2, 0 });
            this.symbolTable['H'] = new HeightModulatedBarcodeSymbol('H', 768, new byte[] { 6, 2, 3, 0 });
            this.symbolTable['I'] = new HeightModulatedBarcodeSymbol('I', 1025, new byte[] { 3, 0, 6, 2 });
            this.symbolTable['J'] = new HeightModulatedBarcodeSymbol('J', 1026, new byte[] { 3, 6, 0, 2 });
            this.symbolTable['K'] = new HeightModulatedBarcodeSymbol('K', 1027, new byte[] { 3, 6, 6, 3 });
            this.symbolTable['L'] = new HeightModulatedBarcodeSymbol('L', 1028, new byte[] { 2, 0, 0, 2 });
            this.symbolTable['M'] = new HeightModulatedBarcodeSymbol('M', 1029, new byte[] { 2, 0, 6, 3 });
            this.symbolTable['N'] = new HeightModulatedBarcodeSymbol('N', 1024, new byte[] { 2, 6, 0, 3 });
            this.symbolTable['O'] = new HeightModulatedBarcodeSymbol('O', 1281, new byte[] { 3, 0, 2, 6 });
            this.symbolTable['P'] = new HeightModulatedBarcodeSymbol('P', 1282, new byte[] { 3, 6, 3, 6 });
            this.symbolTable['Q'] = new HeightModulatedBarcodeSymbol('Q', 1283, new byte[] { 3, 6, 2, 0 });
            this.symbolTable['R'] = new HeightModulatedBarcodeSymbol('R', 1284, new byte[] { 2, 0, 3, 6 });
            this.symbolTable['S'] = new HeightModulatedBarcodeSymbol('S', 1285, new byte[] { 2, 0, 2, 0 });
            this.symbolTable['T'] = new HeightModulatedBarcodeSymbol('T', 1280, new byte[] { 2, 6, 3, 0 });
            this.symbolTable['U'] = new HeightModulatedBarcodeSymbol('U', 1, new byte[] { 3, 3, 6, 6 });
            this.symbolTable['V'] = new HeightModulatedBarcodeSymbol('V', 2, new byte[] { 3, 2, 0, 6 });
            this.symbolTable['W'] = new HeightModulatedBarcodeSymbol('W', 3, new byte[] { 3, 2, 6, 0 });
            this.symbolTable['X'] = new HeightModulatedBarcodeSymbol('X', 4, new byte[] { 2, 3, 0, 6 });
            this.symbolTable['Y'] = new HeightModulatedBarcodeSymbol('Y', 5, new byte[] { 2, 3, 6, 0 });
            this.symbolTable['Z'] = new HeightModulatedBarcodeSymbol('Z', 0, new byte[] { 2, 2, 0, 0 });
            // The start and stop symbols are a single element each: 3 for '(' and 2 for ')'.
            this.symbolTable['('] = new HeightModulatedBarcodeSymbol('(', 0, new byte[] { 3 });
            this.symbolTable[')'] = new HeightModulatedBarcodeSymbol(')', 0, new byte[] { 2 });
		}

		protected internal override char[] GetCheckSumSymbols()
		{
			if (this.enableCheckSum)
			{
				char[] ds = new char[1];
				int k1 = 0;
				int k2 = 0;

				for (int i = 0; i < this.data.Length; i++)
				{
                    HeightModulatedBarcodeSymbol symbolEntry = (HeightModulatedBarcodeSymbol) this.symbolTable[this.data[i]];
                    // Shifting right by 8 gives the row and masking with 0xff gives the column.
                    // For "AB" the rows sum to 2 + 2 = 4 and the columns to 5 + 0 = 5, and
                    // checkSumTable[4][5] is 'M' (1029 = 4 * 256 + 5).
                    k1 += symbolEntry.Value >> 8;
					k2 += symbolEntry.Value & 0xff;
				}

				k1 %= 6;
				k2 %= 6;

				// Both sums are reduced modulo 6 first, so the indices stay inside the 6 × 6 table
				// for any data length.
				ds[0] = checkSumTable[k1][k2];

				return ds;
			}
			return null;
		}
	}
}
