/*
 * Treats 11 digits plus a check digit as UPC-A by passing them, behind a leading "0", through the
 * EAN encoding. It uses a separated check digit, six-digit encode groups and five-digit display
 * groups.
 */
namespace Mivoza.Pdf.Graphics
{
    public class PdfUpcaBarcode : PdfEanBarcode
    {
        public PdfUpcaBarcode()
        {
        }

        public PdfUpcaBarcode(string data) : base(data)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();

            this.separateCheckDigit = true;
            this.splitData = true;
            this.requiredLength = new int[] { 11 };
            this.groupEncodeCount = 6;
            this.groupDisplayCount = 5;
        }

        protected override string GetBarcodeText()
        {
            char[] checkSum = null;
            string csd = "";

            if (this.enableCheckSum)
            {
                checkSum = GetCheckSumSymbols();
                csd += checkSum[0];
            }

            string text = this.data + csd;

            return text;
        }

        protected override string GetBarcodeSymbols()
        {
            string startSymbolString = (this.startSymbol == '\0' || !this.showStartStopCharacters) ? "" : new string(this.startSymbol, 1);
            string stopSymbolString = (this.stopSymbol == '\0' || !this.showStartStopCharacters) ? "" : new string(this.stopSymbol, 1);
            string text = stopSymbolString;
            // The displayed text is also the encoded data, so changing GetBarcodeText changes the
            // bars too. Adding "0" in front of the 12 characters gives GetDataToEncode 13.
            string temp = GetBarcodeText();
            // UPC-A special case
            return startSymbolString + GetDataToEncode("0" + temp) + text;
        }
    }
}
