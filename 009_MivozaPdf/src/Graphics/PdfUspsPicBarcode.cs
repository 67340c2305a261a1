/*
 * Builds a digits-only symbol from 21 or 29 digits plus a check digit. GetDataForChecksum appends
 * the check digit, and its result feeds both GetBarcodeText, which splits it into space-separated
 * groups, and GetBarcodeSymbols, which wraps the encoded digits with a sync character and the base
 * checksum symbol.
 */
namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Represents an instance of a Intelligent Mail Package Barcode symbol object. 
    /// It has all properties, methods from the PdfCode128CBarcode.
    /// </summary>
    public class PdfUspsPicBarcode : PdfCode128CBarcode
    {
        public PdfUspsPicBarcode()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfUspsPicBarcode class with nominated data.
        /// </summary>
        public PdfUspsPicBarcode(string data)
            : base(data)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            allowedSymbols = "0123456789";
            requiredLength = new int[] { 21, 29 };
            showCheckSum = true;
            enableCheckSum = true;
        }

        protected override string GetBarcodeText()
        {
            string data = GetDataForChecksum();

            // With the check digit, data has 22 or 30 characters; the 3-5-then-fours layout below
            // is reached only by 30-character data not starting with "91", and it ends in a
            // two-digit group.
            if (data.StartsWith("91") || data.Length == 22)
            {
                // Data starting with "91", and any 22-character data, is grouped in fours, with a final group of two.
                return data.Substring(0, 4) + " " + data.Substring(4, 4) + " " + data.Substring(8, 4) + " " +
                    data.Substring(12, 4) + " " + data.Substring(16, 4) + " " + data.Substring(20);
            }

            return data.Substring(0, 3) + " " + data.Substring(3, 5) + " " + data.Substring(8, 4) + " " +
                    data.Substring(12, 4) + " " + data.Substring(16, 4) + " " + data.Substring(20, 4) +
                    " " + data.Substring(24, 4) + " " + data.Substring(28);
        }

        internal protected override string GetDataForChecksum()
        {
            string data = this.data;
            if (data.StartsWith("420"))
            {
                // For data starting with "420", the first eight characters are left out of the
                // weighting, but the full data is still returned.
                data = data.Substring(8);
            }

            int weight1 = 0;
            int weight3 = 0;

            // Even indices weigh 3 and odd ones weigh 1: "123" gives 3 + 2 + 9 = 14, and (10 − 4)
            // % 10 makes the check digit 6.
            for (int i = 0; i < data.Length; i++)
            {
                if (i % 2 == 0)
                {
                    weight3 += 3 * (data[i] - '0');
                }
                else
                {
                    weight1 += (data[i] - '0');
                }
            }

            int mod = (weight1 + weight3) % 10;
            mod = (10 - mod) % 10;

            return this.data + ((char)(mod + '0')).ToString();
        }

        protected override string GetBarcodeSymbols()
        {
            string prefix = (startSymbol == '\0') || !showStartStopCharacters ?
                 "" : new string(startSymbol, 1);

            string suffix = (stopSymbol == '\0') || !showStartStopCharacters ? 
                "" : new string(stopSymbol, 1);

            string sync = new string('\u00f0', 1);

            char[] checkSumSymbol = this.GetCheckSumSymbols();

            string originalData = this.GetDataForChecksum();

            // The order is start symbol, sync, encoded data with its check digit, base checksum
            // symbol, then stop symbol.
            originalData = prefix + sync + GetDataToEncode(originalData) + checkSumSymbol[0] + suffix;

            return originalData;
        }
    }
}
