/*
 * Adapts the EAN encoder to nine-digit input with the fixed prefix "977", six-digit groups for
 * both encoding and display, and a check digit that is not set apart; everything else comes from
 * PdfEanBarcode.
 */
namespace Mivoza.Pdf.Graphics
{
    public class PdfIssnBarcode : PdfEanBarcode
    {
        public PdfIssnBarcode()
        {
        }

        public PdfIssnBarcode(string data) : base(data)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();

            this.separateCheckDigit = false;
            this.splitData = true;
            this.requiredLength = new int[] { 9 };
            this.groupEncodeCount = 6;
            this.groupDisplayCount = 6;
        }

        protected override string GetDataPrefix()
        {
            return "977";
        }
    }
}
