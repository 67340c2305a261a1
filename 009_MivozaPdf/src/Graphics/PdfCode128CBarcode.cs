/*
 * Builds a barcode that packs input digits two to a symbol, with char 240 allowed as an extra
 * input key. Initialize first runs the base setup, then sets the start char and fills symbolTable
 * with one entry per symbol value, where chars 0 to 99 stand for digit pairs. GetDataToEncode and
 * GetCheckSumSymbols both pad odd-length input with a leading zero and call PackDigits, so both
 * work from the same keys. The checksum adds the start symbol's value to each key's value weighted
 * by its position and reduces the total modulo 103. Subclasses can change the checksum input by
 * overriding GetDataForChecksum.
 */
using System.Text;

namespace Mivoza.Pdf.Graphics
{
    public class PdfCode128CBarcode : PdfCode128Barcode
    {
        /// <summary>
        /// Table key chars for values 101 and 100; codes 250 and 251 lie above 99, so they cannot
        /// clash with a packed digit-pair key.
        /// </summary>
        internal const char filterAvailable = (char)250;
        internal const char firstVersion = (char)251;

        public PdfCode128CBarcode()
            : base()
        {
        }

        public PdfCode128CBarcode(string data)
            : base(data)
        {
        }
       
        protected override void Initialize()
        {
            // Runs first so that the start char, allowed set and table entries assigned below
            // replace any that the base set for the same fields and keys.
            base.Initialize();

            // Char 254 is also the table key of the value-105 entry set below, and
            // GetCheckSumSymbols reads that value to seed its sum.
            startSymbol = (char)254;
            allowedSymbols = "0123456789\u00f0";

            // For keys 0 through 99 the char code equals the symbol value, so a packed pair such
            // as "42" becomes char 42 and maps straight to value 42. Each of these entries carries
            // a six-element pattern.
            symbolTable['\0'] = new NetStandard.BarcodeSymbol('\0', 0, new byte[] { 0x2, 0x1, 0x2, 0x2, 0x2, 0x2 });
            symbolTable[(char)1] = new NetStandard.BarcodeSymbol((char)1, 1, new byte[] { 0x2, 0x2, 0x2, 0x1, 0x2, 0x2 });
            symbolTable[(char)2] = new NetStandard.BarcodeSymbol((char)2, 2, new byte[] { 0x2, 0x2, 0x2, 0x2, 0x2, 0x1 });
            symbolTable[(char)3] = new NetStandard.BarcodeSymbol((char)3, 3, new byte[] { 0x1, 0x2, 0x1, 0x2, 0x2, 0x3 });
            symbolTable[(char)4] = new NetStandard.BarcodeSymbol((char)4, 4, new byte[] { 0x1, 0x2, 0x1, 0x3, 0x2, 0x2 });
            symbolTable[(char)5] = new NetStandard.BarcodeSymbol((char)5, 5, new byte[] { 0x1, 0x3, 0x1, 0x2, 0x2, 0x2 });
            symbolTable[(char)6] = new NetStandard.BarcodeSymbol((char)6, 6, new byte[] { 0x1, 0x2, 0x2, 0x2, 0x1, 0x3 });
            symbolTable[(char)7] = new NetStandard.BarcodeSymbol((char)7, 7, new byte[] { 0x1, 0x2, 0x2, 0x3, 0x1, 0x2 });
            symbolTable[(char)8] = new NetStandard.BarcodeSymbol((char)8, 8, new byte[] { 0x1, 0x3, 0x2, 0x2, 0x1, 0x2 });
            symbolTable[(char)9] = new NetStandard.BarcodeSymbol((char)9, 9, new byte[] { 0x2, 0x2, 0x1, 0x2, 0x1, 0x3 });
            symbolTable[(char)10] = new NetStandard.BarcodeSymbol((char)10, 10, new byte[] { 0x2, 0x2, 0x1, 0x3, 0x1, 0x2 });
            symbolTable[(char)11] = new NetStandard.BarcodeSymbol((char)11, 11, new byte[] { 0x2, 0x3, 0x1, 0x2, 0x1, 0x2 });
            symbolTable[(char)12] = new NetStandard.BarcodeSymbol((char)12, 12, new byte[] { 0x1, 0x1, 0x2, 0x2, 0x3, 0x2 });
            symbolTable[(char)13] = new NetStandard.BarcodeSymbol((char)13, 13, new byte[] { 0x1, 0x2, 0x2, 0x1, 0x3, 0x2 });
            symbolTable[(char)14] = new NetStandard.BarcodeSymbol((char)14, 14, new byte[] { 0x1, 0x2, 0x2, 0x2, 0x3, 0x1 });
            symbolTable[(char)15] = new NetStandard.BarcodeSymbol((char)15, 15, new byte[] { 0x1, 0x1, 0x3, 0x2, 0x2, 0x2 });
            symbolTable[(char)16] = new NetStandard.BarcodeSymbol((char)16, 16, new byte[] { 0x1, 0x2, 0x3, 0x1, 0x2, 0x2 });
            symbolTable[(char)17] = new NetStandard.BarcodeSymbol((char)17, 17, new byte[] { 0x1, 0x2, 0x3, 0x2, 0x2, 0x1 });
            symbolTable[(char)18] = new NetStandard.BarcodeSymbol((char)18, 18, new byte[] { 0x2, 0x2, 0x3, 0x2, 0x1, 0x1 });
            symbolTable[(char)19] = new NetStandard.BarcodeSymbol((char)19, 19, new byte[] { 0x2, 0x2, 0x1, 0x1, 0x3, 0x2 });
            symbolTable[(char)20] = new NetStandard.BarcodeSymbol((char)20, 20, new byte[] { 0x2, 0x2, 0x1, 0x2, 0x3, 0x1 });
            symbolTable[(char)21] = new NetStandard.BarcodeSymbol((char)21, 21, new byte[] { 0x2, 0x1, 0x3, 0x2, 0x1, 0x2 });
            symbolTable[(char)22] = new NetStandard.BarcodeSymbol((char)22, 22, new byte[] { 0x2, 0x2, 0x3, 0x1, 0x1, 0x2 });
            symbolTable[(char)23] = new NetStandard.BarcodeSymbol((char)23, 23, new byte[] { 0x3, 0x1, 0x2, 0x1, 0x3, 0x1 });
            symbolTable[(char)24] = new NetStandard.BarcodeSymbol((char)24, 24, new byte[] { 0x3, 0x1, 0x1, 0x2, 0x2, 0x2 });
            symbolTable[(char)25] = new NetStandard.BarcodeSymbol((char)25, 25, new byte[] { 0x3, 0x2, 0x1, 0x1, 0x2, 0x2 });
            symbolTable[(char)26] = new NetStandard.BarcodeSymbol((char)26, 26, new byte[] { 0x3, 0x2, 0x1, 0x2, 0x2, 0x1 });
            symbolTable[(char)27] = new NetStandard.BarcodeSymbol((char)27, 27, new byte[] { 0x3, 0x1, 0x2, 0x2, 0x1, 0x2 });
            symbolTable[(char)28] = new NetStandard.BarcodeSymbol((char)28, 28, new byte[] { 0x3, 0x2, 0x2, 0x1, 0x1, 0x2 });
            symbolTable[(char)29] = new NetStandard.BarcodeSymbol((char)29, 29, new byte[] { 0x3, 0x2, 0x2, 0x2, 0x1, 0x1 });
            symbolTable[(char)30] = new NetStandard.BarcodeSymbol((char)30, 30, new byte[] { 0x2, 0x1, 0x2, 0x1, 0x2, 0x3 });
            symbolTable[(char)31] = new NetStandard.BarcodeSymbol((char)31, 31, new byte[] { 0x2, 0x1, 0x2, 0x3, 0x2, 0x1 });
            // From here on the keys are written as char literals, but each code still equals its
            // value: '0' is char 48 with value 48. These digit keys therefore stand for the packed
            // pair "48", not for the input digit '0'.
            symbolTable[' '] = new NetStandard.BarcodeSymbol((char)32, 32, new byte[] { 0x2, 0x3, 0x2, 0x1, 0x2, 0x1 });
            symbolTable['!'] = new NetStandard.BarcodeSymbol((char)33, 33, new byte[] { 0x1, 0x1, 0x1, 0x3, 0x2, 0x3 });
            symbolTable['"'] = new NetStandard.BarcodeSymbol((char)34, 34, new byte[] { 0x1, 0x3, 0x1, 0x1, 0x2, 0x3 });
            symbolTable['#'] = new NetStandard.BarcodeSymbol((char)35, 35, new byte[] { 0x1, 0x3, 0x1, 0x3, 0x2, 0x1 });
            symbolTable['$'] = new NetStandard.BarcodeSymbol((char)36, 36, new byte[] { 0x1, 0x1, 0x2, 0x3, 0x1, 0x3 });
            symbolTable['%'] = new NetStandard.BarcodeSymbol((char)37, 37, new byte[] { 0x1, 0x3, 0x2, 0x1, 0x1, 0x3 });
            symbolTable['&'] = new NetStandard.BarcodeSymbol((char)38, 38, new byte[] { 0x1, 0x3, 0x2, 0x3, 0x1, 0x1 });
            symbolTable['\''] = new NetStandard.BarcodeSymbol((char)39, 39, new byte[] { 0x2, 0x1, 0x1, 0x3, 0x1, 0x3 });
            symbolTable['('] = new NetStandard.BarcodeSymbol((char)40, 40, new byte[] { 0x2, 0x3, 0x1, 0x1, 0x1, 0x3 });
            symbolTable[')'] = new NetStandard.BarcodeSymbol((char)41, 41, new byte[] { 0x2, 0x3, 0x1, 0x3, 0x1, 0x1 });
            symbolTable['*'] = new NetStandard.BarcodeSymbol((char)42, 42, new byte[] { 0x1, 0x1, 0x2, 0x1, 0x3, 0x3 });
            symbolTable['+'] = new NetStandard.BarcodeSymbol((char)43, 43, new byte[] { 0x1, 0x1, 0x2, 0x3, 0x3, 0x1 });
            symbolTable[','] = new NetStandard.BarcodeSymbol((char)44, 44, new byte[] { 0x1, 0x3, 0x2, 0x1, 0x3, 0x1 });
            symbolTable['-'] = new NetStandard.BarcodeSymbol((char)45, 45, new byte[] { 0x1, 0x1, 0x3, 0x1, 0x2, 0x3 });
            symbolTable['.'] = new NetStandard.BarcodeSymbol((char)46, 46, new byte[] { 0x1, 0x1, 0x3, 0x3, 0x2, 0x1 });
            symbolTable['/'] = new NetStandard.BarcodeSymbol((char)47, 47, new byte[] { 0x1, 0x3, 0x3, 0x1, 0x2, 0x1 });
            symbolTable['0'] = new NetStandard.BarcodeSymbol((char)48, 48, new byte[] { 0x3, 0x1, 0x3, 0x1, 0x2, 0x1 });
            symbolTable['1'] = new NetStandard.BarcodeSymbol((char)49, 49, new byte[] { 0x2, 0x1, 0x1, 0x3, 0x3, 0x1 });
            symbolTable['2'] = new NetStandard.BarcodeSymbol((char)50, 50, new byte[] { 0x2, 0x3, 0x1, 0x1, 0x3, 0x1 });
            symbolTable['3'] = new NetStandard.BarcodeSymbol((char)51, 51, new byte[] { 0x2, 0x1, 0x3, 0x1, 0x1, 0x3 });
            symbolTable['4'] = new NetStandard.BarcodeSymbol((char)52, 52, new byte[] { 0x2, 0x1, 0x3, 0x3, 0x1, 0x1 });
            symbolTable['5'] = new NetStandard.BarcodeSymbol((char)53, 53, new byte[] { 0x2, 0x1, 0x3, 0x1, 0x3, 0x1 });
            symbolTable['6'] = new NetStandard.BarcodeSymbol((char)54, 54, new byte[] { 0x3, 0x1, 0x1, 0x1, 0x2, 0x3 });
            symbolTable['7'] = new NetStandard.BarcodeSymbol((char)55, 55, new byte[] { 0x3, 0x1, 0x1, 0x3, 0x2, 0x1 });
            symbolTable['8'] = new NetStandard.BarcodeSymbol((char)56, 56, new byte[] { 0x3, 0x3, 0x1, 0x1, 0x2, 0x1 });
            symbolTable['9'] = new NetStandard.BarcodeSymbol((char)57, 57, new byte[] { 0x3, 0x1, 0x2, 0x1, 0x1, 0x3 });
            symbolTable[':'] = new NetStandard.BarcodeSymbol((char)58, 58, new byte[] { 0x3, 0x1, 0x2, 0x3, 0x1, 0x1 });
            symbolTable[';'] = new NetStandard.BarcodeSymbol((char)59, 59, new byte[] { 0x3, 0x3, 0x2, 0x1, 0x1, 0x1 });
            symbolTable['<'] = new NetStandard.BarcodeSymbol((char)60, 60, new byte[] { 0x3, 0x1, 0x4, 0x1, 0x1, 0x1 });
            symbolTable['='] = new NetStandard.BarcodeSymbol((char)61, 61, new byte[] { 0x2, 0x2, 0x1, 0x4, 0x1, 0x1 });
            symbolTable['>'] = new NetStandard.BarcodeSymbol((char)62, 62, new byte[] { 0x4, 0x3, 0x1, 0x1, 0x1, 0x1 });
            symbolTable['?'] = new NetStandard.BarcodeSymbol((char)63, 63, new byte[] { 0x1, 0x1, 0x1, 0x2, 0x2, 0x4 });
            symbolTable['@'] = new NetStandard.BarcodeSymbol((char)64, 64, new byte[] { 0x1, 0x1, 0x1, 0x4, 0x2, 0x2 });
            symbolTable['A'] = new NetStandard.BarcodeSymbol((char)65, 65, new byte[] { 0x1, 0x2, 0x1, 0x1, 0x2, 0x4 });
            symbolTable['B'] = new NetStandard.BarcodeSymbol((char)66, 66, new byte[] { 0x1, 0x2, 0x1, 0x4, 0x2, 0x1 });
            symbolTable['C'] = new NetStandard.BarcodeSymbol((char)67, 67, new byte[] { 0x1, 0x4, 0x1, 0x1, 0x2, 0x2 });
            symbolTable['D'] = new NetStandard.BarcodeSymbol((char)68, 68, new byte[] { 0x1, 0x4, 0x1, 0x2, 0x2, 0x1 });
            symbolTable['E'] = new NetStandard.BarcodeSymbol((char)69, 69, new byte[] { 0x1, 0x1, 0x2, 0x2, 0x1, 0x4 });
            symbolTable['F'] = new NetStandard.BarcodeSymbol((char)70, 70, new byte[] { 0x1, 0x1, 0x2, 0x4, 0x1, 0x2 });
            symbolTable['G'] = new NetStandard.BarcodeSymbol((char)71, 71, new byte[] { 0x1, 0x2, 0x2, 0x1, 0x1, 0x4 });
            symbolTable['H'] = new NetStandard.BarcodeSymbol((char)72, 72, new byte[] { 0x1, 0x2, 0x2, 0x4, 0x1, 0x1 });
            symbolTable['I'] = new NetStandard.BarcodeSymbol((char)73, 73, new byte[] { 0x1, 0x4, 0x2, 0x1, 0x1, 0x2 });
            symbolTable['J'] = new NetStandard.BarcodeSymbol((char)74, 74, new byte[] { 0x1, 0x4, 0x2, 0x2, 0x1, 0x1 });
            symbolTable['K'] = new NetStandard.BarcodeSymbol((char)75, 75, new byte[] { 0x2, 0x4, 0x1, 0x2, 0x1, 0x1 });
            symbolTable['L'] = new NetStandard.BarcodeSymbol((char)76, 76, new byte[] { 0x2, 0x2, 0x1, 0x1, 0x1, 0x4 });
            symbolTable['M'] = new NetStandard.BarcodeSymbol((char)77, 77, new byte[] { 0x4, 0x1, 0x3, 0x1, 0x1, 0x1 });
            symbolTable['N'] = new NetStandard.BarcodeSymbol((char)78, 78, new byte[] { 0x2, 0x4, 0x1, 0x1, 0x1, 0x2 });
            symbolTable['O'] = new NetStandard.BarcodeSymbol((char)79, 79, new byte[] { 0x1, 0x3, 0x4, 0x1, 0x1, 0x1 });
            symbolTable['P'] = new NetStandard.BarcodeSymbol((char)80, 80, new byte[] { 0x1, 0x1, 0x1, 0x2, 0x4, 0x2 });
            symbolTable['Q'] = new NetStandard.BarcodeSymbol((char)81, 81, new byte[] { 0x1, 0x2, 0x1, 0x1, 0x4, 0x2 });
            symbolTable['R'] = new NetStandard.BarcodeSymbol((char)82, 82, new byte[] { 0x1, 0x2, 0x1, 0x2, 0x4, 0x1 });
            symbolTable['S'] = new NetStandard.BarcodeSymbol((char)83, 83, new byte[] { 0x1, 0x1, 0x4, 0x2, 0x1, 0x2 });
            symbolTable['T'] = new NetStandard.BarcodeSymbol((char)84, 84, new byte[] { 0x1, 0x2, 0x4, 0x1, 0x1, 0x2 });
            symbolTable['U'] = new NetStandard.BarcodeSymbol((char)85, 85, new byte[] { 0x1, 0x2, 0x4, 0x2, 0x1, 0x1 });
            symbolTable['V'] = new NetStandard.BarcodeSymbol((char)86, 86, new byte[] { 0x4, 0x1, 0x1, 0x2, 0x1, 0x2 });
            symbolTable['W'] = new NetStandard.BarcodeSymbol((char)87, 87, new byte[] { 0x4, 0x2, 0x1, 0x1, 0x1, 0x2 });
            symbolTable['X'] = new NetStandard.BarcodeSymbol((char)88, 88, new byte[] { 0x4, 0x2, 0x1, 0x2, 0x1, 0x1 });
            symbolTable['Y'] = new NetStandard.BarcodeSymbol((char)89, 89, new byte[] { 0x2, 0x1, 0x2, 0x1, 0x4, 0x1 });
            symbolTable['Z'] = new NetStandard.BarcodeSymbol((char)90, 90, new byte[] { 0x2, 0x1, 0x4, 0x1, 0x2, 0x1 });
            symbolTable['['] = new NetStandard.BarcodeSymbol((char)91, 91, new byte[] { 0x4, 0x1, 0x2, 0x1, 0x2, 0x1 });
            symbolTable['\\'] = new NetStandard.BarcodeSymbol((char)92, 92, new byte[] { 0x1, 0x1, 0x1, 0x1, 0x4, 0x3 });
            symbolTable[']'] = new NetStandard.BarcodeSymbol((char)93, 93, new byte[] { 0x1, 0x1, 0x1, 0x3, 0x4, 0x1 });
            symbolTable['^'] = new NetStandard.BarcodeSymbol((char)94, 94, new byte[] { 0x1, 0x3, 0x1, 0x1, 0x4, 0x1 });
            symbolTable['_'] = new NetStandard.BarcodeSymbol((char)95, 95, new byte[] { 0x1, 0x1, 0x4, 0x1, 0x1, 0x3 });
            symbolTable['`'] = new NetStandard.BarcodeSymbol((char)96, 96, new byte[] { 0x1, 0x1, 0x4, 0x3, 0x1, 0x1 });

            // Keys 'a' to 'c' are chars 97 to 99, the last pair keys ("97" to "99"); no code from
            // 100 upward stands for a digit pair.
            symbolTable['a'] = new NetStandard.BarcodeSymbol((char)97, 97, new byte[] { 0x4, 0x1, 0x1, 0x1, 0x1, 0x3 });
            symbolTable['b'] = new NetStandard.BarcodeSymbol((char)98, 98, new byte[] { 0x4, 0x1, 0x1, 0x3, 0x1, 0x1 });
            symbolTable['c'] = new NetStandard.BarcodeSymbol((char)99, 99, new byte[] { 0x1, 0x1, 0x3, 0x1, 0x4, 0x1 });
        
            // Key 240 takes value 102, not 240. Whenever char 240 appears in the data, the
            // checksum adds 102 times its position.
            symbolTable[(char)240] = new NetStandard.BarcodeSymbol((char)240, 102, new byte[] { 0x4, 0x1, 0x1, 0x1, 0x3, 0x1 });
            symbolTable[filterAvailable] = new NetStandard.BarcodeSymbol(filterAvailable, 101, new byte[] { 0x3, 0x1, 0x1, 0x1, 0x4, 0x1 });
            symbolTable[firstVersion] = new NetStandard.BarcodeSymbol(firstVersion, 100, new byte[] { 0x1, 0x1, 0x4, 0x1, 0x3, 0x1 });
            // The start entry's value 105 is the seed of the checksum sum.
            symbolTable[startSymbol] = new NetStandard.BarcodeSymbol(startSymbol, 105, new byte[] { 0x2, 0x1, 0x1, 0x2, 0x3, 0x2 });
            // Key 255 has value -1 and a seven-element pattern, one element more than the others.
            // Its value lies outside the 0 to 102 range that the checksum can produce.
            symbolTable[(char)255] = new NetStandard.BarcodeSymbol((char)255, -1, new byte[] { 0x2, 0x3, 0x3, 0x1, 0x1, 0x1, 0x2 });
        }

