/*
 * Holds two barcode types. A 21-digit FedEx Ground 96 code on a Code 128 C base appends its own
 * check digit, computed over the last 14 digits, and shows its text in three groups. An abstract
 * base for height-modulated postal barcodes draws each symbol as one-module bars whose height and
 * vertical position depend on the entry value.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics
{
    public class PdfFedExGround96Barcode : PdfCode128CBarcode
    {
        public PdfFedExGround96Barcode()
        {
        }

        public PdfFedExGround96Barcode(string data)
            : base(data)
        {
        }

        /// <summary>
        /// Base settings are kept; only digits are allowed and requiredLength is 21.
        /// GetDataForChecksum reads positions 7–20, so data shorter than 21 characters throws
        /// there.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            allowedSymbols = "0123456789";
            requiredLength = new int[] { 21 };
            showCheckSum = true;
            enableCheckSum = true;
        }

        /// <summary>
        /// Example: 21 data digits plus check give "(" + the first 7 + ") " + the next 7 + " " +
        /// the last 8, the check digit being the final character.
        /// </summary>
        protected override string GetBarcodeText()
        {
            string textToDraw = GetDataForChecksum();

            return "(" + textToDraw.Substring(0, 7) + ") " + textToDraw.Substring(7, 7) + " " + textToDraw.Substring(14);
        }

        /// <summary>
        /// Digits 7–20 are weighted 1, 3, 1, … from the left, and the check brings the sum to a
        /// multiple of ten. Example: 12345678901234 gives 29 + 3 × 26 = 107, and (10 - 7) % 10 = 3,
        /// so '3' is appended.
        /// </summary>
        protected internal override string GetDataForChecksum()
        {
            string ggg = data.Substring(7, 14);

            int d6sum = 0;
            int d5sum = 0;
            int result;
            for (int i = 0; i < ggg.Length; i++)
            {
                if (i % 2 == 0)
                    d6sum = d6sum + (int)ggg[i] - 48;
                else
                    d5sum = d5sum + 3 * ((int)ggg[i] - 48);
            }

            result = (d6sum + d5sum) % 10;
            // The outer % 10 turns a remainder of 0 into check 0 rather than 10.
            result = (10 - result) % 10;

            return data + ((char)(result + 48)).ToString();
        }

        protected override string GetBarcodeSymbols()
        {
            string startSymbol = this.startSymbol != (char)0 && showStartStopCharacters ? new string(this.startSymbol, 1) : "";
            string stopSymbol = this.stopSymbol != (char)0 && showStartStopCharacters ? new string(this.stopSymbol, 1) : "";

            // Key 0xF0 always follows the start key, whether or not start and stop are shown.
            string specialStartSymbol = new string((char)0xF0, 1);
            char[] checkDigit = GetCheckSumSymbols();

            string dataForEncoding = GetDataForChecksum();
            // The 22-digit text is encoded, then the first character from GetCheckSumSymbols is
            // appended, separate from the digit added by GetDataForChecksum.
            dataForEncoding = startSymbol + specialStartSymbol + GetDataToEncode(dataForEncoding) + checkDigit[0] + stopSymbol;
            return dataForEncoding;
        }
    }

    public abstract class PdfPostalBarcode : Pdf1DBarcode
    {
        public PdfPostalBarcode()
        {
        }

        public PdfPostalBarcode(string data)
            : base(data)
        {
        }

        protected override void Initialize()
        {
            enableCheckSum = true;
        }

        /// <summary>
        /// The bar height is Height minus both quiet zones, and also minus fontSize + 1 when text
        /// is shown.
        /// </summary>
        protected internal override void Render()
        {
            string symbols = GetBarcodeSymbols();

            if (GetBarcodeWidth() == 0)
                return;

            double textWidth = 0;
            double fontSize = 0;
            double height = Height;
            double barHeight = height - (TopQuietZone + BottomQuietZone) * xDimension;
            double width = Width;
            double y = top + TopQuietZone * xDimension;

            string name = GetBarcodeText();

            if (barcodeTextPosition != PdfBarcodeTextPosition.None)
            {
                textWidth = font.GetTextWidth(name);
                fontSize = font.Size;
                barHeight = barHeight - fontSize - 1;

                // With text on top, the bars start one font size plus one unit below top.
                if (barcodeTextPosition == PdfBarcodeTextPosition.Top || barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded)
                    y = top + fontSize + 1;
            }

            if (backgroundColor != null)
                renderer.DrawBar(left, top, width, height, backgroundColor);

            double x = LeftQuietZone * xDimension;
            for (int i = 0; i < symbols.Length; i++)
            {
                double characterWidth = RenderSymbol(symbols[i], x, y, barHeight, xDimension);
                // Consecutive symbols are separated by intercharacterGapSize modules.
                x = x + characterWidth + intercharacterGapSize * xDimension;
            }

            if (barcodeTextPosition != PdfBarcodeTextPosition.None)
            {
                PdfStringVerticalAlign align = barcodeTextPosition == PdfBarcodeTextPosition.Top || barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded ? PdfStringVerticalAlign.Top : PdfStringVerticalAlign.Bottom;
                // The text box spans the full width inside the top and bottom quiet zones, with
                // the background colour passed through.
                renderer.DrawText(name, font, left, top + TopQuietZone * xDimension, Width, height - (TopQuietZone + BottomQuietZone) * xDimension, textWidth, align, textColor, backgroundColor);
            }
        }

        /// <summary>
        /// Values map to bar extents within height: 2 is full height, 1 the lower half, 3 the top
        /// 62.5%, 6 the bottom 62.5%, and 0 the middle band from 37.5% to 62.5%. Other values draw
        /// nothing but still take up space.
        /// </summary>
        internal override double RenderSymbol(char symbol, double x, double y, double height, double moduleWidth)
        {
            HeightModulatedBarcodeSymbol symbolEntry = (HeightModulatedBarcodeSymbol)symbolTable[symbol];
            double drawingX = x;
            x = left + x;

            if (symbolEntry != null)
            {
                for (int i = 0; i < symbolEntry.Bars.Length; i++)
                {
                    if (symbolEntry.Bars[i] == 1)
                        renderer.DrawBar(x + barWidthReduction / 2, y + height / 2, moduleWidth - barWidthReduction, height / 2, barColor);

                    if (symbolEntry.Bars[i] == 2)
                        renderer.DrawBar(x + barWidthReduction / 2, y, moduleWidth - barWidthReduction, height, barColor);

                    if (symbolEntry.Bars[i] == 3)
                        renderer.DrawBar(x + barWidthReduction / 2, y, moduleWidth - barWidthReduction, 0.625 * height, barColor);

                    if (symbolEntry.Bars[i] == 0)
                        renderer.DrawBar(x + barWidthReduction / 2, y + 0.375 * height, moduleWidth - barWidthReduction, 0.25 * height, barColor);

                    if (symbolEntry.Bars[i] == 6)
                        renderer.DrawBar(x + barWidthReduction / 2, y + 0.375 * height, moduleWidth - barWidthReduction, 0.625 * height, barColor);

                    // Each entry is a one-module bar followed by a one-module space, except after
                    // the last, so n entries take 2n − 1 modules.
                    x += moduleWidth;

                    if (i != symbolEntry.Bars.Length - 1)
                        x += moduleWidth;
                }
            }

            return x - left - drawingX;
        }
    }
}
