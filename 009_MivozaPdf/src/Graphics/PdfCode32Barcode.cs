/*
 * Encodes an eight-digit number as a barcode built from a 32-character alphabet of digits and
 * consonants. GetBarcodeSymbols appends the one-digit checksum from GetCheckSumSymbols to data.
 * GetDataToEncode then reads the resulting nine digits as one integer, rewrites it in base 32
 * using uriInstance as the digit alphabet, and pads the result to six characters. The '*' start
 * and stop symbols wrap that string when showStartStopCharacters is set. GetBarcodeText adds an
 * "A" prefix to the readable text only, not to the encoded symbols.
 */
using System;
using System.Text;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Represents an Italian Pharmacode symbology.
    /// </summary>
    public class PdfCode32Barcode : PdfCode39Barcode
    {
        /// <summary>
        /// Creates new instance of PdfCode32Barcode.
        /// </summary>
        public PdfCode32Barcode() { }

        /// <summary>
        /// Creates new instance of PdfCode32Barcode.
        /// </summary>
        /// <param name="data">String to encode.</param>
        public PdfCode32Barcode(string data)
        {
            Data = data;
        }

        /// <summary>
        /// Instance of characters, that must be encoded.
        /// </summary>
        private string uriInstance = "0123456789BCDFGHJKLMNPQRSTUVWXYZ";

        /// <summary>
        /// Initialize barcode symbology.
        /// </summary>
        protected override void Initialize()
        {
            startSymbol = '*';
            stopSymbol = '*';
            wideToNarrowRatio = 3;
            allowedSymbols = "0123456789";
            // A required length of 8 matches GetCheckSumSymbols, which reads data[0] through
            // data[7].
            requiredLength = new int[] { 8 };
            showCheckSum = true;

            symbolTable['0'] = new BarcodeSymbol('0', 0, new byte[] { 1, 1, 1, 3, 3, 1, 3, 1, 1 });
            symbolTable['1'] = new BarcodeSymbol('1', 1, new byte[] { 3, 1, 1, 3, 1, 1, 1, 1, 3 });
            symbolTable['2'] = new BarcodeSymbol('2', 2, new byte[] { 1, 1, 3, 3, 1, 1, 1, 1, 3 });
            symbolTable['3'] = new BarcodeSymbol('3', 3, new byte[] { 3, 1, 3, 3, 1, 1, 1, 1, 1 });
            symbolTable['4'] = new BarcodeSymbol('4', 4, new byte[] { 1, 1, 1, 3, 3, 1, 1, 1, 3 });
            symbolTable['5'] = new BarcodeSymbol('5', 5, new byte[] { 3, 1, 1, 3, 3, 1, 1, 1, 1 });
            symbolTable['6'] = new BarcodeSymbol('6', 6, new byte[] { 1, 1, 3, 3, 3, 1, 1, 1, 1 });
            symbolTable['7'] = new BarcodeSymbol('7', 7, new byte[] { 1, 1, 1, 3, 1, 1, 3, 1, 3 });
            symbolTable['8'] = new BarcodeSymbol('8', 8, new byte[] { 3, 1, 1, 3, 1, 1, 3, 1, 1 });
            symbolTable['9'] = new BarcodeSymbol('9', 9, new byte[] { 1, 1, 3, 3, 1, 1, 3, 1, 1 });
            symbolTable['B'] = new BarcodeSymbol('B', 10, new byte[] { 1, 1, 3, 1, 1, 3, 1, 1, 3 });
            symbolTable['C'] = new BarcodeSymbol('C', 11, new byte[] { 3, 1, 3, 1, 1, 3, 1, 1, 1 });
            symbolTable['D'] = new BarcodeSymbol('D', 12, new byte[] { 1, 1, 1, 1, 3, 3, 1, 1, 3 });
            symbolTable['F'] = new BarcodeSymbol('F', 13, new byte[] { 1, 1, 3, 1, 3, 3, 1, 1, 1 });
            symbolTable['G'] = new BarcodeSymbol('G', 14, new byte[] { 1, 1, 1, 1, 1, 3, 3, 1, 3 });
            symbolTable['H'] = new BarcodeSymbol('H', 15, new byte[] { 3, 1, 1, 1, 1, 3, 3, 1, 1 });
            symbolTable['J'] = new BarcodeSymbol('J', 16, new byte[] { 1, 1, 1, 1, 3, 3, 3, 1, 1 });
            symbolTable['K'] = new BarcodeSymbol('K', 17, new byte[] { 3, 1, 1, 1, 1, 1, 1, 3, 3 });
            symbolTable['L'] = new BarcodeSymbol('L', 18, new byte[] { 1, 1, 3, 1, 1, 1, 1, 3, 3 });
            symbolTable['M'] = new BarcodeSymbol('M', 19, new byte[] { 3, 1, 3, 1, 1, 1, 1, 3, 1 });
            symbolTable['N'] = new BarcodeSymbol('N', 20, new byte[] { 1, 1, 1, 1, 3, 1, 1, 3, 3 });
            symbolTable['P'] = new BarcodeSymbol('P', 21, new byte[] { 1, 1, 3, 1, 3, 1, 1, 3, 1 });
            symbolTable['Q'] = new BarcodeSymbol('Q', 22, new byte[] { 1, 1, 1, 1, 1, 1, 3, 3, 3 });
            symbolTable['R'] = new BarcodeSymbol('R', 23, new byte[] { 3, 1, 1, 1, 1, 1, 3, 3, 1 });
            symbolTable['S'] = new BarcodeSymbol('S', 24, new byte[] { 1, 1, 3, 1, 1, 1, 3, 3, 1 });
            symbolTable['T'] = new BarcodeSymbol('T', 25, new byte[] { 1, 1, 1, 1, 3, 1, 3, 3, 1 });
            symbolTable['U'] = new BarcodeSymbol('U', 26, new byte[] { 3, 3, 1, 1, 1, 1, 1, 1, 3 });
            symbolTable['V'] = new BarcodeSymbol('V', 27, new byte[] { 1, 3, 3, 1, 1, 1, 1, 1, 3 });
            symbolTable['W'] = new BarcodeSymbol('W', 28, new byte[] { 3, 3, 3, 1, 1, 1, 1, 1, 1 });
            symbolTable['X'] = new BarcodeSymbol('X', 29, new byte[] { 1, 3, 1, 1, 3, 1, 1, 1, 3 });
            symbolTable['Y'] = new BarcodeSymbol('Y', 30, new byte[] { 3, 3, 1, 1, 3, 1, 1, 1, 1 });
            symbolTable['Z'] = new BarcodeSymbol('Z', 31, new byte[] { 1, 3, 3, 1, 3, 1, 1, 1, 1 });
            symbolTable['*'] = new BarcodeSymbol('*', 0, new byte[] { 1, 3, 1, 1, 3, 1, 3, 1, 1 });
        }

        /// <summary>
        /// Gets checksum of barcode.
        /// </summary>
        /// <returns>Checksum of barcode.</returns>
        protected internal override char[] GetCheckSumSymbols()
        {
            // Subtracting 48, the code of '0', turns each digit char into its value. Digits at
            // even indexes are used as is, and digits at odd indexes are doubled. Data shorter
            // than eight chars throws an IndexOutOfRangeException.
            int firstDigit = data[0] - 48;
            int secondDigit = 2 * (data[1] - 48);
            int thirdDigit = data[2] - 48;
            int fourthDigit = 2 * (data[3] - 48);
            int fifthDigit = data[4] - 48;
            int sixthDigit = 2 * (data[5] - 48);
            int seventhDigit = data[6] - 48;
            int eighthDigit = 2 * (data[7] - 48);

            // Each doubled value is split into tens and units and both are added, so a doubled 8,
            // which is 16, contributes 1 + 6.
            int parityDigit = ((secondDigit / 10) + (fourthDigit / 10) + (sixthDigit / 10) + (eighthDigit / 10) + (secondDigit % 10) + (fourthDigit % 10) + (sixthDigit % 10) + (eighthDigit % 10));
            int imparityDigit = (firstDigit + thirdDigit + fifthDigit + seventhDigit);
            // For "12345678", the doubled digits 4, 8, 12 and 16 give 4+8+1+2+1+6 = 22, and the
            // other digits give 1+3+5+7 = 16. The total is 38, and 38 % 10 yields the checksum 8.
            int checkSum = (parityDigit + imparityDigit) % 10;

            // Adding 48 turns the 0–9 result back into a digit char, so it can be appended to data
            // and parsed together with it.
            return new char[] { (char)(checkSum + 48) };
        }

        /// <summary>
        /// Gets encoded data.
        /// </summary>
        /// <returns>String which represents encoded data.</returns>
        protected override string GetBarcodeSymbols()
        {
            string startSymbols = startSymbol != default(char) && showStartStopCharacters ? new string(startSymbol, 1) : "";
            string stopSymbols = stopSymbol != default(char) && showStartStopCharacters ? new string(stopSymbol, 1) : "";

            char[] checkSumSymbols = null;
            string checkSumSymbolsString = "";

            checkSumSymbols = GetCheckSumSymbols();

            if (checkSumSymbols != null)
            {
                for (int i = 0; i < checkSumSymbols.Length; i++)
                {
                    checkSumSymbolsString += checkSumSymbols[i];
                }
            }

            // The checksum digit joins the eight data digits before conversion, so the base-32
            // string encodes a nine-digit number.
            return startSymbols + GetDataToEncode(data + checkSumSymbolsString) + stopSymbols;
        }

        /// <summary>
        /// Gets data to encode.
        /// </summary>
        /// <param name="originalData">Original data to encode.</param>
        /// <returns>Data to encode.</returns>
        protected override string GetDataToEncode(string originalData)
        {
            StringBuilder encodedData = new StringBuilder();

            // Nine digits are at most 999999999, which fits in Int32. A string containing
            // non-digits throws a FormatException.
            int Nc = Int32.Parse(originalData);

            // Repeated division by 32 yields base-32 digits from least to most significant, and
            // each one is inserted at the front. For 1000: 1000 % 32 = 8 gives '8', and 1000 / 32
            // = 31 then gives 'Z', so the string becomes "Z8".
            while (Nc != 0)
            {
                int rest = Nc % 32;
                Nc /= 32;

                encodedData.Insert(0, uriInstance[rest]);
            }

            // 32 to the sixth power is 1073741824, which exceeds 999999999, so six places hold any
            // nine-digit number. The '0' used for padding is also the base-32 zero in uriInstance,
            // so 1000 becomes "0000Z8", and an input of 0 skips the loop and yields "000000".
            return encodedData.ToString().PadLeft(6, '0');
        }

        /// <summary>
        /// Gets barcode displayable text.
        /// </summary>
        /// <returns>Barcode displayable text.</returns>
        protected override string GetBarcodeText()
        {
            // Always Italian Pharmacode - A
            return "A" + base.GetBarcodeText();
        }
    }
}
