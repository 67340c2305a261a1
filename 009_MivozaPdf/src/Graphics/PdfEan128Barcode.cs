/*
 * Builds an EAN-128 barcode on top of the Code 128 parent. Its encoded data is the marker 'ð',
 * then the application identifier, then the data. Its caption shows the identifier in parentheses.
 * Initialize runs the parent setup and then replaces the start symbol, the allowed characters and
 * the symbol table entries with this class's own set. GetBarcodeSymbols builds the output in this
 * order: start character, marker, identifier, data, first check-sum character, stop character. The
 * identifier sits in one field that GetDataToEncode and GetBarcodeText read when called, so it can
 * be set after construction.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// Represents EAN128 barcode.
	/// </summary>
	public class PdfEan128Barcode : PdfCode128Barcode
	{
		/// <summary>
		/// Backs ApplicationIdentifier. It stays null until set, and the string concatenations
		/// below treat null as empty, so no identifier characters are written.
		/// </summary>
		private string logLength;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfEan128Barcode"/> class.
		/// </summary>
		public PdfEan128Barcode() : base() 
		{
			// Runs after the parent constructor, so it overrides whatever that constructor left in
			// isMixedBarcode.
			this.isMixedBarcode = false;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfEan128Barcode" /> class.
		/// </summary>
		/// <param name="data">The data to be encoded.</param>
		public PdfEan128Barcode(string data) : base(data)
		{
			// Clears the same flag as the parameterless constructor, so both ways of creating the
			// barcode behave alike.
			this.isMixedBarcode = false;
		}

		/// <summary>
		/// Gets or sets the application identifier for barcode.
		/// </summary>
		/// <value>The application identifier.</value>
		public string ApplicationIdentifier
		{
			get
			{
				return this.logLength;
			}
			set
			{
				// Stored without checks or formatting. The value is inserted verbatim after 'ð' in
				// the encoded data and between the parentheses of the caption.
				this.logLength = value;
			}
		}

		/// <summary>
		/// Runs the parent setup first, so the assignments here override the parent's start symbol,
		/// allowed characters and any symbol table entries with the same keys. Keys this method
		/// does not assign keep the parent's values.
		/// </summary>
		protected override void Initialize()
		{
			base.Initialize();
			// 'ý' has its own table entry near the end of this method.
			this.startSymbol = 'ý';
			this.allowedSymbols = " !\"#$%&\'()*+,-./0123456789:;<=>?@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\]^_`abcdefghijklmnopqrstuvwxyz{|}~\u007fðñòóô";
			this.symbolTable[' '] = new BarcodeSymbol(' ', 0, new byte[] { 2, 1, 2, 2, 2, 2 });
			this.symbolTable['!'] = new BarcodeSymbol('!', 1, new byte[] { 2, 2, 2, 1, 2, 2 });
			this.symbolTable['"'] = new BarcodeSymbol('"', 2, new byte[] { 2, 2, 2, 2, 2, 1 });
			this.symbolTable['#'] = new BarcodeSymbol('#', 3, new byte[] { 1, 2, 1, 2, 2, 3 });
			this.symbolTable['$'] = new BarcodeSymbol('$', 4, new byte[] { 1, 2, 1, 3, 2, 2 });
			this.symbolTable['%'] = new BarcodeSymbol('%', 5, new byte[] { 1, 3, 1, 2, 2, 2 });
			this.symbolTable['&'] = new BarcodeSymbol('&', 6, new byte[] { 1, 2, 2, 2, 1, 3 });
			this.symbolTable['\''] = new BarcodeSymbol('\'', 7, new byte[] { 1, 2, 2, 3, 1, 2 });
			this.symbolTable['('] = new BarcodeSymbol('(', 8, new byte[] { 1, 3, 2, 2, 1, 2 });
			this.symbolTable[')'] = new BarcodeSymbol(')', 9, new byte[] { 2, 2, 1, 2, 1, 3 });
			this.symbolTable['*'] = new BarcodeSymbol('*', 10, new byte[] { 2, 2, 1, 3, 1, 2 });
			this.symbolTable['+'] = new BarcodeSymbol('+', 11, new byte[] { 2, 3, 1, 2, 1, 2 });
			this.symbolTable[','] = new BarcodeSymbol(',', 12, new byte[] { 1, 1, 2, 2, 3, 2 });
			this.symbolTable['-'] = new BarcodeSymbol('-', 13, new byte[] { 1, 2, 2, 1, 3, 2 });
			this.symbolTable['.'] = new BarcodeSymbol('.', 14, new byte[] { 1, 2, 2, 2, 3, 1 });
			this.symbolTable['/'] = new BarcodeSymbol('/', 15, new byte[] { 1, 1, 3, 2, 2, 2 });
			this.symbolTable['0'] = new BarcodeSymbol('0', 16, new byte[] { 1, 2, 3, 1, 2, 2 });
			this.symbolTable['1'] = new BarcodeSymbol('1', 17, new byte[] { 1, 2, 3, 2, 2, 1 });
			this.symbolTable['2'] = new BarcodeSymbol('2', 18, new byte[] { 2, 2, 3, 2, 1, 1 });
			this.symbolTable['3'] = new BarcodeSymbol('3', 19, new byte[] { 2, 2, 1, 1, 3, 2 });
			this.symbolTable['4'] = new BarcodeSymbol('4', 20, new byte[] { 2, 2, 1, 2, 3, 1 });
			this.symbolTable['5'] = new BarcodeSymbol('5', 21, new byte[] { 2, 1, 3, 2, 1, 2 });
			this.symbolTable['6'] = new BarcodeSymbol('6', 22, new byte[] { 2, 2, 3, 1, 1, 2 });
			this.symbolTable['7'] = new BarcodeSymbol('7', 23, new byte[] { 3, 1, 2, 1, 3, 1 });
			this.symbolTable['8'] = new BarcodeSymbol('8', 24, new byte[] { 3, 1, 1, 2, 2, 2 });
			this.symbolTable['9'] = new BarcodeSymbol('9', 25, new byte[] { 3, 2, 1, 1, 2, 2 });
			this.symbolTable[':'] = new BarcodeSymbol(':', 26, new byte[] { 3, 2, 1, 2, 2, 1 });
			this.symbolTable[';'] = new BarcodeSymbol(';', 27, new byte[] { 3, 1, 2, 2, 1, 2 });
			this.symbolTable['<'] = new BarcodeSymbol('<', 28, new byte[] { 3, 2, 2, 1, 1, 2 });
			this.symbolTable['='] = new BarcodeSymbol('=', 29, new byte[] { 3, 2, 2, 2, 1, 1 });
			this.symbolTable['>'] = new BarcodeSymbol('>', 30, new byte[] { 2, 1, 2, 1, 2, 3 });
			this.symbolTable['?'] = new BarcodeSymbol('?', 31, new byte[] { 2, 1, 2, 3, 2, 1 });
			this.symbolTable['@'] = new BarcodeSymbol('@', 32, new byte[] { 2, 3, 2, 1, 2, 1 });
			this.symbolTable['A'] = new BarcodeSymbol('A', 33, new byte[] { 1, 1, 1, 3, 2, 3 });
			this.symbolTable['B'] = new BarcodeSymbol('B', 34, new byte[] { 1, 3, 1, 1, 2, 3 });
			this.symbolTable['C'] = new BarcodeSymbol('C', 35, new byte[] { 1, 3, 1, 3, 2, 1 });
			this.symbolTable['D'] = new BarcodeSymbol('D', 36, new byte[] { 1, 1, 2, 3, 1, 3 });
			this.symbolTable['E'] = new BarcodeSymbol('E', 37, new byte[] { 1, 3, 2, 1, 1, 3 });
			this.symbolTable['F'] = new BarcodeSymbol('F', 38, new byte[] { 1, 3, 2, 3, 1, 1 });
			this.symbolTable['G'] = new BarcodeSymbol('G', 39, new byte[] { 2, 1, 1, 3, 1, 3 });
			this.symbolTable['H'] = new BarcodeSymbol('H', 40, new byte[] { 2, 3, 1, 1, 1, 3 });
			this.symbolTable['I'] = new BarcodeSymbol('I', 41, new byte[] { 2, 3, 1, 3, 1, 1 });
			this.symbolTable['J'] = new BarcodeSymbol('J', 42, new byte[] { 1, 1, 2, 1, 3, 3 });
			this.symbolTable['K'] = new BarcodeSymbol('K', 43, new byte[] { 1, 1, 2, 3, 3, 1 });
			this.symbolTable['L'] = new BarcodeSymbol('L', 44, new byte[] { 1, 3, 2, 1, 3, 1 });
			this.symbolTable['M'] = new BarcodeSymbol('M', 45, new byte[] { 1, 1, 3, 1, 2, 3 });
			this.symbolTable['N'] = new BarcodeSymbol('N', 46, new byte[] { 1, 1, 3, 3, 2, 1 });
			this.symbolTable['O'] = new BarcodeSymbol('O', 47, new byte[] { 1, 3, 3, 1, 2, 1 });
			this.symbolTable['P'] = new BarcodeSymbol('P', 48, new byte[] { 3, 1, 3, 1, 2, 1 });
			this.symbolTable['Q'] = new BarcodeSymbol('Q', 49, new byte[] { 2, 1, 1, 3, 3, 1 });
			this.symbolTable['R'] = new BarcodeSymbol('R', 50, new byte[] { 2, 3, 1, 1, 3, 1 });
			this.symbolTable['S'] = new BarcodeSymbol('S', 51, new byte[] { 2, 1, 3, 1, 1, 3 });
			this.symbolTable['T'] = new BarcodeSymbol('T', 52, new byte[] { 2, 1, 3, 3, 1, 1 });
			this.symbolTable['U'] = new BarcodeSymbol('U', 53, new byte[] { 2, 1, 3, 1, 3, 1 });
			this.symbolTable['V'] = new BarcodeSymbol('V', 54, new byte[] { 3, 1, 1, 1, 2, 3 });
			this.symbolTable['W'] = new BarcodeSymbol('W', 55, new byte[] { 3, 1, 1, 3, 2, 1 });
			this.symbolTable['X'] = new BarcodeSymbol('X', 56, new byte[] { 3, 3, 1, 1, 2, 1 });
			this.symbolTable['Y'] = new BarcodeSymbol('Y', 57, new byte[] { 3, 1, 2, 1, 1, 3 });
			this.symbolTable['Z'] = new BarcodeSymbol('Z', 58, new byte[] { 3, 1, 2, 3, 1, 1 });
			this.symbolTable['['] = new BarcodeSymbol('[', 59, new byte[] { 3, 3, 2, 1, 1, 1 });
			this.symbolTable['\\'] = new BarcodeSymbol('\\', 60, new byte[] { 3, 1, 4, 1, 1, 1 });
			this.symbolTable[']'] = new BarcodeSymbol(']', 61, new byte[] { 2, 2, 1, 4, 1, 1 });
			this.symbolTable['^'] = new BarcodeSymbol('^', 62, new byte[] { 4, 3, 1, 1, 1, 1 });
			this.symbolTable['_'] = new BarcodeSymbol('_', 63, new byte[] { 1, 1, 1, 2, 2, 4 });
			this.symbolTable['`'] = new BarcodeSymbol('`', 64, new byte[] { 1, 1, 1, 4, 2, 2 });
			this.symbolTable['a'] = new BarcodeSymbol('a', 65, new byte[] { 1, 2, 1, 1, 2, 4 });
			this.symbolTable['b'] = new BarcodeSymbol('b', 66, new byte[] { 1, 2, 1, 4, 2, 1 });
			this.symbolTable['c'] = new BarcodeSymbol('c', 67, new byte[] { 1, 4, 1, 1, 2, 2 });
			this.symbolTable['d'] = new BarcodeSymbol('d', 68, new byte[] { 1, 4, 1, 2, 2, 1 });
			this.symbolTable['e'] = new BarcodeSymbol('e', 69, new byte[] { 1, 1, 2, 2, 1, 4 });
			this.symbolTable['f'] = new BarcodeSymbol('f', 70, new byte[] { 1, 1, 2, 4, 1, 2 });
			this.symbolTable['g'] = new BarcodeSymbol('g', 71, new byte[] { 1, 2, 2, 1, 1, 4 });
			this.symbolTable['h'] = new BarcodeSymbol('h', 72, new byte[] { 1, 2, 2, 4, 1, 1 });
			this.symbolTable['i'] = new BarcodeSymbol('i', 73, new byte[] { 1, 4, 2, 1, 1, 2 });
			this.symbolTable['j'] = new BarcodeSymbol('j', 74, new byte[] { 1, 4, 2, 2, 1, 1 });
			this.symbolTable['k'] = new BarcodeSymbol('k', 75, new byte[] { 2, 4, 1, 2, 1, 1 });
			this.symbolTable['l'] = new BarcodeSymbol('l', 76, new byte[] { 2, 2, 1, 1, 1, 4 });
			this.symbolTable['m'] = new BarcodeSymbol('m', 77, new byte[] { 4, 1, 3, 1, 1, 1 });
			this.symbolTable['n'] = new BarcodeSymbol('n', 78, new byte[] { 2, 4, 1, 1, 1, 2 });
			this.symbolTable['o'] = new BarcodeSymbol('o', 79, new byte[] { 1, 3, 4, 1, 1, 1 });
			this.symbolTable['p'] = new BarcodeSymbol('p', 80, new byte[] { 1, 1, 1, 2, 4, 2 });
			this.symbolTable['q'] = new BarcodeSymbol('q', 81, new byte[] { 1, 2, 1, 1, 4, 2 });
			this.symbolTable['r'] = new BarcodeSymbol('r', 82, new byte[] { 1, 2, 1, 2, 4, 1 });
			this.symbolTable['s'] = new BarcodeSymbol('s', 83, new byte[] { 1, 1, 4, 2, 1, 2 });
			this.symbolTable['t'] = new BarcodeSymbol('t', 84, new byte[] { 1, 2, 4, 1, 1, 2 });
			this.symbolTable['u'] = new BarcodeSymbol('u', 85, new byte[] { 1, 2, 4, 2, 1, 1 });
			this.symbolTable['v'] = new BarcodeSymbol('v', 86, new byte[] { 4, 1, 1, 2, 1, 2 });
			this.symbolTable['w'] = new BarcodeSymbol('w', 87, new byte[] { 4, 2, 1, 1, 1, 2 });
			this.symbolTable['x'] = new BarcodeSymbol('x', 88, new byte[] { 4, 2, 1, 2, 1, 1 });
			this.symbolTable['y'] = new BarcodeSymbol('y', 89, new byte[] { 2, 1, 2, 1, 4, 1 });
			this.symbolTable['z'] = new BarcodeSymbol('z', 90, new byte[] { 2, 1, 4, 1, 2, 1 });
			this.symbolTable['{'] = new BarcodeSymbol('{', 91, new byte[] { 4, 1, 2, 1, 2, 1 });
			this.symbolTable['|'] = new BarcodeSymbol('|', 92, new byte[] { 1, 1, 1, 1, 4, 3 });
			this.symbolTable['}'] = new BarcodeSymbol('}', 93, new byte[] { 1, 1, 1, 3, 4, 1 });
			this.symbolTable['~'] = new BarcodeSymbol('~', 94, new byte[] { 1, 3, 1, 1, 4, 1 });
			this.symbolTable['\u007f'] = new BarcodeSymbol('\u007f', 95, new byte[] { 1, 1, 4, 1, 1, 3 });
			this.symbolTable['ð'] = new BarcodeSymbol('ð', 102, new byte[] { 4, 1, 1, 1, 3, 1 });
			this.symbolTable['ñ'] = new BarcodeSymbol('ñ', 97, new byte[] { 4, 1, 1, 1, 1, 3 });
			this.symbolTable['ò'] = new BarcodeSymbol('ò', 96, new byte[] { 1, 1, 4, 3, 1, 1 });
			this.symbolTable['ó'] = new BarcodeSymbol('ó', 100, new byte[] { 1, 1, 4, 1, 3, 1 });
			this.symbolTable['ô'] = new BarcodeSymbol('ô', 98, new byte[] { 4, 1, 1, 3, 1, 1 });
			this.symbolTable['õ'] = new BarcodeSymbol('õ', 99, new byte[] { 1, 1, 3, 1, 4, 1 });
			this.symbolTable['ö'] = new BarcodeSymbol('ö', 101, new byte[] { 3, 1, 1, 1, 4, 1 });
			// The start symbol's entry. 'ý' is not in allowedSymbols and reaches the output
			// through GetBarcodeSymbols.
			this.symbolTable['ý'] = new BarcodeSymbol('ý', 104, new byte[] { 2, 1, 1, 2, 1, 4 });
			// 'ÿ' carries value -1 and a seven-element pattern, unlike the six-element entries
			// above.
			this.symbolTable['ÿ'] = new BarcodeSymbol('ÿ', -1, new byte[] { 2, 3, 3, 1, 1, 1, 2 });
		}

		protected override string GetDataToEncode(string originalData)
		{
			// Example: with ApplicationIdentifier "01" and input "12345", the result is
			// "ð0112345". With no identifier set, it is "ð12345".
			return "ð" + this.logLength + originalData;
		}

		protected override string GetBarcodeText()
		{
			var checkSum = "";
			// The check character is added to the caption only when showCheckSum is set and
			// GetCheckSumSymbols returns something.
			if (this.showCheckSum)
			{
				var checkSymbol = this.GetCheckSumSymbols();
				if (checkSymbol != null)
				{
					// Only the first check-sum character is shown.
					checkSum = new string(checkSymbol[0], 1);
				}
			}

			// Example: identifier "01", data "12345" and check character c give "(01)12345c".
			// Unlike the encoded form, the caption has no 'ð'.
			return "(" + this.logLength + ")" + this.data + checkSum;
		}

		protected override string GetBarcodeSymbols()
		{
			// The start character is left out when startSymbol is 0 or when
			// showStartStopCharacters is false.
			var start = (this.startSymbol == 0 || !this.showStartStopCharacters) ? "" : new string(this.startSymbol, 1);
			// The stop character is included only when stopSymbol is non-zero and
			// showStartStopCharacters is true, which mirrors the start rule.
			var stop = (this.stopSymbol != 0 && this.showStartStopCharacters) ? new string(this.stopSymbol, 1) : "";
			// Computed whether or not showCheckSum is set. Only the first check-sum character is
			// used.
			var check = new string(this.GetCheckSumSymbols()[0], 1);

			// The check character is joined to the data before GetDataToEncode adds 'ð' and the
			// identifier, so it lands after the data. Example: start 'ý', identifier "01", data
			// "12345" and check c give "ýð0112345c", followed by the stop character when one is
			// shown.
			return start + this.GetDataToEncode(data + check) + stop;
		}
	}
}
