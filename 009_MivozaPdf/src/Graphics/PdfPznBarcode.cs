/*
 * Restricts the Code 39 encoder to six digits and adds a mod-11 check digit, a '-' after the first
 * symbol character, and a "PZN-" prefix on the text. The constructor that takes data assigns the
 * Data property instead of chaining to base(data).
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics
{
	public class PdfPznBarcode : PdfCode39Barcode
    {
        public PdfPznBarcode()
        {
        }

        public PdfPznBarcode(string data)
        {
            this.Data = data;
        }

        protected override void Initialize()
        {
            base.Initialize();

            this.allowedSymbols = "0123456789";

            this.requiredLength = new int[] { 6 };
            this.showCheckSum = true;
        }

        /// <summary>
        /// Weights start at 2 on the first encoded symbol and rise by one, multiplying each
        /// symbol's Value. If digit symbols carry their digit as Value, "123456" gives
        /// 2+6+12+20+30+42 = 112, remainder 2. A remainder of 10, or a value with no matching
        /// symbol, yields null, so no check digit is shown.
        /// </summary>
        protected internal override char[] GetCheckSumSymbols()
        {
            int sum = 0;
            int index = 2;
            string dataToEncode = this.GetDataToEncode(this.data);
            for (int i = 0; i < dataToEncode.Length; i++)
            {
                BarcodeSymbol presentationClass = (BarcodeSymbol) this.symbolTable[dataToEncode[i]];
                sum += presentationClass.Value * index;
                index++;
            }

            sum %= 11;
            if (sum != 10)
            {
                char ch = this.GetSymbolByValue(sum);
                if (ch != 0)
                {
                    return new char[] { ch };
                }
            }
            return null;
        }

        /// <summary>
        /// Index 1 puts the '-' right after the first character of the base symbol string.
        /// </summary>
        protected override string GetBarcodeSymbols()
        {
            string symbols = base.GetBarcodeSymbols();
            return symbols.Insert(1, "-");
        }

        protected override string GetBarcodeText()
        {
            string str = "";

            if (this.showCheckSum)
            {
                char[] checkSum = GetCheckSumSymbols();
                if (checkSum != null)
                {
                    str = new string(checkSum[0], 1);
                }
            }

            string text = "PZN-" + this.data;
            if (str != "")
            {
                text += str;
            }

            return text;
        }
    }
}
