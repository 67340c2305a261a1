/*
 * Encodes seven-digit data whose first character is '0' or '1'. ExpandToUpca rebuilds an
 * eleven-character form from it, and that form's first checksum character, together with the
 * leading character, picks a parityList row. GetDataToEncode adds the row's entries to the six
 * digits after the first. GetBarcodeText shows the data followed by the expanded form's checksum.
 */
namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Represents an instance of a Universal Product Code symbol object. 
    /// It has all properties, methods and events from the PdfEanBarcode.
    /// </summary>
    public class PdfUpceBarcode : PdfEanBarcode
    {
        /// <summary>
        /// Twenty rows of six entries: rows 0–9 serve data starting with '0' and rows 10–19 serve
        /// data starting with '1', indexed by the checksum digit.
        /// </summary>
        byte[][] parityList;

        /// <summary>
        /// Initializes a new instance of the PdfUpceBarcode class.
        /// </summary>
        public PdfUpceBarcode()
            : base()
        {
        }

        /// <summary>
        /// Initializes a new instance of the PdfUpceBarcode class with nominated data.
        /// </summary>
        public PdfUpceBarcode(string data)
            : base(data)
        {
        }

        protected override void Initialize()
        {
            // Base setup runs first so the settings below replace its defaults.
            base.Initialize();

            separateCheckDigit = true;
            splitData = false;
            requiredLength = new int[] { 7 };

            this.parityList = new byte[][] {  
                                      new byte[] { 16, 16, 16, 0, 0, 0 },
                                      new byte[] { 16, 16, 0, 16, 0, 0 },
                                      new byte[] { 16, 16, 0, 0, 16, 0 },
                                      new byte[] { 16, 16, 0, 0, 0, 16 },
                                      new byte[] { 16, 0, 16, 16, 0, 0 },
                                      new byte[] { 16, 0, 0, 16, 16, 0 },
                                      new byte[] { 16, 0, 0, 0, 16, 16 },
                                      new byte[] { 16, 0, 16, 0, 16, 0 },
                                      new byte[] { 16, 0, 16, 0, 0, 16 },
                                      new byte[] { 16, 0, 0, 16, 0, 16 },
                                      new byte[] { 0, 0, 0, 16, 16, 16 },
                                      new byte[] { 0, 0, 16, 0, 16, 16 },
                                      new byte[] { 0, 0, 16, 16, 0, 16 },
                                      new byte[] { 0, 0, 16, 16, 16, 0 },
                                      new byte[] { 0, 16, 0, 0, 16, 16 },
                                      new byte[] { 0, 16, 16, 0, 0, 16 },
                                      new byte[] { 0, 16, 16, 16, 0, 0 },
                                      new byte[] { 0, 16, 0, 16, 0, 16 },
                                      new byte[] { 0, 16, 0, 16, 16, 0 },
                                      new byte[] { 0, 16, 16, 0, 16, 0 }
                                     };
            this.symbolTable['\xff'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol((char)255, 0, new byte[] { 
            0,1,1,1,1,1,1
            });
        }

        protected override string GetBarcodeText()
        {
            // The checksum comes from the expanded form, not from data itself; e.g. "0123456"
            // expands to "01234500006", and the text is "0123456" followed by that form's checksum
            // characters.
            string upcaData = ExpandToUpca(data);
            string result = new string(GetCheckSumSymbols(upcaData));

            return data + result;
        }

        protected override string GetBarcodeSymbols()
        {
            string prefix = (startSymbol == '\0') || !showStartStopCharacters ?
                "" : new string(startSymbol, 1);

            string suffix = (stopSymbol != '\0') && showStartStopCharacters ?
                new string(stopSymbol, 1) : "";

            // The first character is not encoded as a bar symbol; it only decides which parityList
            // row GetDataToEncode uses.
            return prefix + GetDataToEncode(data.Substring(1)) + suffix;
        }

        protected override string GetDataToEncode(string originalData)
        {
            System.Text.StringBuilder result = new System.Text.StringBuilder();

            string upcaData = ExpandToUpca(data);
            // A checksum digit of 7 gives row 7 for data starting with '0' and row 17 otherwise.
            int startType = GetCheckSumSymbols(upcaData)[0] - '0';
            startType = data[0] == '0' ? startType : startType + 10;

            byte[] parity = this.parityList[startType];

            // Digits come from the parameter, and each one's code is shifted by the matching row
            // entry; a row has six entries, so at most six digits can be encoded, which is what
            // GetBarcodeSymbols passes for seven-character data.
            for (int i = 0; i < originalData.Length; i++)
            {
                int id = originalData[i] - '0';
                result.Append((char)(id + parity[i]));
            }

            return result.ToString();
        }

        private string ExpandToUpca(string upceData)
        {
            string expanded = "";

            // Character 6 picks the rule: "0123452" gives "12"+"2"+"0000"+"345", "0123453" gives
            // "123"+"00000"+"45", and "0123454" gives "1234"+"00000"+"5", each ten characters
            // long.
            if ((upceData[6] == '0') || (upceData[6] == '1') || (upceData[6] == '2'))
            {
                expanded = upceData.Substring(1, 2) + upceData.Substring(6, 1) + "0000" +
                    upceData.Substring(3, 3);
            }

            if (upceData[6] == '3')
            {
                expanded = upceData.Substring(1, 3) + "00000" + upceData.Substring(4, 2);
            }

            if (upceData[6] == '4')
            {
                expanded = upceData.Substring(1, 4) + "00000" + upceData.Substring(5, 1);
            }

            if ((upceData[6] == '5') || (upceData[6] == '6') || (upceData[6] == '7') ||
                (upceData[6] == '8') || (upceData[6] == '9'))
            {
                expanded = upceData.Substring(1, 5) + "0000" + upceData.Substring(6, 1);
            }

            // Character 0 is put back in front, making eleven characters; a non-digit at position
            // 6 matches no rule and leaves only that character.
            return upceData.Substring(0, 1) + expanded;
        }

        internal protected override bool ValidateData(string rawData)
        {
            // The leading-character rule is applied only to data the base checks accept.
            bool result = base.ValidateData(rawData);
            if (result)
            {
                if ((rawData[0] != '0') && (rawData[0] != '1'))
                {
                    result = false;
                }
            }

            return result;
        }
    }
}
