/*
 * Configures a digits-only 2-of-5 variant with its own start key 0xFE and stop key 0xFF, a
 * wide-to-narrow ratio of 2.0, and nine-entry patterns for the digits 0–9 plus three-entry start
 * and stop patterns.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics
{
    public class PdfIata25Barcode : PdfCode25Barcode
    {
        public PdfIata25Barcode()
        {
        }

        public PdfIata25Barcode(string data)
            : base(data)
        {
        }

        /// <summary>
        /// Fills the symbol table and settings directly, without calling base.Initialize.
        /// </summary>
        protected override void Initialize()
        {
            this.startSymbol = (char)0xFE;
            this.stopSymbol = (char)0xFF;
            allowedSymbols = "0123456789";
            wideToNarrowRatio = 2.0;

            // Entries of 1 and 2 mark narrow and wide elements, with 2 scaled by
            // wideToNarrowRatio.
            symbolTable['0'] = new BarcodeSymbol('0', 0, new byte[] { 1, 1, 1, 1, 2, 1, 2, 1, 1 });
            symbolTable['1'] = new BarcodeSymbol('1', 1, new byte[] { 2, 1, 1, 1, 1, 1, 1, 1, 2 });
            symbolTable['2'] = new BarcodeSymbol('2', 2, new byte[] { 1, 1, 2, 1, 1, 1, 1, 1, 2 });
            symbolTable['3'] = new BarcodeSymbol('3', 3, new byte[] { 2, 1, 2, 1, 1, 1, 1, 1, 1 });
            symbolTable['4'] = new BarcodeSymbol('4', 4, new byte[] { 1, 1, 1, 1, 2, 1, 1, 1, 2 });
            symbolTable['5'] = new BarcodeSymbol('5', 5, new byte[] { 2, 1, 1, 1, 2, 1, 1, 1, 1 });
            symbolTable['6'] = new BarcodeSymbol('6', 6, new byte[] { 1, 1, 2, 1, 2, 1, 1, 1, 1 });
            symbolTable['7'] = new BarcodeSymbol('7', 7, new byte[] { 1, 1, 1, 1, 1, 1, 2, 1, 2 });
            symbolTable['8'] = new BarcodeSymbol('8', 8, new byte[] { 2, 1, 1, 1, 1, 1, 2, 1, 1 });
            symbolTable['9'] = new BarcodeSymbol('9', 9, new byte[] { 1, 1, 2, 1, 1, 1, 2, 1, 1 });

            symbolTable[(char)0xFE] = new BarcodeSymbol((char)0xFE, 0, new byte[] { 1, 1, 1 });
            symbolTable[(char)0xFF] = new BarcodeSymbol((char)0xFF, 0, new byte[] { 2, 1, 1 });
        }
    }
}
