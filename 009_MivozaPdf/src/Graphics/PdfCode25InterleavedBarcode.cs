/*
 * Turns a digit string into barcode symbol keys, where one symbolTable entry covers a whole pair
 * of digits rather than a single digit. Initialize fills symbolTable with one entry for each char
 * from 0 to 99, plus separate start and stop entries, and limits the allowed input to the ten
 * digits. GetBarcodeSymbols takes the data field and appends whatever GetCheckSumSymbols returns.
 * It then passes the combined string to GetDataToEncode, which pads it to an even length and turns
 * each two-digit pair into one char key. The start and stop keys are added around that result
 * without going through GetDataToEncode, so for digit input each char of the returned string is a
 * symbolTable key.
 */
using System;
using System.Linq;
using System.Text;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Represents a 2-of-5 interleaved barcode symbology.
    /// </summary>
    public class PdfCode25InterleavedBarcode : PdfCode25Barcode
    {
        /// <summary>
        /// Creates new instance of PdfCode25InterleavedBarcode.
        /// </summary>
        public PdfCode25InterleavedBarcode() { }

        /// <summary>
        /// Creates new instance of PdfCode25InterleavedBarcode.
        /// </summary>
        /// <param name="data">String to encode.</param>
        public PdfCode25InterleavedBarcode(String data) : base(data) { }

        /// <summary>
        /// Initialize barcode symbology.
        /// </summary>
        protected override void Initialize()
        {
            // The start and stop keys are chars 254 and 255. A two-digit pair can only produce 0
            // through 99, so these keys can never collide with a data key in symbolTable.
            startSymbol = 'þ';
            stopSymbol = 'ÿ';
            // GetDataToEncode parses every pair with int.Parse, which throws a FormatException for
            // a pair holding a letter or symbol, so encoded input has to stay within these ten
            // characters.
            allowedSymbols = "0123456789";
            intercharacterGapSize = 0;
            wideToNarrowRatio = 3;

            symbolTable['\u0000'] = new BarcodeSymbol('\u0000', (byte)0, new byte[] { 1, 1, 1, 1, 2, 2, 2, 2, 1, 1 });
            symbolTable['\u0001'] = new BarcodeSymbol('\u0001', (byte)1, new byte[] { 1, 2, 1, 1, 2, 1, 2, 1, 1, 2 });
            symbolTable['\u0002'] = new BarcodeSymbol('\u0002', (byte)2, new byte[] { 1, 1, 1, 2, 2, 1, 2, 1, 1, 2 });
            symbolTable['\u0003'] = new BarcodeSymbol('\u0003', (byte)3, new byte[] { 1, 2, 1, 2, 2, 1, 2, 1, 1, 1 });
            symbolTable['\u0004'] = new BarcodeSymbol('\u0004', (byte)4, new byte[] { 1, 1, 1, 1, 2, 2, 2, 1, 1, 2 });
            symbolTable['\u0005'] = new BarcodeSymbol('\u0005', (byte)5, new byte[] { 1, 2, 1, 1, 2, 2, 2, 1, 1, 1 });
            symbolTable['\u0006'] = new BarcodeSymbol('\u0006', (byte)6, new byte[] { 1, 1, 1, 2, 2, 2, 2, 1, 1, 1 });
            symbolTable['\u0007'] = new BarcodeSymbol('\u0007', (byte)7, new byte[] { 1, 1, 1, 1, 2, 1, 2, 2, 1, 2 });
            symbolTable['\u0008'] = new BarcodeSymbol('\u0008', (byte)8, new byte[] { 1, 2, 1, 1, 2, 1, 2, 2, 1, 1 });
            symbolTable['\u0009'] = new BarcodeSymbol('\u0009', (byte)9, new byte[] { 1, 1, 1, 2, 2, 1, 2, 2, 1, 1 });
            symbolTable['\u000A'] = new BarcodeSymbol('\u000A', (byte)10, new byte[] { 2, 1, 1, 1, 1, 2, 1, 2, 2, 1 });
            symbolTable['\u000B'] = new BarcodeSymbol('\u000B', (byte)11, new byte[] { 2, 2, 1, 1, 1, 1, 1, 1, 2, 2 });
            symbolTable['\u000C'] = new BarcodeSymbol('\u000C', (byte)12, new byte[] { 2, 1, 1, 2, 1, 1, 1, 1, 2, 2 });
            symbolTable['\u000D'] = new BarcodeSymbol('\u000D', (byte)13, new byte[] { 2, 2, 1, 2, 1, 1, 1, 1, 2, 1 });
            symbolTable['\u000E'] = new BarcodeSymbol('\u000E', (byte)14, new byte[] { 2, 1, 1, 1, 1, 2, 1, 1, 2, 2 });
            symbolTable['\u000F'] = new BarcodeSymbol('\u000F', (byte)15, new byte[] { 2, 2, 1, 1, 1, 2, 1, 1, 2, 1 });
            symbolTable['\u0010'] = new BarcodeSymbol('\u0010', (byte)16, new byte[] { 2, 1, 1, 2, 1, 2, 1, 1, 2, 1 });
            symbolTable['\u0011'] = new BarcodeSymbol('\u0011', (byte)17, new byte[] { 2, 1, 1, 1, 1, 1, 1, 2, 2, 2 });
            symbolTable['\u0012'] = new BarcodeSymbol('\u0012', (byte)18, new byte[] { 2, 2, 1, 1, 1, 1, 1, 2, 2, 1 });
            symbolTable['\u0013'] = new BarcodeSymbol('\u0013', (byte)19, new byte[] { 2, 1, 1, 2, 1, 1, 1, 2, 2, 1 });
            symbolTable['\u0014'] = new BarcodeSymbol('\u0014', (byte)20, new byte[] { 1, 1, 2, 1, 1, 2, 1, 2, 2, 1 });
            symbolTable['\u0015'] = new BarcodeSymbol('\u0015', (byte)21, new byte[] { 1, 2, 2, 1, 1, 1, 1, 1, 2, 2 });
            symbolTable['\u0016'] = new BarcodeSymbol('\u0016', (byte)22, new byte[] { 1, 1, 2, 2, 1, 1, 1, 1, 2, 2 });
            symbolTable['\u0017'] = new BarcodeSymbol('\u0017', (byte)23, new byte[] { 1, 2, 2, 2, 1, 1, 1, 1, 2, 1 });
            symbolTable['\u0018'] = new BarcodeSymbol('\u0018', (byte)24, new byte[] { 1, 1, 2, 1, 1, 2, 1, 1, 2, 2 });
            symbolTable['\u0019'] = new BarcodeSymbol('\u0019', (byte)25, new byte[] { 1, 2, 2, 1, 1, 2, 1, 1, 2, 1 });
            symbolTable['\u001A'] = new BarcodeSymbol('\u001A', (byte)26, new byte[] { 1, 1, 2, 2, 1, 2, 1, 1, 2, 1 });
            symbolTable['\u001B'] = new BarcodeSymbol('\u001B', (byte)27, new byte[] { 1, 1, 2, 1, 1, 1, 1, 2, 2, 2 });
            symbolTable['\u001C'] = new BarcodeSymbol('\u001C', (byte)28, new byte[] { 1, 2, 2, 1, 1, 1, 1, 2, 2, 1 });
            symbolTable['\u001D'] = new BarcodeSymbol('\u001D', (byte)29, new byte[] { 1, 1, 2, 2, 1, 1, 1, 2, 2, 1 });
            symbolTable['\u001E'] = new BarcodeSymbol('\u001E', (byte)30, new byte[] { 2, 1, 2, 1, 1, 2, 1, 2, 1, 1 });
            symbolTable['\u001F'] = new BarcodeSymbol('\u001F', (byte)31, new byte[] { 2, 2, 2, 1, 1, 1, 1, 1, 1, 2 });
            symbolTable['\u0020'] = new BarcodeSymbol('\u0020', (byte)32, new byte[] { 2, 1, 2, 2, 1, 1, 1, 1, 1, 2 });
            symbolTable['\u0021'] = new BarcodeSymbol('\u0021', (byte)33, new byte[] { 2, 2, 2, 2, 1, 1, 1, 1, 1, 1 });
            symbolTable['\u0022'] = new BarcodeSymbol('\u0022', (byte)34, new byte[] { 2, 1, 2, 1, 1, 2, 1, 1, 1, 2 });
            symbolTable['\u0023'] = new BarcodeSymbol('\u0023', (byte)35, new byte[] { 2, 2, 2, 1, 1, 2, 1, 1, 1, 1 });
            symbolTable['\u0024'] = new BarcodeSymbol('\u0024', (byte)36, new byte[] { 2, 1, 2, 2, 1, 2, 1, 1, 1, 1 });
            symbolTable['\u0025'] = new BarcodeSymbol('\u0025', (byte)37, new byte[] { 2, 1, 2, 1, 1, 1, 1, 2, 1, 2 });
            symbolTable['\u0026'] = new BarcodeSymbol('\u0026', (byte)38, new byte[] { 2, 2, 2, 1, 1, 1, 1, 2, 1, 1 });
            symbolTable['\u0027'] = new BarcodeSymbol('\u0027', (byte)39, new byte[] { 2, 1, 2, 2, 1, 1, 1, 2, 1, 1 });
            symbolTable['\u0028'] = new BarcodeSymbol('\u0028', (byte)40, new byte[] { 1, 1, 1, 1, 2, 2, 1, 2, 2, 1 });
            symbolTable['\u0029'] = new BarcodeSymbol('\u0029', (byte)41, new byte[] { 1, 2, 1, 1, 2, 1, 1, 1, 2, 2 });
            symbolTable['\u002A'] = new BarcodeSymbol('\u002A', (byte)42, new byte[] { 1, 1, 1, 2, 2, 1, 1, 1, 2, 2 });
            symbolTable['\u002B'] = new BarcodeSymbol('\u002B', (byte)43, new byte[] { 1, 2, 1, 2, 2, 1, 1, 1, 2, 1 });
            symbolTable['\u002C'] = new BarcodeSymbol('\u002C', (byte)44, new byte[] { 1, 1, 1, 1, 2, 2, 1, 1, 2, 2 });
            symbolTable['\u002D'] = new BarcodeSymbol('\u002D', (byte)45, new byte[] { 1, 2, 1, 1, 2, 2, 1, 1, 2, 1 });
            symbolTable['\u002E'] = new BarcodeSymbol('\u002E', (byte)46, new byte[] { 1, 1, 1, 2, 2, 2, 1, 1, 2, 1 });
            symbolTable['\u002F'] = new BarcodeSymbol('\u002F', (byte)47, new byte[] { 1, 1, 1, 1, 2, 1, 1, 2, 2, 2 });
            symbolTable['\u0030'] = new BarcodeSymbol('\u0030', (byte)48, new byte[] { 1, 2, 1, 1, 2, 1, 1, 2, 2, 1 });
            symbolTable['\u0031'] = new BarcodeSymbol('\u0031', (byte)49, new byte[] { 1, 1, 1, 2, 2, 1, 1, 2, 2, 1 });
            symbolTable['\u0032'] = new BarcodeSymbol('\u0032', (byte)50, new byte[] { 2, 1, 1, 1, 2, 2, 1, 2, 1, 1 });
            symbolTable['\u0033'] = new BarcodeSymbol('\u0033', (byte)51, new byte[] { 2, 2, 1, 1, 2, 1, 1, 1, 1, 2 });
            symbolTable['\u0034'] = new BarcodeSymbol('\u0034', (byte)52, new byte[] { 2, 1, 1, 2, 2, 1, 1, 1, 1, 2 });
            symbolTable['\u0035'] = new BarcodeSymbol('\u0035', (byte)53, new byte[] { 2, 2, 1, 2, 2, 1, 1, 1, 1, 1 });
            symbolTable['\u0036'] = new BarcodeSymbol('\u0036', (byte)54, new byte[] { 2, 1, 1, 1, 2, 2, 1, 1, 1, 2 });
            symbolTable['\u0037'] = new BarcodeSymbol('\u0037', (byte)55, new byte[] { 2, 2, 1, 1, 2, 2, 1, 1, 1, 1 });
            symbolTable['\u0038'] = new BarcodeSymbol('\u0038', (byte)56, new byte[] { 2, 1, 1, 2, 2, 2, 1, 1, 1, 1 });
            symbolTable['\u0039'] = new BarcodeSymbol('\u0039', (byte)57, new byte[] { 2, 1, 1, 1, 2, 1, 1, 2, 1, 2 });
            symbolTable['\u003A'] = new BarcodeSymbol('\u003A', (byte)58, new byte[] { 2, 2, 1, 1, 2, 1, 1, 2, 1, 1 });
            symbolTable['\u003B'] = new BarcodeSymbol('\u003B', (byte)59, new byte[] { 2, 1, 1, 2, 2, 1, 1, 2, 1, 1 });
            symbolTable['\u003C'] = new BarcodeSymbol('\u003C', (byte)60, new byte[] { 1, 1, 2, 1, 2, 2, 1, 2, 1, 1 });
            symbolTable['\u003D'] = new BarcodeSymbol('\u003D', (byte)61, new byte[] { 1, 2, 2, 1, 2, 1, 1, 1, 1, 2 });
            symbolTable['\u003E'] = new BarcodeSymbol('\u003E', (byte)62, new byte[] { 1, 1, 2, 2, 2, 1, 1, 1, 1, 2 });
            symbolTable['\u003F'] = new BarcodeSymbol('\u003F', (byte)63, new byte[] { 1, 2, 2, 2, 2, 1, 1, 1, 1, 1 });
            symbolTable['\u0040'] = new BarcodeSymbol('\u0040', (byte)64, new byte[] { 1, 1, 2, 1, 2, 2, 1, 1, 1, 2 });
            symbolTable['\u0041'] = new BarcodeSymbol('\u0041', (byte)65, new byte[] { 1, 2, 2, 1, 2, 2, 1, 1, 1, 1 });
            symbolTable['\u0042'] = new BarcodeSymbol('\u0042', (byte)66, new byte[] { 1, 1, 2, 2, 2, 2, 1, 1, 1, 1 });
            symbolTable['\u0043'] = new BarcodeSymbol('\u0043', (byte)67, new byte[] { 1, 1, 2, 1, 2, 1, 1, 2, 1, 2 });
            symbolTable['\u0044'] = new BarcodeSymbol('\u0044', (byte)68, new byte[] { 1, 2, 2, 1, 2, 1, 1, 2, 1, 1 });
            symbolTable['\u0045'] = new BarcodeSymbol('\u0045', (byte)69, new byte[] { 1, 1, 2, 2, 2, 1, 1, 2, 1, 1 });
            symbolTable['\u0046'] = new BarcodeSymbol('\u0046', (byte)70, new byte[] { 1, 1, 1, 1, 1, 2, 2, 2, 2, 1 });
            symbolTable['\u0047'] = new BarcodeSymbol('\u0047', (byte)71, new byte[] { 1, 2, 1, 1, 1, 1, 2, 1, 2, 2 });
            symbolTable['\u0048'] = new BarcodeSymbol('\u0048', (byte)72, new byte[] { 1, 1, 1, 2, 1, 1, 2, 1, 2, 2 });
            symbolTable['\u0049'] = new BarcodeSymbol('\u0049', (byte)73, new byte[] { 1, 2, 1, 2, 1, 1, 2, 1, 2, 1 });
            symbolTable['\u004A'] = new BarcodeSymbol('\u004A', (byte)74, new byte[] { 1, 1, 1, 1, 1, 2, 2, 1, 2, 2 });
            symbolTable['\u004B'] = new BarcodeSymbol('\u004B', (byte)75, new byte[] { 1, 2, 1, 1, 1, 2, 2, 1, 2, 1 });
            symbolTable['\u004C'] = new BarcodeSymbol('\u004C', (byte)76, new byte[] { 1, 1, 1, 2, 1, 2, 2, 1, 2, 1 });
            symbolTable['\u004D'] = new BarcodeSymbol('\u004D', (byte)77, new byte[] { 1, 1, 1, 1, 1, 1, 2, 2, 2, 2 });
            symbolTable['\u004E'] = new BarcodeSymbol('\u004E', (byte)78, new byte[] { 1, 2, 1, 1, 1, 1, 2, 2, 2, 1 });
            symbolTable['\u004F'] = new BarcodeSymbol('\u004F', (byte)79, new byte[] { 1, 1, 1, 2, 1, 1, 2, 2, 2, 1 });
            symbolTable['\u0050'] = new BarcodeSymbol('\u0050', (byte)80, new byte[] { 2, 1, 1, 1, 1, 2, 2, 2, 1, 1 });
            symbolTable['\u0051'] = new BarcodeSymbol('\u0051', (byte)81, new byte[] { 2, 2, 1, 1, 1, 1, 2, 1, 1, 2 });
            symbolTable['\u0052'] = new BarcodeSymbol('\u0052', (byte)82, new byte[] { 2, 1, 1, 2, 1, 1, 2, 1, 1, 2 });
            symbolTable['\u0053'] = new BarcodeSymbol('\u0053', (byte)83, new byte[] { 2, 2, 1, 2, 1, 1, 2, 1, 1, 1 });
            symbolTable['\u0054'] = new BarcodeSymbol('\u0054', (byte)84, new byte[] { 2, 1, 1, 1, 1, 2, 2, 1, 1, 2 });
            symbolTable['\u0055'] = new BarcodeSymbol('\u0055', (byte)85, new byte[] { 2, 2, 1, 1, 1, 2, 2, 1, 1, 1 });
            symbolTable['\u0056'] = new BarcodeSymbol('\u0056', (byte)86, new byte[] { 2, 1, 1, 2, 1, 2, 2, 1, 1, 1 });
            symbolTable['\u0057'] = new BarcodeSymbol('\u0057', (byte)87, new byte[] { 2, 1, 1, 1, 1, 1, 2, 2, 1, 2 });
            symbolTable['\u0058'] = new BarcodeSymbol('\u0058', (byte)88, new byte[] { 2, 2, 1, 1, 1, 1, 2, 2, 1, 1 });
            symbolTable['\u0059'] = new BarcodeSymbol('\u0059', (byte)89, new byte[] { 2, 1, 1, 2, 1, 1, 2, 2, 1, 1 });
            symbolTable['\u005A'] = new BarcodeSymbol('\u005A', (byte)90, new byte[] { 1, 1, 2, 1, 1, 2, 2, 2, 1, 1 });
            symbolTable['\u005B'] = new BarcodeSymbol('\u005B', (byte)91, new byte[] { 1, 2, 2, 1, 1, 1, 2, 1, 1, 2 });
            symbolTable['\u005C'] = new BarcodeSymbol('\u005C', (byte)92, new byte[] { 1, 1, 2, 2, 1, 1, 2, 1, 1, 2 });
            symbolTable['\u005D'] = new BarcodeSymbol('\u005D', (byte)93, new byte[] { 1, 2, 2, 2, 1, 1, 2, 1, 1, 1 });
            symbolTable['\u005E'] = new BarcodeSymbol('\u005E', (byte)94, new byte[] { 1, 1, 2, 1, 1, 2, 2, 1, 1, 2 });
            symbolTable['\u005F'] = new BarcodeSymbol('\u005F', (byte)95, new byte[] { 1, 2, 2, 1, 1, 2, 2, 1, 1, 1 });
            symbolTable['\u0060'] = new BarcodeSymbol('\u0060', (byte)96, new byte[] { 1, 1, 2, 2, 1, 2, 2, 1, 1, 1 });
            symbolTable['\u0061'] = new BarcodeSymbol('\u0061', (byte)97, new byte[] { 1, 1, 2, 1, 1, 1, 2, 2, 1, 2 });
            symbolTable['\u0062'] = new BarcodeSymbol('\u0062', (byte)98, new byte[] { 1, 2, 2, 1, 1, 1, 2, 2, 1, 1 });
            symbolTable['\u0063'] = new BarcodeSymbol('\u0063', (byte)99, new byte[] { 1, 1, 2, 2, 1, 1, 2, 2, 1, 1 });
            // The start and stop entries use value 0 and have pattern arrays of four and three
            // elements instead of ten. Their keys lie above 99, so no digit pair from
            // GetDataToEncode can produce them.
            symbolTable['\u00FE'] = new BarcodeSymbol('\u00FE', (byte)0, new byte[] { 1, 1, 1, 1 });
            symbolTable['\u00FF'] = new BarcodeSymbol('\u00FF', (byte)0, new byte[] { 2, 1, 1 });
        }
        
        /// <summary>
        /// Gets data to encode.
        /// </summary>
        /// <param name="originalData">Original data to encode.</param>
        /// <returns>Data to encode.</returns>
        protected override string GetDataToEncode(string originalData)
        {
            // The result gets one char per digit pair, so it is half as long as the padded digit
            // string.
            StringBuilder dataToEncode = new StringBuilder();
            string dataString = originalData;

            // An odd-length string gets a leading zero so that it splits evenly into pairs without
            // changing its numeric value. For example, "12345" becomes "012345". A null argument
            // throws a NullReferenceException here when Length is read.
            if (dataString.Length % 2 == 1)
                dataString = "0" + dataString;

            // Steps through the string two characters at a time. For "012345" the pairs are 01, 23
            // and 45, which are appended as chars 1, 23 and 45. An empty string skips the loop and
            // produces an empty result.
            for (int i = 0; i < dataString.Length; i += 2)
            {
                // A two-digit substring parses to a value from 0 to 99. Cast to a char, it becomes
                // the key of one symbolTable entry.
                var tt = (char)int.Parse(dataString.Substring(i, 2));
                dataToEncode.Append(tt);
            }

            // Each char of the result indexes symbolTable directly, so the table must contain
            // every value from 0 to 99 for any digit input to encode.
            return dataToEncode.ToString();
        }


        /// <summary>
        /// Gets text of barcode.
        /// </summary>
        /// <returns>Text of barcode.</returns>
        protected override string GetBarcodeSymbols()
        {
            // The start symbol is emitted only when it is not the null char and
            // showStartStopCharacters is true; otherwise an empty string takes its place. With the
            // value set in Initialize, only the flag decides. The stop symbol on the next line
            // follows the same rule.
            string startSymbols = startSymbol != default(char) && showStartStopCharacters ? new string(startSymbol, 1) : "";
            string stopSymbols = stopSymbol != default(char) && showStartStopCharacters ? new string(stopSymbol, 1) : "";

            char[] checkSumSymbols = null;
            string checkSumSymbolsString = "";

            // The checksum chars are joined to the data before pairing, so they count toward the
            // length parity. Four data digits plus one checksum char make five, and
            // GetDataToEncode then adds a leading zero. The checksum chars must be digits as well,
            // since they are parsed in pairs together with the data.
            checkSumSymbols = GetCheckSumSymbols();

            // A null result means no checksum, and checkSumSymbolsString stays empty. In that case
            // only the data digits are paired.
            if (checkSumSymbols != null)
            {
                for (int i = 0; i < checkSumSymbols.Length; i++)
                {
                    // Checksum chars are appended in array order, so their order sets where they
                    // fall among the final digit pairs.
                    checkSumSymbolsString += checkSumSymbols[i];
                }
            }

            // Only the data part goes through GetDataToEncode. The start and stop symbols are
            // already keys in symbolTable and must not be parsed as digits.
            return startSymbols + GetDataToEncode(data + checkSumSymbolsString) + stopSymbols;
        }
    }
}
