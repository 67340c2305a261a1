/*
 * Draws a digits-only barcode in which each digit has a nine-element pattern and the start and
 * stop keys have five-element patterns, each element 1 for narrow or 3 for wide. Initialize fills
 * the table and sets the wide-to-narrow ratio to 3. GetSymbolWidth and RenderSymbol both read that
 * ratio, so setting WideToNarrowRatio scales the wide elements in both measuring and drawing. The
 * optional check digit weights the data digits 3 and 1 alternately, starting from the right.
 */
namespace Mivoza.Pdf.Graphics
{
    public class PdfCode25Barcode : Pdf1DBarcode
    {        
        /// <summary>
        /// Multiplier for elements whose entry is above 1. Width measurement and drawing share it,
        /// so the two stay in step.
        /// </summary>
        protected double wideToNarrowRatio;

        public PdfCode25Barcode()
            : base()
        {
        }

        public PdfCode25Barcode(string data)
            : base(data)
        {
        }
      
        public double WideToNarrowRatio
        {
            get 
            { 
                return wideToNarrowRatio; 
            }
            set 
            { 
                wideToNarrowRatio = value; 
            }
        }

        protected override void Initialize()
        {
            startSymbol = (char)254;
            stopSymbol = (char)255;
            allowedSymbols = "0123456789";
            wideToNarrowRatio = 3;

            symbolTable['0'] = new NetStandard.BarcodeSymbol('0', 0,  new byte[] { 0x1, 0x1, 0x1, 0x1, 0x3, 0x1, 0x3, 0x1, 0x1 });
            symbolTable['1'] = new NetStandard.BarcodeSymbol('1', 1, new byte[] { 0x3, 0x1, 0x1, 0x1, 0x1, 0x1, 0x1, 0x1, 0x3 });
            symbolTable['2'] = new NetStandard.BarcodeSymbol('2', 2, new byte[] { 0x1, 0x1, 0x3, 0x1, 0x1, 0x1, 0x1, 0x1, 0x3 });
            symbolTable['3'] = new NetStandard.BarcodeSymbol('3', 3, new byte[] { 0x3, 0x1, 0x3, 0x1, 0x1, 0x1, 0x1, 0x1, 0x1 });
            symbolTable['4'] = new NetStandard.BarcodeSymbol('4', 4, new byte[] { 0x1, 0x1, 0x1, 0x1, 0x3, 0x1, 0x1, 0x1, 0x3 });
            symbolTable['5'] = new NetStandard.BarcodeSymbol('5', 5, new byte[] { 0x3, 0x1, 0x1, 0x1, 0x3, 0x1, 0x1, 0x1, 0x1 });
            symbolTable['6'] = new NetStandard.BarcodeSymbol('6', 6, new byte[] { 0x1, 0x1, 0x3, 0x1, 0x3, 0x1, 0x1, 0x1, 0x1 });
            symbolTable['7'] = new NetStandard.BarcodeSymbol('7', 7, new byte[] { 0x1, 0x1, 0x1, 0x1, 0x1, 0x1, 0x3, 0x1, 0x3 });
            symbolTable['8'] = new NetStandard.BarcodeSymbol('8', 8, new byte[] { 0x3, 0x1, 0x1, 0x1, 0x1, 0x1, 0x3, 0x1, 0x1 });
            symbolTable['9'] = new NetStandard.BarcodeSymbol('9', 9, new byte[] { 0x1, 0x1, 0x3, 0x1, 0x1, 0x1, 0x3, 0x1, 0x1 });
            // Start and stop keys both have value 0; they are only table keys, not digits.
            symbolTable[(char)254] = new NetStandard.BarcodeSymbol((char)254, 0, new byte[] { 0x3, 0x1, 0x3, 0x1, 0x1 });
            symbolTable[(char)255] = new NetStandard.BarcodeSymbol((char)255, 0, new byte[] { 0x3, 0x1, 0x1, 0x1, 0x3 });
         
        }

        /// <summary>
        /// Example for "123": from the right, 3*3 + 2*1 + 1*3 = 14, and 10 - 4 = 6 gives the check
        /// char '6'.
        /// </summary>
        internal protected override char[] GetCheckSumSymbols()
        {
            if (enableCheckSum)
            {
                char[] checksum = new char[1];
                int sum = 0;
                
                bool test = true;

                for (int ctr = data.Length - 1; ctr >= 0; ctr--)
                {
                    int multiplier = test == true ? 3 : 1;
                    // Subtracting '0' turns a digit char into 0 to 9.
                    int tempValue = (int)data[ctr] - '0';
                    sum += tempValue * multiplier;
                    test = !test;
                }

                // Without this branch, a multiple of 10 would give 10 - 0 = 10, which is not a
                // single digit.
                if (sum % 10 == 0)
                {
                    checksum[0] = '0';
                }
                else
                {
                    checksum[0] = (char)('0' + (10 - (sum % 10)));
                }

                return checksum;
            }
            else
            {
                return null;
            }
        }

        internal override double GetSymbolWidth(char symbol)
        {
            NetStandard.BarcodeSymbol pattern = symbolTable[symbol];
            // A null pattern counts as zero width.
            if (pattern == null)
            {
                return 0;
            }
            return pattern.GetWidth(wideToNarrowRatio);
        }

        internal override double RenderSymbol(char symbol, double x, double y, double height, double narrowBarWidth)
        {
            NetStandard.BarcodeSymbol pattern = symbolTable[symbol];
            double startX = x;
            // startX keeps the caller's x, and left is added only for drawing; the return
            // subtracts both, so the result is just the symbol's width.
            x += left;
            if (pattern != null)
            {
                for (int ctr = 0; ctr < pattern.Bars.Length; ctr++)
                {
                    // Even elements are bars and are drawn; odd elements are gaps that only move
                    // x. Any entry above 1 counts as wide, whatever its size.
                    if (ctr % 2 == 0)
                    {
                        if (pattern.Bars[ctr] > 1)
                        {
                            // The bar is narrowed by barWidthReduction and shifted right by half
                            // of it, so it stays centred in its slot, while x still advances by
                            // the full slot.
                            renderer.DrawBar(x + barWidthReduction / 2, y, (narrowBarWidth * wideToNarrowRatio) - barWidthReduction, height, barColor);
                            x += narrowBarWidth * wideToNarrowRatio;
                        }
                        else
                        {
                            renderer.DrawBar(x + barWidthReduction / 2, y, narrowBarWidth - barWidthReduction, height, barColor);
                            x += narrowBarWidth;
                        }
                    }
                    else
                    {
                        if (pattern.Bars[ctr] > 1)
                        {
                            x += narrowBarWidth * wideToNarrowRatio;
                        }
                        else
                        {
                            x += narrowBarWidth;
                        }
                    }
                }
            }
            // Example: with narrowBarWidth 1 and ratio 3, key 254 gives 3 + 1 + 3 + 1 + 1 = 9. A
            // null pattern returns 0.
            return x - left - startX;
        }
    }
}