        /// <summary>
        /// Returns a one-char array that holds the check symbol, or null when enableCheckSum is
        /// false. Example for data "1234": the keys are 12 and 34, so the sum is 105 + 12*1 + 34*2
        /// = 185, and 185 % 103 = 82, which is the value of key 'R'.
        /// </summary>
        internal protected override char[] GetCheckSumSymbols()
        {
            if (enableCheckSum)
            {
                NetStandard.BarcodeSymbol wrapper = symbolTable[startSymbol];
               
                // Seeds the sum with the start symbol's value, 105 with the table above, and gives
                // it no weight.
                int sum = wrapper.Value;

                // Reads through the virtual hook rather than the data field, so an override
                // changes only the checksum input and leaves the drawn symbols as they are.
                string d = GetDataForChecksum();

                // An odd digit count with no char 240 gets a leading zero, so "123" packs as keys
                // 1 and 23, as GetDataToEncode does. When char 240 is present, PackDigits pads
                // each run on its own instead.
                if (d.Length % 2 == 1 && d.IndexOf((char)240) < 0)
                {
                    d = "0" + d;
                }

                string keys = PackDigits(d);
                for (int ctr = 0; ctr < keys.Length; ctr++)
                {
                    // Each key is one symbol: a digit pair or the function-1 key.
                    wrapper = symbolTable[keys[ctr]];
                    // A null table entry is skipped and adds nothing, yet the next key still takes
                    // the next position weight.
                    if (wrapper != null)
                    {
                        // The weight is the 1-based symbol index, so it gives 1, 2, 3 and so on.
                        sum += wrapper.Value * (ctr + 1);
                    }
                }
                

                // Keys from PackDigits are chars 0 to 99 or 240, whose values are 0 to 102, so the
                // sum stays non-negative and the remainder lies in 0 to 102.
                sum = sum % 103;


                // Maps the remainder back to a table key through the base lookup; the result array
                // holds only this one char.
                char symbol = GetSymbolByValue(sum);
                char[] checksum = { symbol };
                return checksum;
            }
            else
            {
                // Null, not an empty array, is what is returned when the checksum is turned off.
                return null;
            }
        }

