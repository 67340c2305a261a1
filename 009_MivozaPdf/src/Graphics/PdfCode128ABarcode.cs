/*
 * Builds the fixed Code 128 subset A variant of the mixed barcode class. Initialize runs the base
 * setup first, then narrows the allowed characters and fills symbolTable with one entry for each
 * supported character, plus the start and stop entries. Each entry ties a character to a symbol
 * value and a byte pattern, and those values feed the weighted sum in the base GetCheckSumSymbols.
 * Both constructors clear isMixedBarcode and GetDataToEncode returns the data unchanged, so the
 * checksum is resolved through GetSymbolByValue on this fixed table. The mixed base class also
 * creates fresh instances of this class and reads their StartSymbol, StopSymbol, AllowedSymbols
 * and SymbolTable to borrow subset A symbols.
 */
namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Represents a Code 128 suite A symbology barcode.
    /// </summary>
    public class PdfCode128ABarcode : PdfCode128Barcode
    {
        /// <summary>
        /// Key of the entry with value 98. The mixed encoder writes it in front of a single
        /// character taken from the other text subset, and it reads this same key from the B table
        /// as well.
        /// </summary>
        internal const char ShiftSymbol = 'ô';
        /// <summary>
        /// Key of the entry with value 99. The mixed encoder appends it when four or more digits
        /// follow in a row, and from then on it encodes digit pairs from the C table.
        /// </summary>
        internal const char CodeCSymbol = 'ü';
        /// <summary>
        /// Key of the entry with value 100. The mixed encoder appends it when leaving subset A or C
        /// for subset B, reading the symbol from the table of the subset it is leaving.
        /// </summary>
        internal const char CodeBSymbol = 'û';

        /// <summary>
        /// Creates a new instance of the barcode.
        /// </summary>
        public PdfCode128ABarcode()
        {
            // The implicit base constructor has just set isMixedBarcode to true and both quiet
            // zones to 10.0. Clearing the flag makes GetCheckSumSymbols use GetSymbolByValue.
            // Because GetDataToEncode is overridden below, the table built by Initialize is never
            // cleared by the mixed encoding path.
            isMixedBarcode = false;
        }

        /// <summary>
        /// Creates a new instance of the barcode, with specified data.
        /// </summary>
        /// <param name="data"> The text or data to encode. </param>
        public PdfCode128ABarcode(string data)
            : base(data)
        {
            // base(data) assigns Data while isMixedBarcode is still true, so the flag is cleared
            // only after that assignment.
            isMixedBarcode = false;
        }

        /// <summary>
        /// Initializes barcode members to default values.
        /// </summary>
        protected override void Initialize()
        {
            // The base Initialize runs first so that its stop key, checksum flags and zero
            // intercharacter gap apply here too; the assignments below then replace its wider
            // allowedSymbols list.
            base.Initialize();

            // The start key 'ù' has value 103 in the table below, and GetCheckSumSymbols uses that
            // value as the first term of the weighted sum, before any data character is added.
            startSymbol = 'ù';
            // Subset A accepts 101 characters: the 32 control characters, space through
            // underscore, and 'ð' to 'ô'. The backquote, lowercase letters, braces, tilde and DEL
            // are left out, and the mixed encoder tests this list through AllowedSymbols when it
            // chooses between subsets A and B.
            allowedSymbols = "\0\u0001\u0002\u0003\u0004\u0005\u0006\u0007\u0008\t\n\u000B\u000C\r\u000E\u000F\u0010\u0011\u0012\u0013\u0014\u0015\u0016\u0017\u0018\u0019\u001A\u001B\u001C\u001D\u001E\u001F !\"#$%&'()*+,-./0123456789:;<=>?@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\]^_ðñòóô";

            symbolTable['\0'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('\0', 64, new byte[] { 1, 1, 1, 4, 2, 2 });
            symbolTable['\u0001'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('\u0001', 65, new byte[] { 1, 2, 1, 1, 2, 4 });
            symbolTable['\u0002'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('\u0002', 66, new byte[] { 1, 2, 1, 4, 2, 1 });
            symbolTable['\u0003'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('\u0003', 67, new byte[] { 1, 4, 1, 1, 2, 2 });
            symbolTable['\u0004'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('\u0004', 68, new byte[] { 1, 4, 1, 2, 2, 1 });
            symbolTable['\u0005'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('\u0005', 69, new byte[] { 1, 1, 2, 2, 1, 4 });
            symbolTable['\u0006'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('\u0006', 70, new byte[] { 1, 1, 2, 4, 1, 2 });
            symbolTable['\u0007'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('\u0007', 71, new byte[] { 1, 2, 2, 1, 1, 4 });
            symbolTable['\u0008'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('\u0008', 72, new byte[] { 1, 2, 2, 4, 1, 1 });
            symbolTable['\t'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('\t', 73, new byte[] { 1, 4, 2, 1, 1, 2 });
            symbolTable['\n'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('\n', 74, new byte[] { 1, 4, 2, 2, 1, 1 });
            symbolTable['\u000B'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('\u000B', 75, new byte[] { 2, 4, 1, 2, 1, 1 });
            symbolTable['\u000C'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('\u000C', 76, new byte[] { 2, 2, 1, 1, 1, 4 });
            symbolTable['\r'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('\r', 77, new byte[] { 4, 1, 3, 1, 1, 1 });
            symbolTable['\u000E'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('\u000E', 78, new byte[] { 2, 4, 1, 1, 1, 2 });
            symbolTable['\u000F'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('\u000F', 79, new byte[] { 1, 3, 4, 1, 1, 1 });
            symbolTable['\u0010'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('\u0010', 80, new byte[] { 1, 1, 1, 2, 4, 2 });
            symbolTable['\u0011'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('\u0011', 81, new byte[] { 1, 2, 1, 1, 4, 2 });
            symbolTable['\u0012'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('\u0012', 82, new byte[] { 1, 2, 1, 2, 4, 1 });
            symbolTable['\u0013'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('\u0013', 83, new byte[] { 1, 1, 4, 2, 1, 2 });
            symbolTable['\u0014'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('\u0014', 84, new byte[] { 1, 2, 4, 1, 1, 2 });
            symbolTable['\u0015'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('\u0015', 85, new byte[] { 1, 2, 4, 2, 1, 1 });
            symbolTable['\u0016'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('\u0016', 86, new byte[] { 4, 1, 1, 2, 1, 2 });
            symbolTable['\u0017'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('\u0017', 87, new byte[] { 4, 2, 1, 1, 1, 2 });
            symbolTable['\u0018'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('\u0018', 88, new byte[] { 4, 2, 1, 2, 1, 1 });
            symbolTable['\u0019'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('\u0019', 89, new byte[] { 2, 1, 2, 1, 4, 1 });
            symbolTable['\u001A'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('\u001A', 90, new byte[] { 2, 1, 4, 1, 2, 1 });
            symbolTable['\u001B'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('\u001B', 91, new byte[] { 4, 1, 2, 1, 2, 1 });
            symbolTable['\u001C'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('\u001C', 92, new byte[] { 1, 1, 1, 1, 4, 3 });
            symbolTable['\u001D'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('\u001D', 93, new byte[] { 1, 1, 1, 3, 4, 1 });
            symbolTable['\u001E'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('\u001E', 94, new byte[] { 1, 3, 1, 1, 4, 1 });
            symbolTable['\u001F'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('\u001F', 95, new byte[] { 1, 1, 4, 1, 1, 3 });
            // From space to underscore the value is the character code minus 32. So ' ' is 0, '0'
            // (48) is 16, 'A' (65) is 33 and '_' (95) is 63, and these are the values weighted by
            // position in the checksum.
            symbolTable[' '] = new Mivoza.Pdf.NetStandard.BarcodeSymbol(' ', 0, new byte[] { 2, 1, 2, 2, 2, 2 });
            symbolTable['!'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('!', 1, new byte[] { 2, 2, 2, 1, 2, 2 });
            symbolTable['"'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('"', 2, new byte[] { 2, 2, 2, 2, 2, 1 });
            symbolTable['#'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('#', 3, new byte[] { 1, 2, 1, 2, 2, 3 });
            symbolTable['$'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('$', 4, new byte[] { 1, 2, 1, 3, 2, 2 });
            symbolTable['%'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('%', 5, new byte[] { 1, 3, 1, 2, 2, 2 });
            symbolTable['&'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('&', 6, new byte[] { 1, 2, 2, 2, 1, 3 });
            symbolTable['\''] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('\'', 7, new byte[] { 1, 2, 2, 3, 1, 2 });
            symbolTable['('] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('(', 8, new byte[] { 1, 3, 2, 2, 1, 2 });
            symbolTable[')'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol(')', 9, new byte[] { 2, 2, 1, 2, 1, 3 });
            symbolTable['*'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('*', 10, new byte[] { 2, 2, 1, 3, 1, 2 });
            symbolTable['+'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('+', 11, new byte[] { 2, 3, 1, 2, 1, 2 });
            symbolTable[','] = new Mivoza.Pdf.NetStandard.BarcodeSymbol(',', 12, new byte[] { 1, 1, 2, 2, 3, 2 });
            symbolTable['-'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('-', 13, new byte[] { 1, 2, 2, 1, 3, 2 });
            symbolTable['.'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('.', 14, new byte[] { 1, 2, 2, 2, 3, 1 });
            symbolTable['/'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('/', 15, new byte[] { 1, 1, 3, 2, 2, 2 });
            symbolTable['0'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('0', 16, new byte[] { 1, 2, 3, 1, 2, 2 });
            symbolTable['1'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('1', 17, new byte[] { 1, 2, 3, 2, 2, 1 });
            symbolTable['2'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('2', 18, new byte[] { 2, 2, 3, 2, 1, 1 });
            symbolTable['3'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('3', 19, new byte[] { 2, 2, 1, 1, 3, 2 });
            symbolTable['4'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('4', 20, new byte[] { 2, 2, 1, 2, 3, 1 });
            symbolTable['5'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('5', 21, new byte[] { 2, 1, 3, 2, 1, 2 });
            symbolTable['6'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('6', 22, new byte[] { 2, 2, 3, 1, 1, 2 });
            symbolTable['7'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('7', 23, new byte[] { 3, 1, 2, 1, 3, 1 });
            symbolTable['8'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('8', 24, new byte[] { 3, 1, 1, 2, 2, 2 });
            symbolTable['9'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('9', 25, new byte[] { 3, 2, 1, 1, 2, 2 });
            symbolTable[':'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol(':', 26, new byte[] { 3, 2, 1, 2, 2, 1 });
            symbolTable[';'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol(';', 27, new byte[] { 3, 1, 2, 2, 1, 2 });
            symbolTable['<'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('<', 28, new byte[] { 3, 2, 2, 1, 1, 2 });
            symbolTable['='] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('=', 29, new byte[] { 3, 2, 2, 2, 1, 1 });
            symbolTable['>'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('>', 30, new byte[] { 2, 1, 2, 1, 2, 3 });
            symbolTable['?'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('?', 31, new byte[] { 2, 1, 2, 3, 2, 1 });
            symbolTable['@'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('@', 32, new byte[] { 2, 3, 2, 1, 2, 1 });
            symbolTable['A'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('A', 33, new byte[] { 1, 1, 1, 3, 2, 3 });
            symbolTable['B'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('B', 34, new byte[] { 1, 3, 1, 1, 2, 3 });
            symbolTable['C'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('C', 35, new byte[] { 1, 3, 1, 3, 2, 1 });
            symbolTable['D'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('D', 36, new byte[] { 1, 1, 2, 3, 1, 3 });
            symbolTable['E'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('E', 37, new byte[] { 1, 3, 2, 1, 1, 3 });
            symbolTable['F'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('F', 38, new byte[] { 1, 3, 2, 3, 1, 1 });
            symbolTable['G'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('G', 39, new byte[] { 2, 1, 1, 3, 1, 3 });
            symbolTable['H'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('H', 40, new byte[] { 2, 3, 1, 1, 1, 3 });
            symbolTable['I'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('I', 41, new byte[] { 2, 3, 1, 3, 1, 1 });
            symbolTable['J'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('J', 42, new byte[] { 1, 1, 2, 1, 3, 3 });
            symbolTable['K'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('K', 43, new byte[] { 1, 1, 2, 3, 3, 1 });
            symbolTable['L'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('L', 44, new byte[] { 1, 3, 2, 1, 3, 1 });
            symbolTable['M'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('M', 45, new byte[] { 1, 1, 3, 1, 2, 3 });
            symbolTable['N'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('N', 46, new byte[] { 1, 1, 3, 3, 2, 1 });
            symbolTable['O'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('O', 47, new byte[] { 1, 3, 3, 1, 2, 1 });
            symbolTable['P'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('P', 48, new byte[] { 3, 1, 3, 1, 2, 1 });
            symbolTable['Q'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('Q', 49, new byte[] { 2, 1, 1, 3, 3, 1 });
            symbolTable['R'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('R', 50, new byte[] { 2, 3, 1, 1, 3, 1 });
            symbolTable['S'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('S', 51, new byte[] { 2, 1, 3, 1, 1, 3 });
            symbolTable['T'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('T', 52, new byte[] { 2, 1, 3, 3, 1, 1 });
            symbolTable['U'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('U', 53, new byte[] { 2, 1, 3, 1, 3, 1 });
            symbolTable['V'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('V', 54, new byte[] { 3, 1, 1, 1, 2, 3 });
            symbolTable['W'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('W', 55, new byte[] { 3, 1, 1, 3, 2, 1 });
            symbolTable['X'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('X', 56, new byte[] { 3, 3, 1, 1, 2, 1 });
            symbolTable['Y'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('Y', 57, new byte[] { 3, 1, 2, 1, 1, 3 });
            symbolTable['Z'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('Z', 58, new byte[] { 3, 1, 2, 3, 1, 1 });
            symbolTable['['] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('[', 59, new byte[] { 3, 3, 2, 1, 1, 1 });
            symbolTable['\\'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('\\', 60, new byte[] { 3, 1, 4, 1, 1, 1 });
            symbolTable[']'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol(']', 61, new byte[] { 2, 2, 1, 4, 1, 1 });
            symbolTable['^'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('^', 62, new byte[] { 4, 3, 1, 1, 1, 1 });
            symbolTable['_'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('_', 63, new byte[] { 1, 1, 1, 2, 2, 4 });
            // The characters 'ð' to 'ô' do not follow the code-point rule. They map to 'ò' 96, 'ñ'
            // 97, 'ô' 98, 'ó' 101 and 'ð' 102, and together with the entries for 99 and 100 below
            // they fill the values 96 to 102.
            symbolTable['ð'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('ð', 102, new byte[] { 4, 1, 1, 1, 3, 1 });
            symbolTable['ñ'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('ñ', 97, new byte[] { 4, 1, 1, 1, 1, 3 });
            symbolTable['ò'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('ò', 96, new byte[] { 1, 1, 4, 3, 1, 1 });
            symbolTable['ó'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('ó', 101, new byte[] { 3, 1, 1, 1, 4, 1 });
            // These three keys reuse the constants, so the mixed encoder can fetch the same
            // entries by name from the A table. 'ô' is in allowedSymbols, but 'û' and 'ü' are not,
            // so those two are not accepted as input characters.
            symbolTable[ShiftSymbol] = new Mivoza.Pdf.NetStandard.BarcodeSymbol(ShiftSymbol, 98, new byte[] { 4, 1, 1, 3, 1, 1 });
            symbolTable[CodeCSymbol] = new Mivoza.Pdf.NetStandard.BarcodeSymbol(CodeCSymbol, 99, new byte[] { 1, 1, 3, 1, 4, 1 });
            symbolTable[CodeBSymbol] = new Mivoza.Pdf.NetStandard.BarcodeSymbol(CodeBSymbol, 100, new byte[] { 1, 1, 4, 1, 3, 1 });
            // The start entry sits under 'ù', the key assigned to startSymbol above; the base
            // class copies it through barCodeA.StartSymbol whenever it opens a barcode in subset
            // A.
            symbolTable['ù'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('ù', 103, new byte[] { 2, 1, 1, 4, 1, 2 });
            // The stop entry sits under 'ÿ', the key base.Initialize stored in stopSymbol, with
            // value -1 and seven bytes. GetCheckSumSymbols sums only the start entry and the
            // characters of the data to encode, so the stop entry is not added there.
            symbolTable['ÿ'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('ÿ', -1, new byte[] { 2, 3, 3, 1, 1, 1, 2 });
        }

        /// <summary>
        /// Formats the barcode data.
        /// </summary>
        /// <param name="originalData"> Barcode data. </param>
        /// <returns> Formatted data. </returns>
        protected override string GetDataToEncode(string originalData)
        {
            // Data is encoded as given, one table entry per character, so the checksum weights
            // each input character by its position. For "AB" the sum is 103 + 33 x 1 + 34 x 2 =
            // 204, and 204 % 103 = 101, which is the value stored under 'ó'.
            return originalData;
        }
    }
}
