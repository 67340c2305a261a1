/*
 * Turns input text into a longer string for the Code 93 parent by swapping each character for one
 * or two characters from a lookup table. Initialize runs the parent setup, widens allowedSymbols
 * to the control characters and printable ASCII, and fills parentFilter. GetDataToEncode then
 * reads that table one input character at a time, so Initialize must have run before any data is
 * encoded. Space, digits and capital letters pass through unchanged. Other characters become a
 * prefix character ('û', 'ü', 'ý' or 'þ') followed by a capital letter.
 */
using System.Collections.Generic;
using System.Text;

namespace Mivoza.Pdf.Graphics
{
	/// <summary>
	/// Represents ExtendedCode93 barcode.
	/// </summary>
	public class PdfCode93ExtendedBarcode : PdfCode93Barcode
	{
		/// <summary>
		/// Maps each input character to the characters that replace it in the encoded string. A
		/// one-element array keeps the character as it is, and a two-element array gives a prefix
		/// character followed by a capital letter. The field is null until Initialize builds it,
		/// and GetDataToEncode is the only reader.
		/// </summary>
		private Dictionary<char, char[]> parentFilter;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfCode93ExtendedBarcode" /> class.
		/// </summary>
		public PdfCode93ExtendedBarcode()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfCode93ExtendedBarcode" /> class.
		/// </summary>
		/// <param name="data">The data to be encoded.</param>
		public PdfCode93ExtendedBarcode(string data) : base(data)
		{
		}

