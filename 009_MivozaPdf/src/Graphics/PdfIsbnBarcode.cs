/*
 * Configures the EAN builder for 9 data digits behind a fixed 978 prefix, with a computed check
 * digit and the text split into two groups of six around the middle guard.
 */
namespace Mivoza.Pdf.Graphics
{
    public class PdfIsbnBarcode : PdfEanBarcode
    {
        public PdfIsbnBarcode()
        {
        }

        public PdfIsbnBarcode(string data)
            : base(data)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();

            separateCheckDigit = false;
            splitData = true;
            requiredLength = new int[] { 9 };
            groupEncodeCount = 6;
            groupDisplayCount = 6;
        }

        protected override string GetDataPrefix()
        {
            return "978";
        }
    }
}
