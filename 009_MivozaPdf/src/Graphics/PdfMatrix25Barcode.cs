/*
 * Sets up a digits-only 2-of-5 symbology in which each digit is five elements, each 1 or 2 narrow
 * widths wide. A single '\xff' entry serves as both the start and the stop symbol. Initialize sets
 * every field itself and does not call base.Initialize.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics
{
    public class PdfMatrix25Barcode : PdfCode25Barcode
    {
        public PdfMatrix25Barcode()
        {
        }

        public PdfMatrix25Barcode(string data) : base(data)
        {
        }

        protected override void Initialize()
        {
            this.startSymbol = (char) 0xff;
            this.stopSymbol = (char) 0xff;

            this.allowedSymbols = "0123456789";

            // A wide element is twice the width of a narrow one; the trailing bit strings in the
            // table write wide as 1 and narrow as 0.
            this.wideToNarrowRatio = 2.0;

            // Every digit has exactly two wide elements among its five, so each digit spans seven
            // narrow units.
            this.symbolTable['0'] = new BarcodeSymbol('0', 0, new byte[] { 1, 1, 2, 2, 1 }); // 00110
            this.symbolTable['1'] = new BarcodeSymbol('1', 1, new byte[] { 2, 1, 1, 1, 2 }); // 10001
            this.symbolTable['2'] = new BarcodeSymbol('2', 2, new byte[] { 1, 2, 1, 1, 2 }); // 01001
            this.symbolTable['3'] = new BarcodeSymbol('3', 3, new byte[] { 2, 2, 1, 1, 1 }); // 11000
            this.symbolTable['4'] = new BarcodeSymbol('4', 4, new byte[] { 1, 1, 2, 1, 2 }); // 00101
            this.symbolTable['5'] = new BarcodeSymbol('5', 5, new byte[] { 2, 1, 2, 1, 1 }); // 10100
            this.symbolTable['6'] = new BarcodeSymbol('6', 6, new byte[] { 1, 2, 2, 1, 1 }); // 01100
            this.symbolTable['7'] = new BarcodeSymbol('7', 7, new byte[] { 1, 1, 1, 2, 2 }); // 00011
            this.symbolTable['8'] = new BarcodeSymbol('8', 8, new byte[] { 2, 1, 1, 2, 1 }); // 10010
            this.symbolTable['9'] = new BarcodeSymbol('9', 9, new byte[] { 1, 2, 1, 2, 1 }); // 01010
            this.symbolTable['\xff'] = new BarcodeSymbol('\xff', 0, new byte[] { 2, 1, 1, 1, 1 }); // 10000, start/stop
        }
    }
}
