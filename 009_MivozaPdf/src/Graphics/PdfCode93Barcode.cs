/*
 * Encodes data as a Code 93 barcode on top of the shared one-dimensional barcode base. Initialize
 * sets the start and stop characters and the 43 accepted data characters, turns the checksum on,
 * and fills symbolTable with each character's numeric value and width pattern. GetCheckSumSymbols
 * reads those values to compute two modulo-47 check characters. The second check is computed over
 * the data plus the first, so the table must be filled before that method is called.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics
{
		public class PdfCode93Barcode : Pdf1DBarcode
		{
			public PdfCode93Barcode()
				: base()
			{
			}

			/// <summary>
			/// Chains to the parameterless constructor, so that constructor and its base chain run
			/// before Data is assigned.
			/// </summary>
			public PdfCode93Barcode(string data)
				: this()
			{
				this.Data = data;
			}

			protected override void Initialize()
			{
				this.startSymbol = '*';
				// The start and stop characters are kept outside allowedSymbols, and both have
				// their own table entries below.
				this.stopSymbol = 'ÿ';
				this.allowedSymbols = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ-. $/+%";
				this.enableCheckSum = true;
				this.intercharacterGapSize = 0.0;

				// Each entry holds the character, its value from 0 to 42 used in the checksum
				// sums, and six width entries that add up to 9; for '0', 1+3+1+1+1+2 = 9.
				this.symbolTable['0'] = new BarcodeSymbol('0', 0, new byte[] { 1, 3, 1, 1, 1, 2 });
				this.symbolTable['1'] = new BarcodeSymbol('1', 1, new byte[] { 1, 1, 1, 2, 1, 3 });
				this.symbolTable['2'] = new BarcodeSymbol('2', 2, new byte[] { 1, 1, 1, 3, 1, 2 });
				this.symbolTable['3'] = new BarcodeSymbol('3', 3, new byte[] { 1, 1, 1, 4, 1, 1 });
				this.symbolTable['4'] = new BarcodeSymbol('4', 4, new byte[] { 1, 2, 1, 1, 1, 3 });
				this.symbolTable['5'] = new BarcodeSymbol('5', 5, new byte[] { 1, 2, 1, 2, 1, 2 });
				this.symbolTable['6'] = new BarcodeSymbol('6', 6, new byte[] { 1, 2, 1, 3, 1, 1 });
				this.symbolTable['7'] = new BarcodeSymbol('7', 7, new byte[] { 1, 1, 1, 1, 1, 4 });
				this.symbolTable['8'] = new BarcodeSymbol('8', 8, new byte[] { 1, 3, 1, 2, 1, 1 });
				this.symbolTable['9'] = new BarcodeSymbol('9', 9, new byte[] { 1, 4, 1, 1, 1, 1 });
				this.symbolTable['A'] = new BarcodeSymbol('A', 10, new byte[] { 2, 1, 1, 1, 1, 3 });
				this.symbolTable['B'] = new BarcodeSymbol('B', 11, new byte[] { 2, 1, 1, 2, 1, 2 });
				this.symbolTable['C'] = new BarcodeSymbol('C', 12, new byte[] { 2, 1, 1, 3, 1, 1 });
				this.symbolTable['D'] = new BarcodeSymbol('D', 13, new byte[] { 2, 2, 1, 1, 1, 2 });
				this.symbolTable['E'] = new BarcodeSymbol('E', 14, new byte[] { 2, 2, 1, 2, 1, 1 });
				this.symbolTable['F'] = new BarcodeSymbol('F', 15, new byte[] { 2, 3, 1, 1, 1, 1 });
				this.symbolTable['G'] = new BarcodeSymbol('G', 16, new byte[] { 1, 1, 2, 1, 1, 3 });
				this.symbolTable['H'] = new BarcodeSymbol('H', 17, new byte[] { 1, 1, 2, 2, 1, 2 });
				this.symbolTable['I'] = new BarcodeSymbol('I', 18, new byte[] { 1, 1, 2, 3, 1, 1 });
				this.symbolTable['J'] = new BarcodeSymbol('J', 19, new byte[] { 1, 2, 2, 1, 1, 2 });
				this.symbolTable['K'] = new BarcodeSymbol('K', 20, new byte[] { 1, 3, 2, 1, 1, 1 });
				this.symbolTable['L'] = new BarcodeSymbol('L', 21, new byte[] { 1, 1, 1, 1, 2, 3 });
				this.symbolTable['M'] = new BarcodeSymbol('M', 22, new byte[] { 1, 1, 1, 2, 2, 2 });
				this.symbolTable['N'] = new BarcodeSymbol('N', 23, new byte[] { 1, 1, 1, 3, 2, 1 });
				this.symbolTable['O'] = new BarcodeSymbol('O', 24, new byte[] { 1, 2, 1, 1, 2, 2 });
				this.symbolTable['P'] = new BarcodeSymbol('P', 25, new byte[] { 1, 3, 1, 1, 2, 1 });
				this.symbolTable['Q'] = new BarcodeSymbol('Q', 26, new byte[] { 2, 1, 2, 1, 1, 2 });
				this.symbolTable['R'] = new BarcodeSymbol('R', 27, new byte[] { 2, 1, 2, 2, 1, 1 });
				this.symbolTable['S'] = new BarcodeSymbol('S', 28, new byte[] { 2, 1, 1, 1, 2, 2 });
				this.symbolTable['T'] = new BarcodeSymbol('T', 29, new byte[] { 2, 1, 1, 2, 2, 1 });
				this.symbolTable['U'] = new BarcodeSymbol('U', 30, new byte[] { 2, 2, 1, 1, 2, 1 });
				this.symbolTable['V'] = new BarcodeSymbol('V', 31, new byte[] { 2, 2, 2, 1, 1, 1 });
				this.symbolTable['W'] = new BarcodeSymbol('W', 32, new byte[] { 1, 1, 2, 1, 2, 2 });
				this.symbolTable['X'] = new BarcodeSymbol('X', 33, new byte[] { 1, 1, 2, 2, 2, 1 });
				this.symbolTable['Y'] = new BarcodeSymbol('Y', 34, new byte[] { 1, 2, 2, 1, 2, 1 });
				this.symbolTable['Z'] = new BarcodeSymbol('Z', 35, new byte[] { 1, 2, 3, 1, 1, 1 });
				this.symbolTable['-'] = new BarcodeSymbol('-', 36, new byte[] { 1, 2, 1, 1, 3, 1 });
				this.symbolTable['.'] = new BarcodeSymbol('.', 37, new byte[] { 3, 1, 1, 1, 1, 2 });
				this.symbolTable[' '] = new BarcodeSymbol(' ', 38, new byte[] { 3, 1, 1, 2, 1, 1 });
				this.symbolTable['$'] = new BarcodeSymbol('$', 39, new byte[] { 3, 2, 1, 1, 1, 1 });
				this.symbolTable['/'] = new BarcodeSymbol('/', 40, new byte[] { 1, 1, 2, 1, 3, 1 });
				this.symbolTable['+'] = new BarcodeSymbol('+', 41, new byte[] { 1, 1, 3, 1, 2, 1 });
				this.symbolTable['%'] = new BarcodeSymbol('%', 42, new byte[] { 2, 1, 1, 1, 3, 1 });
				// Start and stop both carry value 0. The stop pattern has a seventh width entry,
				// so its widths add up to 10 instead of 9.
				this.symbolTable['*'] = new BarcodeSymbol('*', 0, new byte[] { 1, 1, 1, 1, 4, 1 });
				this.symbolTable['ÿ'] = new BarcodeSymbol('ÿ', 0, new byte[] { 1, 1, 1, 1, 4, 1, 1 });
				// Values 43 to 46 lie outside allowedSymbols but inside the 0 to 46 range a
				// modulo-47 checksum can produce, so those results also have an entry in the
				// table.
				this.symbolTable['û'] = new BarcodeSymbol('û', 43, new byte[] { 1, 2, 1, 2, 2, 1 });
				this.symbolTable['ü'] = new BarcodeSymbol('ü', 44, new byte[] { 3, 1, 2, 1, 1, 1 });
				this.symbolTable['ý'] = new BarcodeSymbol('ý', 45, new byte[] { 3, 1, 1, 1, 2, 1 });
				this.symbolTable['þ'] = new BarcodeSymbol('þ', 46, new byte[] { 1, 2, 2, 2, 1, 1 });
			}

			/// <summary>
			/// Returns null when checksums are disabled. Otherwise it returns a two-element array
			/// holding the C and then the K check character; a slot stays '\0' when
			/// GetSymbolByValue finds no symbol for the computed value.
			/// </summary>
			protected internal override char[] GetCheckSumSymbols()
			{
				if (this.enableCheckSum)
				{
					char[] checkSumSymbols = new char[2];
					int checkSumValue = 0;

					// The sums run over the text returned by GetDataToEncode rather than over the
					// raw data field, so any expansion done there is what gets weighted.
					string data = this.GetDataToEncode(this.data);
					int dataLengh = data.Length;

					for (int i = 0; i < dataLengh; i++)
					{
						// Weights count from the rightmost character, cycling 1 to 20: the last
						// character gets 1, the twentieth from the end gets 20, and the
						// twenty-first gets 1 again. For AB, A (10) weighs 2 and B (11) weighs 1,
						// which gives 31. That stays 31 after modulo 47, the value of V.
						int weightedValue = (dataLengh - i) % 20;

						if (weightedValue == 0)
						{
							weightedValue = 20;
						}

						BarcodeSymbol wrapper = this.symbolTable[data[i]];

						if (wrapper != null)
						{
							checkSumValue += wrapper.Value * weightedValue;
						}
					}

					checkSumValue %= 47;

					char checkSumC = this.GetSymbolByValue(checkSumValue);

					if (checkSumC != '\0')
					{
						checkSumSymbols[0] = checkSumC;
						// The second check is computed over the data with the first check
						// character appended. If no first character was found, it is computed over
						// the data alone.
						data += checkSumC;
					}

					checkSumValue = 0;
					dataLengh = data.Length;

					for (int i = 0; i < dataLengh; i++)
					{
						// Same scheme, with weights cycling 1 to 15. Continuing the AB example
						// over ABV: 10*3 + 11*2 + 31*1 = 83, and 83 modulo 47 is 36, the value of
						// '-'.
						int weightedValue = (dataLengh - i) % 15;

						if (weightedValue == 0)
						{
							weightedValue = 15;
						}

						BarcodeSymbol wrapper = this.symbolTable[data[i]];

						if (wrapper != null)
						{
							checkSumValue += wrapper.Value * weightedValue;
						}
					}

					checkSumValue %= 47;

					char checkSumK = this.GetSymbolByValue(checkSumValue);

					if (checkSumK != '\0')
					{
						checkSumSymbols[1] = checkSumK;
					}

					return checkSumSymbols;
				}

				return null;
			}
		}
	}
