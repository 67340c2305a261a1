/*
 * Adapts the EAN encoder to ten-digit input with the fixed prefix "49", six-digit groups for both
 * encoding and display, and a check digit that is not set apart. base.Initialize runs first, so
 * these settings override its defaults.
 */
namespace Mivoza.Pdf.Graphics
{
    public class PdfJan13Barcode : PdfEanBarcode
    {
        public PdfJan13Barcode()
        {
        }

        public PdfJan13Barcode(string data) : base(data)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();

            this.separateCheckDigit = false;
            this.splitData = true;
            this.requiredLength = new int[] { 10 };
            this.groupEncodeCount = 6;
            this.groupDisplayCount = 6;
        }

        protected override string GetDataPrefix()
        {
            // 49 - Japan
            return "49";
        }
    }
}
