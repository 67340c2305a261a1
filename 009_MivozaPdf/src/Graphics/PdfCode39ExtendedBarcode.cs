/*
 * Lets a Code 39 barcode carry any 7-bit ASCII text by rewriting each input character into one or
 * two characters from the narrower base Code 39 set before encoding. Initialize runs the base
 * setup first, then widens allowedSymbols and builds the parentFilter table. GetDataToEncode walks
 * the input and expands each character through that table. Digits, uppercase letters and space
 * pass through unchanged, while every other character becomes a shift character ($, %, / or +)
 * followed by an uppercase letter. The table must exist before GetDataToEncode runs, because that
 * method reads it for every character.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Mivoza.Pdf.Graphics
{
		public class PdfCode39ExtendedBarcode : PdfCode39Barcode
		{
			#region Fields (1)

				/// <summary>
				/// Maps each of the 128 characters in allowedSymbols to a replacement sequence of
				/// one or two characters; Initialize fills it and GetDataToEncode reads it.
				/// </summary>
				private Dictionary<char, char[]> parentFilter;

			#endregion Fields

			#region Constructors (2)

				public PdfCode39ExtendedBarcode()
					: base()
				{
				}

				public PdfCode39ExtendedBarcode(string data)
					: base(data)
				{
				}

			#endregion Constructors

			#region Methods (2)

				protected override void Initialize()
				{
					// The base setup runs first, so the allowedSymbols assignment below replaces
					// any value the base stored there instead of being overwritten by it.
					base.Initialize();
					// Accepts every character from NUL (0) through DEL (127), and each of them has
					// a matching entry in parentFilter.
					this.allowedSymbols = "\0\x0001\x0002\x0003\x0004\x0005\x0006\x0007\x0008\t\n\x000b\x000c\r\x000e\x000f\x0010\x0011\x0012\x0013\x0014\x0015\x0016\x0017\x0018\x0019\x001a\x001b\x001c\x001d\x001e\x001f !\"#$%&\'()*+,-./0123456789:;<=>?@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\]^_`abcdefghijklmnopqrstuvwxyz{|}~\x007f";

					// A new table is built on each Initialize call. Every key added below is
					// distinct, so each indexer assignment adds exactly one entry.
					this.parentFilter = new Dictionary<char, char[]>();
					// Control characters map to two-character pairs. NUL and 27 to 31 use the %
					// shift, and 1 to 26 use $ followed by A to Z in order, so 1 becomes $A and 26
					// becomes $Z.
					this.parentFilter['\x0000'] = new[] { '%', 'U' };
					this.parentFilter['\x0001'] = new[] { '$', 'A' };
					this.parentFilter['\x0002'] = new[] { '$', 'B' };
					this.parentFilter['\x0003'] = new[] { '$', 'C' };
					this.parentFilter['\x0004'] = new[] { '$', 'D' };
					this.parentFilter['\x0005'] = new[] { '$', 'E' };
					this.parentFilter['\x0006'] = new[] { '$', 'F' };
					this.parentFilter['\x0007'] = new[] { '$', 'G' };
					this.parentFilter['\x0008'] = new[] { '$', 'H' };
					this.parentFilter['\x0009'] = new[] { '$', 'I' };
					this.parentFilter['\x000A'] = new[] { '$', 'J' };
					this.parentFilter['\x000B'] = new[] { '$', 'K' };
					this.parentFilter['\x000C'] = new[] { '$', 'L' };
					this.parentFilter['\x000D'] = new[] { '$', 'M' };
					this.parentFilter['\x000E'] = new[] { '$', 'N' };
					this.parentFilter['\x000F'] = new[] { '$', 'O' };
					this.parentFilter['\x0010'] = new[] { '$', 'P' };
					this.parentFilter['\x0011'] = new[] { '$', 'Q' };
					this.parentFilter['\x0012'] = new[] { '$', 'R' };
					this.parentFilter['\x0013'] = new[] { '$', 'S' };
					this.parentFilter['\x0014'] = new[] { '$', 'T' };
					this.parentFilter['\x0015'] = new[] { '$', 'U' };
					this.parentFilter['\x0016'] = new[] { '$', 'V' };
					this.parentFilter['\x0017'] = new[] { '$', 'W' };
					this.parentFilter['\x0018'] = new[] { '$', 'X' };
					this.parentFilter['\x0019'] = new[] { '$', 'Y' };
					this.parentFilter['\x001A'] = new[] { '$', 'Z' };
					this.parentFilter['\x001B'] = new[] { '%', 'A' };
					this.parentFilter['\x001C'] = new[] { '%', 'B' };
					this.parentFilter['\x001D'] = new[] { '%', 'C' };
					this.parentFilter['\x001E'] = new[] { '%', 'D' };
					this.parentFilter['\x001F'] = new[] { '%', 'E' };
					// Space, the digits and the uppercase letters map to themselves, so a string
					// such as AB 12 comes out unchanged.
					this.parentFilter[' '] = new[] { ' ' };
					// Punctuation from ! to / uses the / shift with A to O in order, and : uses
					// /Z; for example, % becomes /E.
					this.parentFilter['!'] = new[] { '/', 'A' };
					this.parentFilter['\"'] = new[] { '/', 'B' };
					this.parentFilter['#'] = new[] { '/', 'C' };
					this.parentFilter['$'] = new[] { '/', 'D' };
					this.parentFilter['%'] = new[] { '/', 'E' };
					this.parentFilter['&'] = new[] { '/', 'F' };
					this.parentFilter['\''] = new[] { '/', 'G' };
					this.parentFilter['('] = new[] { '/', 'H' };
					this.parentFilter[')'] = new[] { '/', 'I' };
					this.parentFilter['*'] = new[] { '/', 'J' };
					this.parentFilter['+'] = new[] { '/', 'K' };
					this.parentFilter[','] = new[] { '/', 'L' };
					this.parentFilter['-'] = new[] { '/', 'M' };
					this.parentFilter['.'] = new[] { '/', 'N' };
					this.parentFilter['/'] = new[] { '/', 'O' };
					this.parentFilter['0'] = new[] { '0' };
					this.parentFilter['1'] = new[] { '1' };
					this.parentFilter['2'] = new[] { '2' };
					this.parentFilter['3'] = new[] { '3' };
					this.parentFilter['4'] = new[] { '4' };
					this.parentFilter['5'] = new[] { '5' };
					this.parentFilter['6'] = new[] { '6' };
					this.parentFilter['7'] = new[] { '7' };
					this.parentFilter['8'] = new[] { '8' };
					this.parentFilter['9'] = new[] { '9' };
					this.parentFilter[':'] = new[] { '/', 'Z' };
					// ; through ? use the % shift with F to J, and @ uses %V.
					this.parentFilter[';'] = new[] { '%', 'F' };
					this.parentFilter['<'] = new[] { '%', 'G' };
					this.parentFilter['='] = new[] { '%', 'H' };
					this.parentFilter['>'] = new[] { '%', 'I' };
					this.parentFilter['?'] = new[] { '%', 'J' };
					this.parentFilter['@'] = new[] { '%', 'V' };
					this.parentFilter['A'] = new[] { 'A' };
					this.parentFilter['B'] = new[] { 'B' };
					this.parentFilter['C'] = new[] { 'C' };
					this.parentFilter['D'] = new[] { 'D' };
					this.parentFilter['E'] = new[] { 'E' };
					this.parentFilter['F'] = new[] { 'F' };
					this.parentFilter['G'] = new[] { 'G' };
					this.parentFilter['H'] = new[] { 'H' };
					this.parentFilter['I'] = new[] { 'I' };
					this.parentFilter['J'] = new[] { 'J' };
					this.parentFilter['K'] = new[] { 'K' };
					this.parentFilter['L'] = new[] { 'L' };
					this.parentFilter['M'] = new[] { 'M' };
					this.parentFilter['N'] = new[] { 'N' };
					this.parentFilter['O'] = new[] { 'O' };
					this.parentFilter['P'] = new[] { 'P' };
					this.parentFilter['Q'] = new[] { 'Q' };
					this.parentFilter['R'] = new[] { 'R' };
					this.parentFilter['S'] = new[] { 'S' };
					this.parentFilter['T'] = new[] { 'T' };
					this.parentFilter['U'] = new[] { 'U' };
					this.parentFilter['V'] = new[] { 'V' };
					this.parentFilter['W'] = new[] { 'W' };
					this.parentFilter['X'] = new[] { 'X' };
					this.parentFilter['Y'] = new[] { 'Y' };
					this.parentFilter['Z'] = new[] { 'Z' };
					// [ through _ use %K to %O, and ` uses %W.
					this.parentFilter['['] = new[] { '%', 'K' };
					this.parentFilter['\\'] = new[] { '%', 'L' };
					this.parentFilter[']'] = new[] { '%', 'M' };
					this.parentFilter['^'] = new[] { '%', 'N' };
					this.parentFilter['_'] = new[] { '%', 'O' };
					this.parentFilter['`'] = new[] { '%', 'W' };
					// Lowercase letters use the + shift with the matching uppercase letter, so a
					// becomes +A and z becomes +Z.
					this.parentFilter['a'] = new[] { '+', 'A' };
					this.parentFilter['b'] = new[] { '+', 'B' };
					this.parentFilter['c'] = new[] { '+', 'C' };
					this.parentFilter['d'] = new[] { '+', 'D' };
					this.parentFilter['e'] = new[] { '+', 'E' };
					this.parentFilter['f'] = new[] { '+', 'F' };
					this.parentFilter['g'] = new[] { '+', 'G' };
					this.parentFilter['h'] = new[] { '+', 'H' };
					this.parentFilter['i'] = new[] { '+', 'I' };
					this.parentFilter['j'] = new[] { '+', 'J' };
					this.parentFilter['k'] = new[] { '+', 'K' };
					this.parentFilter['l'] = new[] { '+', 'L' };
					this.parentFilter['m'] = new[] { '+', 'M' };
					this.parentFilter['n'] = new[] { '+', 'N' };
					this.parentFilter['o'] = new[] { '+', 'O' };
					this.parentFilter['p'] = new[] { '+', 'P' };
					this.parentFilter['q'] = new[] { '+', 'Q' };
					this.parentFilter['r'] = new[] { '+', 'R' };
					this.parentFilter['s'] = new[] { '+', 'S' };
					this.parentFilter['t'] = new[] { '+', 'T' };
					this.parentFilter['u'] = new[] { '+', 'U' };
					this.parentFilter['v'] = new[] { '+', 'V' };
					this.parentFilter['w'] = new[] { '+', 'W' };
					this.parentFilter['x'] = new[] { '+', 'X' };
					this.parentFilter['y'] = new[] { '+', 'Y' };
					this.parentFilter['z'] = new[] { '+', 'Z' };
					// { through DEL use %P to %T, which completes the 128 entries that match
					// allowedSymbols.
					this.parentFilter['{'] = new[] { '%', 'P' };
					this.parentFilter['|'] = new[] { '%', 'Q' };
					this.parentFilter['}'] = new[] { '%', 'R' };
					this.parentFilter['~'] = new[] { '%', 'S' };
					this.parentFilter['\x007f'] = new[] { '%', 'T' };
				}

				/// <summary>
				/// Builds the string that is actually encoded by appending, in input order, the
				/// characters mapped for each input character. The result can be up to twice the
				/// input length: a1$ becomes +A1/D, three characters in and five out. A null
				/// originalData throws at the Length read.
				/// </summary>
				protected override string GetDataToEncode(string originalData)
				{
					StringBuilder sb = new StringBuilder();

					for (int i = 0; i < originalData.Length; i++)
					{
						// The Dictionary indexer throws KeyNotFoundException for any character
						// outside 0 to 127, such as é, so such input stops the expansion instead
						// of being skipped.
						char[] list = this.parentFilter[originalData[i]];

						if (list != null)
						{
							for (int j = 0; j < list.Length; j++)
							{
								sb.Append(list[j]);
							}
						}
					}
					// An empty input yields an empty string.
					return sb.ToString();
				}

			#endregion Methods
		}
	}
