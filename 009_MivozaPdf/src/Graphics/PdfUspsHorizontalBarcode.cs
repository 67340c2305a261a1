/*
 * Draws a vertical stack of identical horizontal bars, one per encoded symbol. Because of that,
 * the axes are swapped: GetActualWidth uses the bar length yDimension, and GetActualHeight scales
 * the base's barcode width by xDimension. GetDataToEncode turns the data into a run of '1'
 * symbols, and Render steps down through them.
 */
namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Represents an instance of a Horizontal Barcode symbol object. 
    /// It has all properties, methods from the Pdf1DBarcode.
    /// </summary>
    public class PdfUspsHorizontalBarcode : Pdf1DBarcode
    {
        public PdfUspsHorizontalBarcode()
            : base()
        {
        }

        public PdfUspsHorizontalBarcode(string data)
            : base(data)
        {
        }

        protected override void Initialize()
        {
            // The base Initialize is not called, so every setting this symbol needs is set here.
            QuietZones.Left = QuietZones.Right = QuietZones.Top = QuietZones.Bottom = 1;

            stopSymbol = 'E';
            barcodeTextPosition = PdfBarcodeTextPosition.None;

            allowedSymbols = "1";
            xDimension = 9;
            yDimension = 72;
            intercharacterGapSize = 0;

            symbolTable['1'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('1', 1, new byte[] { 1, 1 });
            symbolTable['E'] = new Mivoza.Pdf.NetStandard.BarcodeSymbol('E', 1, new byte[] { 1 });
        }

        protected override double GetActualWidth()
        {
            // With both quiet zones at 1, the width is 72 + 2 × 9 = 90; font size is added only
            // for Top or Bottom text with a font set.
            double width = yDimension + (TopQuietZone + BottomQuietZone) * xDimension;
            if ((barcodeTextPosition == PdfBarcodeTextPosition.Top) ||
                (barcodeTextPosition == PdfBarcodeTextPosition.Bottom))
            {
                if (font != null)
                {
                    width += font.Size;
                }
            }

            return width;
        }

        protected override double GetActualHeight()
        {
            return GetBarcodeWidth() * xDimension;
        }

        internal protected override void Render()
        {
            string codedata = GetBarcodeSymbols();

            double actualWidth = GetActualWidth();
            if (actualWidth == 0)
            {
                return;
            }

            double rotatedTextHeight = 0;
            double rotatedTextWidth = 0;
            double barcodeHeight = Height;
            double barcodelWidth = Width;
            double originY = top + TopQuietZone *
                xDimension;
            string barcodeText = GetBarcodeText();

            if (barcodeTextPosition != PdfBarcodeTextPosition.None)
            {
                // Text is measured as if rotated: its string width is used as a height and the
                // font size as a width.
                rotatedTextHeight = font.GetTextWidth(barcodeText);
                rotatedTextWidth = font.Size;
            }

            if (backgroundColor != null)
            {
                // The background fills the full Width × Height before the quiet zones are
                // subtracted.
                renderer.DrawBar(left, top, barcodelWidth,
                    barcodeHeight, backgroundColor);
            }

            barcodeHeight -= (TopQuietZone + BottomQuietZone) * xDimension;

            if (barcodeTextPosition != PdfBarcodeTextPosition.None)
            {
                if ((barcodeTextPosition == PdfBarcodeTextPosition.Top ||
                    barcodeTextPosition == PdfBarcodeTextPosition.Bottom))
                {
                    if (barcodeTextPosition == PdfBarcodeTextPosition.Top)
                    {
                        originY += rotatedTextWidth + 1;
                    }
                }
            }

            double x = left + LeftQuietZone * xDimension;
            // Each symbol gets one bar, yDimension long and xDimension thick, with bars two
            // xDimensions apart: with xDimension 9, three symbols put bars at originY, +18 and
            // +36.
            for (int i = 0; i < codedata.Length; i++)
            {
                renderer.DrawBar(x, originY, yDimension, xDimension, barColor);
                originY += 2 * xDimension;
            }

            if (barcodeTextPosition != PdfBarcodeTextPosition.None)
            {
                PdfStringVerticalAlign vAlign = (barcodeTextPosition != PdfBarcodeTextPosition.Top &&
                    barcodeTextPosition != PdfBarcodeTextPosition.TopEmbedded) ? PdfStringVerticalAlign.Bottom :
                    PdfStringVerticalAlign.Top;

                renderer.DrawText(barcodeText, font, left,
                    top + TopQuietZone * xDimension, actualWidth, barcodeHeight,
                    rotatedTextHeight, vAlign, textColor, backgroundColor);
            }
        }

        protected override string GetDataToEncode(string originalData)
        {
            // Gives one '1' for each data character, less one, e.g. "12345" gives "1111"; empty
            // data passes -1 to PadLeft, which throws ArgumentOutOfRangeException.
            return "".PadLeft(originalData.Length - 1, '1');
        }
    }
}
