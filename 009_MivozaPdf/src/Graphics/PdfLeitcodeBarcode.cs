/*
 * Encodes a thirteen-digit number as interleaved 2 of 5 with a weighted mod-10 check digit that is
 * shown in the text, and splits that text into dotted, spaced groups.
 */
namespace Mivoza.Pdf.Graphics
{
    public class PdfLeitcodeBarcode : PdfCode25InterleavedBarcode
    {
        public PdfLeitcodeBarcode()
        {
        }

        public PdfLeitcodeBarcode(string data) : base(data)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();

            this.requiredLength = new int[] { 13 };
            this.showCheckSum = true;
        }

        /// <summary>
        /// Weights alternate 4 and 9, starting with 4 on the leftmost digit, and the check digit
        /// lifts the total to a multiple of 10. "1234567890123" sums to 314, 314 % 10 = 4 and (10 -
        /// 4) % 10 = 6, so the result is '6'.
        /// </summary>
        protected internal override char[] GetCheckSumSymbols()
        {
            char[] csd = new char[1];
            int sum = 0;

            int[] factor = { 4, 9 };

            for (int i = 0; i < this.data.Length; i++)
            {
                sum += (this.data[i] - 48) * factor[i % 2];
            }

            sum %= 10;

            sum = (10 - sum) % 10;

            csd[0] = (char) (48 + sum);

            return csd;
        }

        protected override string GetBarcodeText()
        {
            string balanceDue = base.GetBarcodeText();
            // Needs at least 14 characters, or Substring throws; "12345678901236" becomes
            // "12345.678 901.23 6".
            balanceDue = balanceDue.Substring(0, 5) + "." + balanceDue.Substring(5, 3) + " " + balanceDue.Substring(8, 3) + "." + balanceDue.Substring(11, 2) + " " + balanceDue.Substring(13, 1);
            return balanceDue;
        }
    }
}
