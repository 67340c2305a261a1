/*
 * Adapts interleaved 2-of-5 to 11 data digits with a 4/9-weighted check digit, and formats the
 * text into dotted groups.
 */
namespace Mivoza.Pdf.Graphics
{
    public class PdfIdentcodeBarcode : PdfCode25InterleavedBarcode
    {
        public PdfIdentcodeBarcode()
        {
        }

        public PdfIdentcodeBarcode(string data)
            : base(data)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();

            requiredLength = new int[] { 11 };
            showCheckSum = true;
        }

        protected internal override char[] GetCheckSumSymbols()
        {
            char[] checkSum = new char[1];
            int sum = 0;
            // Weights 4 and 9 alternate from the leftmost digit. Example: 56310243031 sums to 187,
            // 187 % 10 = 7, and (10 - 7) % 10 = 3.
            int[] multipliers = new int[] { 4, 9 };
            for (int i = 0; i < data.Length; i++)
            {
                sum += ((int)data[i] - 48) * multipliers[i % 2];
            }

            sum = sum % 10;
            sum = (10 - sum) % 10;

            checkSum[0] = (char)(48 + sum);
            return checkSum;
        }

        protected override string GetBarcodeText()
        {
            string barcodeText = base.GetBarcodeText();
            // Needs at least 12 characters; 563102430313 becomes "56.310 243.031 3".
            barcodeText = barcodeText.Substring(0, 2) + "." + barcodeText.Substring(2, 3) + " " + barcodeText.Substring(5, 3) + "." + barcodeText.Substring(8, 3) + " " + barcodeText.Substring(11, 1);

            return barcodeText;
        }
    }
}
