/*
 * Defines two 1D barcode types on top of Pdf1DBarcode by filling its shared fields from
 * Initialize. The base constructor calls Initialize after setting its defaults and before any data
 * is assigned, so the allowed-symbol list is already in place when the Data setter validates
 * input. Codabar only supplies its symbol table and its start and stop characters. Code 11 also
 * turns checksums on by default and overrides GetCheckSumSymbols. The base class appends that
 * result after the data when it builds the symbol string, and adds it to the printed text only
 * when ShowCheckSum is set.
 */
namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Represents a Codabar barcode.
    /// </summary>
    public class PdfCodabarBarcode : Pdf1DBarcode
    {
        /// <summary>
        /// Initializes new instance of the PdfCodabarBarcode class.
        /// </summary>
        public PdfCodabarBarcode()
            : base()
        {
        }

        /// <summary>
        /// Initializes new instance of the PdfCodabarBarcode class.
        /// </summary>
        /// <param name="data">The data to encode.</param>
        public PdfCodabarBarcode(string data)
            : base(data)
        {
        }

        /// <summary>
        /// Initializes all needed properties before rendering.
        /// </summary>
        protected override void Initialize()
        {
            // The base class wraps the data in these two characters while showStartStopCharacters
            // is set. They are left out of allowedSymbols, so user data cannot contain them.
            startSymbol = 'A';
            stopSymbol = 'B';
            allowedSymbols = "0123456789-$:/.+";

            // Each entry lists seven element widths in X dimensions, starting with a bar and
            // alternating with spaces, since RenderSymbol draws only even indexes. For example,
            // '0' sums to 9 modules. Every check value is 0, and this class keeps the base
            // GetCheckSumSymbols, which returns null.
            symbolTable['0'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('0', 0, new byte[] { 1, 1, 1, 1, 1, 2, 2 });
            symbolTable['1'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('1', 0, new byte[] { 1, 1, 1, 1, 2, 2, 1 });
            symbolTable['2'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('2', 0, new byte[] { 1, 1, 1, 2, 1, 1, 2 });
            symbolTable['3'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('3', 0, new byte[] { 2, 2, 1, 1, 1, 1, 1 });
            symbolTable['4'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('4', 0, new byte[] { 1, 1, 2, 1, 1, 2, 1 });
            symbolTable['5'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('5', 0, new byte[] { 2, 1, 1, 1, 1, 2, 1 });
            symbolTable['6'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('6', 0, new byte[] { 1, 2, 1, 1, 1, 1, 2 });
            symbolTable['7'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('7', 0, new byte[] { 1, 2, 1, 1, 2, 1, 1 });
            symbolTable['8'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('8', 0, new byte[] { 1, 2, 2, 1, 1, 1, 1 });
            symbolTable['9'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('9', 0, new byte[] { 2, 1, 1, 2, 1, 1, 1 });
            symbolTable['-'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('-', 0, new byte[] { 1, 1, 1, 2, 2, 1, 1 });
            symbolTable['$'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('$', 0, new byte[] { 1, 1, 2, 2, 1, 1, 1 });
            symbolTable[':'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol(':', 0, new byte[] { 2, 1, 1, 1, 2, 1, 2 });
            symbolTable['/'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('/', 0, new byte[] { 2, 1, 2, 1, 1, 1, 2 });
            symbolTable['.'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('.', 0, new byte[] { 2, 1, 2, 1, 2, 1, 1 });
            symbolTable['+'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('+', 0, new byte[] { 1, 1, 2, 1, 2, 1, 2 });
            symbolTable['A'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('A', 0, new byte[] { 1, 1, 2, 2, 1, 2, 1 });
            symbolTable['B'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('B', 0, new byte[] { 1, 2, 1, 2, 1, 1, 2 });
        }

    }

    /// <summary>
    /// Represents a Code 11 barcode.
    /// </summary>
    public class PdfCode11Barcode : Pdf1DBarcode
    {
        /// <summary>
        /// Initializes new instance of the PdfCode11Barcode class.
        /// </summary>
        public PdfCode11Barcode()
            : base()
        {
        }

        /// <summary>
        /// Initializes new instance of the PdfCode11Barcode class.
        /// </summary>
        /// <param name="data">The data to encode.</param>
        public PdfCode11Barcode(string data)
            : base(data)
        {
        }

        /// <summary>
        /// Initializes all needed properties before rendering.
        /// </summary>
        protected override void Initialize()
        {
            // One character serves as both start and stop; it is not in allowedSymbols.
            startSymbol = '*';
            stopSymbol = '*';
            allowedSymbols = "0123456789-";
            // Replaces the base default of false, so check characters are encoded unless a caller
            // clears EnableCheckSum.
            enableCheckSum = true;

            // Each entry has five element widths, bar first. The second argument is the checksum
            // value: digits map to themselves and '-' maps to 10, so every remainder from 0 to 10
            // has a symbol that GetSymbolByValue can find.
            symbolTable['0'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('0', 0, new byte[] { 1, 1, 1, 1, 2 });
            symbolTable['1'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('1', 1, new byte[] { 2, 1, 1, 1, 2 });
            symbolTable['2'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('2', 2, new byte[] { 1, 2, 1, 1, 2 });
            symbolTable['3'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('3', 3, new byte[] { 2, 2, 1, 1, 1 });
            symbolTable['4'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('4', 4, new byte[] { 1, 1, 2, 1, 2 });
            symbolTable['5'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('5', 5, new byte[] { 2, 1, 2, 1, 1 });
            symbolTable['6'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('6', 6, new byte[] { 1, 2, 2, 1, 1 });
            symbolTable['7'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('7', 7, new byte[] { 1, 1, 1, 2, 2 });
            symbolTable['8'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('8', 8, new byte[] { 2, 1, 1, 2, 1 });
            symbolTable['9'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('9', 9, new byte[] { 2, 1, 1, 1, 1 });
            symbolTable['-'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('-', 10, new byte[] { 1, 1, 2, 1, 1 });
            symbolTable['*'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('*', 0, new byte[] { 1, 1, 2, 2, 1 });
        }
        
        /// <summary>
        /// Gets the checksum symbols.
        /// </summary>
        protected internal override char[] GetCheckSumSymbols()
        {
            if (enableCheckSum)
            {
                char first = '\0';
                char second = '\0';
                int checkSum = 0;
                // Starts as the data alone. The first check character is appended before the
                // second pass so that it is weighted as well. The data's length is read directly,
                // so data must be set before this runs.
                string dataWithFirst = data;
                int dwfLength = dataWithFirst.Length;

                for (int i = 0; i < dwfLength; i++)
                {
                    // Weights count from the rightmost character as 1, 2, ... 10 and then repeat.
                    // For "123" the sum is 1·3 + 2·2 + 3·1 = 10, and 10 % 11 = 10, so the first
                    // check character is '-'.
                    int weight = (dwfLength - i) % 10;
                    if (weight == 0)
                        weight = 10;

                    // The indexer throws for a missing key. Every character that passed the Data
                    // setter's validation is in the table.
                    var encoding = symbolTable[dataWithFirst[i]];
                    if (encoding != null)
                        checkSum += encoding.Value * weight;
                }
                checkSum %= 11;
                first = GetSymbolByValue(checkSum);

                if (first != '\0')
                    dataWithFirst += first.ToString();

                // A second check character is computed only when the data plus the first check
                // character is at least 10 characters long. In the example, "123-" has length 4,
                // so only '-' is returned.
                if (dataWithFirst.Length >= 10)
                {
                    checkSum = 0;
                    dwfLength = dataWithFirst.Length;
                    for (int i = 0; i < dwfLength; i++)
                    {
                        // Same scheme as the first pass, with weights cycling 1 to 9 from the
                        // right.
                        int weight = (dwfLength - i) % 9;
                        if (weight == 0)
                            weight = 9;

                        var encoding = symbolTable[dataWithFirst[i]];
                        if (encoding != null)
                            checkSum += encoding.Value * weight;
                    }
                    checkSum %= 11;
                    second = GetSymbolByValue(checkSum);
                }

                // Index 0 always holds the first character, and a second slot is added only when a
                // second character was found. The null returned when checksums are off means no
                // checksum to the base class.
                int arrayLength = 1;
                if (second != '\0')
                    arrayLength++;
                var result = new char[arrayLength];
                result[0] = first;
                if (second != '\0')
                    result[1] = second;
                return result;
            }
            return null;
        }
    }
}