        /// <summary>
        /// Returns the data field unchanged. GetCheckSumSymbols then pads and packs this string, so
        /// it must follow the same digit and char 240 rules as the encoded data.
        /// </summary>
        protected internal virtual string GetDataForChecksum()
        {
            return data;
        }

        /// <summary>
        /// Packs each pair of digits into one char whose code is the pair's value, so "1234"
        /// becomes chars 12 and 34. These chars are the same keys used in symbolTable.
        /// </summary>
        protected override string GetDataToEncode(string originalData)
        {
            StringBuilder builder = new StringBuilder();
            string d = originalData;

            // Uses the same padding test as GetCheckSumSymbols; if the two tests differed, the
            // drawn keys and the checksum keys would no longer match.
            if (originalData.Length % 2 == 1 && originalData.IndexOf((char)240) < 0)
            {
                d = "0" + d;
            }

            builder = builder.Append(PackDigits(d));
            return builder.ToString();
        }

        /// <summary>
        /// Turns each digit pair into its key and keeps key 240 as it is. A run of digits with an
        /// odd length gets a leading zero.
        /// </summary>
        private static string PackDigits(string d)
        {
            StringBuilder builder = new StringBuilder();
            int ctr = 0;
            while (ctr < d.Length)
            {
                // Char 240 passes through unchanged as its own key and splits the digits into
                // separate runs that are packed apart.
                if (d[ctr] == (char)240)
                {
                    builder.Append(d[ctr]);
                    ctr++;
                    continue;
                }
                // The run reaches up to the next char 240, or to the end of the string when there
                // is none.
                int end = d.IndexOf((char)240, ctr);
                if (end < 0)
                {
                    end = d.Length;
                }
                string run = d.Substring(ctr, end - ctr);
                // Each run is padded on its own, so "12" + char 240 + "345" yields the keys 12,
                // 240, 3 and 45. An empty input yields an empty string.
                if (run.Length % 2 == 1)
                {
                    run = "0" + run;
                }
                for (int i = 0; i < run.Length; i += 2)
                {
                    // int.Parse turns the two-char text into a number from 0 to 99, which is used
                    // directly as the key char; text that int.Parse cannot read makes it throw
                    // FormatException.
                    builder.Append((char)int.Parse(run.Substring(i, 2)));
                }
                // Jumps to the char 240 or to the end, so each input char is read by exactly one
                // pass of the loop.
                ctr = end;
            }
            return builder.ToString();
        }

    }
}