		protected override void Initialize()
		{
			// The parent setup runs first, so the assignments below replace any value the parent
			// gave allowedSymbols.
			base.Initialize();

			allowedSymbols = "\0\u0001\u0002\u0003\u0004\u0005\u0006\u0007\u0008\t\n\u000b\u000c\r\u000e\u000f\u0010\u0011\u0012\u0013\u0014\u0015\u0016\u0017\u0018\u0019\u001a\u001b\u001c\u001d\u001e\u001f !\"#$%&\'()*+,-./0123456789:;<=>?@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\]^_`abcdefghijklmnopqrstuvwxyz{|}~\u007f";

			// A new dictionary is built on each call, so calling Initialize again rebuilds the
			// table rather than adding to an old one.
			this.parentFilter = new Dictionary<char, char[]>();
			// \0 maps to 'ü' + 'U', not to the 'û' series that starts on the next entry.
			this.parentFilter['\0'] = new char[] { 'ü', 'U' };
			this.parentFilter['\u0001'] = new char[] { 'û', 'A' };
			this.parentFilter['\u0002'] = new char[] { 'û', 'B' };
			this.parentFilter['\u0003'] = new char[] { 'û', 'C' };
			this.parentFilter['\u0004'] = new char[] { 'û', 'D' };
			this.parentFilter['\u0005'] = new char[] { 'û', 'E' };
			this.parentFilter['\u0006'] = new char[] { 'û', 'F' };
			this.parentFilter['\u0007'] = new char[] { 'û', 'G' };
			this.parentFilter['\u0008'] = new char[] { 'û', 'H' };
			this.parentFilter['\t'] = new char[] { 'û', 'I' };
			this.parentFilter['\n'] = new char[] { 'û', 'J' };
			this.parentFilter['\u000b'] = new char[] { 'û', 'K' };
			this.parentFilter['\u000c'] = new char[] { 'û', 'L' };
			this.parentFilter['\r'] = new char[] { 'û', 'M' };
			this.parentFilter['\u000e'] = new char[] { 'û', 'N' };
			this.parentFilter['\u000f'] = new char[] { 'û', 'O' };
			this.parentFilter['\u0010'] = new char[] { 'û', 'P' };
			this.parentFilter['\u0011'] = new char[] { 'û', 'Q' };
			this.parentFilter['\u0012'] = new char[] { 'û', 'R' };
			this.parentFilter['\u0013'] = new char[] { 'û', 'S' };
			this.parentFilter['\u0014'] = new char[] { 'û', 'T' };
			this.parentFilter['\u0015'] = new char[] { 'û', 'U' };
			this.parentFilter['\u0016'] = new char[] { 'û', 'V' };
			this.parentFilter['\u0017'] = new char[] { 'û', 'W' };
			this.parentFilter['\u0018'] = new char[] { 'û', 'X' };
			this.parentFilter['\u0019'] = new char[] { 'û', 'Y' };
			this.parentFilter['\u001a'] = new char[] { 'û', 'Z' };
			this.parentFilter['\u001b'] = new char[] { 'ü', 'A' };
			this.parentFilter['\u001c'] = new char[] { 'ü', 'B' };
			this.parentFilter['\u001d'] = new char[] { 'ü', 'C' };
			this.parentFilter['\u001e'] = new char[] { 'ü', 'D' };
			this.parentFilter['\u001f'] = new char[] { 'ü', 'E' };
			// Space, digits and capitals map to themselves, so each of them yields exactly one
			// output character.
			this.parentFilter[' '] = new char[] { ' ' };
			// '!' through '/' take 'ý' + 'A' through 'O'. ':' below breaks the run and takes 'ý' +
			// 'Z'.
			this.parentFilter['!'] = new char[] { 'ý', 'A' };
			this.parentFilter['"'] = new char[] { 'ý', 'B' };
			this.parentFilter['#'] = new char[] { 'ý', 'C' };
			this.parentFilter['$'] = new char[] { 'ý', 'D' };
			this.parentFilter['%'] = new char[] { 'ý', 'E' };
			this.parentFilter['&'] = new char[] { 'ý', 'F' };
			this.parentFilter['\''] = new char[] { 'ý', 'G' };
			this.parentFilter['('] = new char[] { 'ý', 'H' };
			this.parentFilter[')'] = new char[] { 'ý', 'I' };
			this.parentFilter['*'] = new char[] { 'ý', 'J' };
			this.parentFilter['+'] = new char[] { 'ý', 'K' };
			this.parentFilter[','] = new char[] { 'ý', 'L' };
			this.parentFilter['-'] = new char[] { 'ý', 'M' };
			this.parentFilter['.'] = new char[] { 'ý', 'N' };
			this.parentFilter['/'] = new char[] { 'ý', 'O' };
			this.parentFilter['0'] = new char[] { '0' };
			this.parentFilter['1'] = new char[] { '1' };
			this.parentFilter['2'] = new char[] { '2' };
			this.parentFilter['3'] = new char[] { '3' };
			this.parentFilter['4'] = new char[] { '4' };
			this.parentFilter['5'] = new char[] { '5' };
			this.parentFilter['6'] = new char[] { '6' };
			this.parentFilter['7'] = new char[] { '7' };
			this.parentFilter['8'] = new char[] { '8' };
			this.parentFilter['9'] = new char[] { '9' };
			this.parentFilter[':'] = new char[] { 'ý', 'Z' };
			// ';' through '?' take 'ü' + 'F' through 'J', and '@' jumps to 'ü' + 'V'.
			this.parentFilter[';'] = new char[] { 'ü', 'F' };
			this.parentFilter['<'] = new char[] { 'ü', 'G' };
			this.parentFilter['='] = new char[] { 'ü', 'H' };
			this.parentFilter['>'] = new char[] { 'ü', 'I' };
			this.parentFilter['?'] = new char[] { 'ü', 'J' };
			this.parentFilter['@'] = new char[] { 'ü', 'V' };
			this.parentFilter['A'] = new char[] { 'A' };
			this.parentFilter['B'] = new char[] { 'B' };
			this.parentFilter['C'] = new char[] { 'C' };
			this.parentFilter['D'] = new char[] { 'D' };
			this.parentFilter['E'] = new char[] { 'E' };
			this.parentFilter['F'] = new char[] { 'F' };
			this.parentFilter['G'] = new char[] { 'G' };
			this.parentFilter['H'] = new char[] { 'H' };
			this.parentFilter['I'] = new char[] { 'I' };
			this.parentFilter['J'] = new char[] { 'J' };
			this.parentFilter['K'] = new char[] { 'K' };
			this.parentFilter['L'] = new char[] { 'L' };
			this.parentFilter['M'] = new char[] { 'M' };
			this.parentFilter['N'] = new char[] { 'N' };
			this.parentFilter['O'] = new char[] { 'O' };
			this.parentFilter['P'] = new char[] { 'P' };
			this.parentFilter['Q'] = new char[] { 'Q' };
			this.parentFilter['R'] = new char[] { 'R' };
			this.parentFilter['S'] = new char[] { 'S' };
			this.parentFilter['T'] = new char[] { 'T' };
			this.parentFilter['U'] = new char[] { 'U' };
			this.parentFilter['V'] = new char[] { 'V' };
			this.parentFilter['W'] = new char[] { 'W' };
			this.parentFilter['X'] = new char[] { 'X' };
			this.parentFilter['Y'] = new char[] { 'Y' };
			this.parentFilter['Z'] = new char[] { 'Z' };
			// '[' through '_' continue the 'ü' letters with 'K' through 'O'.
			this.parentFilter['['] = new char[] { 'ü', 'K' };
			this.parentFilter['\\'] = new char[] { 'ü', 'L' };
			this.parentFilter[']'] = new char[] { 'ü', 'M' };
			this.parentFilter['^'] = new char[] { 'ü', 'N' };
			this.parentFilter['_'] = new char[] { 'ü', 'O' };
			this.parentFilter['`'] = new char[] { 'ü', 'W' };
			// Lowercase letters become 'þ' plus the matching capital, so "q" encodes as "þQ".
			this.parentFilter['a'] = new char[] { 'þ', 'A' };
			this.parentFilter['b'] = new char[] { 'þ', 'B' };
			this.parentFilter['c'] = new char[] { 'þ', 'C' };
			this.parentFilter['d'] = new char[] { 'þ', 'D' };
			this.parentFilter['e'] = new char[] { 'þ', 'E' };
			this.parentFilter['f'] = new char[] { 'þ', 'F' };
			this.parentFilter['g'] = new char[] { 'þ', 'G' };
			this.parentFilter['h'] = new char[] { 'þ', 'H' };
			this.parentFilter['i'] = new char[] { 'þ', 'I' };
			this.parentFilter['j'] = new char[] { 'þ', 'J' };
			this.parentFilter['k'] = new char[] { 'þ', 'K' };
			this.parentFilter['l'] = new char[] { 'þ', 'L' };
			this.parentFilter['m'] = new char[] { 'þ', 'M' };
			this.parentFilter['n'] = new char[] { 'þ', 'N' };
			this.parentFilter['o'] = new char[] { 'þ', 'O' };
			this.parentFilter['p'] = new char[] { 'þ', 'P' };
			this.parentFilter['q'] = new char[] { 'þ', 'Q' };
			this.parentFilter['r'] = new char[] { 'þ', 'R' };
			this.parentFilter['s'] = new char[] { 'þ', 'S' };
			this.parentFilter['t'] = new char[] { 'þ', 'T' };
			this.parentFilter['u'] = new char[] { 'þ', 'U' };
			this.parentFilter['v'] = new char[] { 'þ', 'V' };
			this.parentFilter['w'] = new char[] { 'þ', 'W' };
			this.parentFilter['x'] = new char[] { 'þ', 'X' };
			this.parentFilter['y'] = new char[] { 'þ', 'Y' };
			this.parentFilter['z'] = new char[] { 'þ', 'Z' };
			this.parentFilter['{'] = new char[] { 'ü', 'P' };
			this.parentFilter['|'] = new char[] { 'ü', 'Q' };
			this.parentFilter['}'] = new char[] { 'ü', 'R' };
			this.parentFilter['~'] = new char[] { 'ü', 'S' };
			this.parentFilter['\u007f'] = new char[] { 'ü', 'T' };
		}

		/// <summary>
		/// Appends, for each input character in order, the contents of its parentFilter array, so
		/// the output is one to two times the input length. For example, "Ab1" gives 'A', then
		/// 'þ','B', then '1', which is "AþB1". An empty input returns an empty string. A character
		/// without an entry makes the Dictionary indexer throw KeyNotFoundException.
		/// </summary>
		protected override string GetDataToEncode(string originalData)
		{
			var stringBuilder = new StringBuilder();

			for (var i = 0; i < originalData.Length; i++)
			{
				var charactersToAdd = this.parentFilter[originalData[i]];
				if (charactersToAdd != null)
				{
					for (var j = 0; j < charactersToAdd.Length; j++)
					{
						// Characters are appended in array order, so the prefix always comes
						// before its letter.
						stringBuilder.Append(charactersToAdd[j]);
					}
				}
			}

			return stringBuilder.ToString();
		}
	}
}
