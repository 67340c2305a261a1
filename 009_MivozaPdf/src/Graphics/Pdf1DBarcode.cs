using System;
using System.Collections.Generic;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Represents an abstract 1D bar code.
    /// </summary>
    public abstract class Pdf1DBarcode : PdfBarcode
    {
        /// <summary>
        /// A value reduces when drawing bars.
        /// </summary>
        protected double barWidthReduction;

        /// <summary>
        /// Specifies whether checksum symbols are calculated and included in barcode image.
        /// </summary>
        protected bool enableCheckSum;

        /// <summary>
        /// Specifies font of text in barcode.
        /// </summary>
        protected PdfFont font;

        /// <summary>
        /// Specifies the position of the text in the barcode.
        /// </summary>
        protected PdfBarcodeTextPosition barcodeTextPosition;

        /// <summary>
        /// Specifies whether a text that includes checksum symbols is rendered with the barcode.
        /// </summary>
        protected bool showCheckSum;

        /// <summary>
        /// Specifies whether start and stop characters are rendered in the barcode.
        /// </summary>
        protected bool showStartStopCharacters;

        /// <summary>
        /// Contains the data length requirements for the barcode.
        /// </summary>
        protected int[] requiredLength;

        /// <summary>
        /// Contains the last start symbol or zero if not set.
        /// </summary>
        protected char startSymbol;

        /// <summary>
        /// Contains the last stop symbol or zero if not set.
        /// </summary>
        protected char stopSymbol;

        /// <summary>
        /// Specifies the distance between two barcode symbols. Distance is measured in X dimensions. By default equals to 1.
        /// </summary>
        protected double intercharacterGapSize;

        /// <summary>
        /// Contains the list of allowed symbols.
        /// </summary>
        protected string allowedSymbols;

        /// <summary>
        /// Contains the list of encoding symbols.
        /// </summary>
        internal Dictionary<char, BarcodeSymbol> symbolTable;

        /// <summary>
        /// Initializes new instance of the base 1D barcode abstract class.
        /// </summary>
        public Pdf1DBarcode()
        {
            // Initialize runs last, after every field is set, so derived overrides can fill
            // symbolTable and replace these defaults. It runs before the derived constructor body.
            enableCheckSum = false;
            xDimension = 0.864f;
            font = new PdfStandardFont(PdfStandardFontFace.Helvetica, 10);
            barcodeTextPosition = PdfBarcodeTextPosition.Bottom;
            showCheckSum = false;
            showStartStopCharacters = true;
            intercharacterGapSize = 1f;
            QuietZones.Left = QuietZones.Right = 2;
            requiredLength = null;
            startSymbol = '\0';
            stopSymbol = '\0';
            allowedSymbols = "";
            symbolTable = new Dictionary<char, BarcodeSymbol>();
            barWidthReduction = 0;
            Initialize();
        }

        /// <summary>
        /// Initializes new instance of the base 1D barcode abstract class.
        /// </summary>
        /// <param name="data">Data to encode.</param>
        public Pdf1DBarcode(string data)
            : this()
        {
            // Data is assigned only after Initialize has filled allowedSymbols; otherwise
            // validation would reject every character.
            Data = data;
        }

        /// <summary>
        /// Gets or sets whether checksum symbols are calculated and included in barcode image.
        /// </summary>
        public bool EnableCheckSum { get => enableCheckSum; set => enableCheckSum = value; }

        /// <summary>
        /// Gets or sets font of text in barcode.
        /// </summary>
        public PdfFont Font { get => font; set => font = value; }

        /// <summary>
        /// Gets or sets the position of the text in the barcode.
        /// </summary>
        public PdfBarcodeTextPosition BarcodeTextPosition { get => barcodeTextPosition; set => barcodeTextPosition = value; }

        /// <summary>
        /// Gets or sets value indicating whether checksum symbols are included in the barcode text.
        /// </summary>
        public bool ShowCheckSum { get => showCheckSum; set => showCheckSum = value; }

        /// <summary>
        /// Contains the data length requirements for the barcode.
        /// </summary>
        internal int[] RequiredLength { get => requiredLength; set => requiredLength = value; }

        /// <summary>
        /// Contains the last start symbol or zero if not set.
        /// </summary>
        internal char StartSymbol { get => startSymbol; set => startSymbol = value; }

        /// <summary>
        /// Contains the last stop symbol or zero if not set.
        /// </summary>
        internal char StopSymbol { get => stopSymbol; set => stopSymbol = value; }

        /// <summary>
        /// Gets or sets the distance between two barcode symbols. Distance is measured in X dimensions.
        /// </summary>
        internal double IntercharacterGapSize { get => intercharacterGapSize; set => intercharacterGapSize = value; }

        /// <summary>
        /// Contains the list of allowed symbols.
        /// </summary>
        internal string AllowedSymbols { get => allowedSymbols; set => allowedSymbols = value; }

        /// <summary>
        /// Contains the list of encoding symbols.
        /// </summary>
        internal Dictionary<char, BarcodeSymbol> SymbolTable { get => symbolTable; set => symbolTable = value; }

        /// <summary>
        /// Initializes all needed properties before rendering. Used in inherited classes only.
        /// </summary>
        protected override void Initialize()
        {
        }

        /// <summary>
        /// Gets barcode width.
        /// </summary>
        /// <returns>Barcode width.</returns>
        protected override double GetActualWidth()
        {
            // GetBarcodeWidth already includes the left and right quiet zones in X dimensions, so
            // one multiply converts the whole width to points.
            return GetBarcodeWidth() * xDimension;
        }

        /// <summary>
        /// Gets barcode height.
        /// </summary>
        /// <returns>Barcode height.</returns>
        protected override double GetActualHeight()
        {
            // Top and bottom quiet zones are in X dimensions, so they scale with xDimension and
            // not with yDimension.
            double height = yDimension + (TopQuietZone + BottomQuietZone) * xDimension;

            // Only Top and Bottom reserve extra height for text; the other positions add none.
            if (barcodeTextPosition == PdfBarcodeTextPosition.Top || barcodeTextPosition == PdfBarcodeTextPosition.Bottom)
            {
                if (font != null)
                    height += font.Size;
            }

            return height;
        }

        /// <summary>
        /// Validates barcode data for unsupported characters and invalid length. Used in inherited classes only.
        /// </summary>
        /// <param name="rawData">The data to validate.</param>
        /// <returns>True if data is valid, false otherwise.</returns>
        protected internal override bool ValidateData(string rawData)
        {
            // Null or empty data is accepted here and renders only start and stop symbols.
            if (rawData == null || rawData.Length == 0)
                return true;
            for (int i = 0; i < rawData.Length; i++)
            {
                // Start and stop symbols are not in allowedSymbols, so data cannot contain them
                // directly.
                if (allowedSymbols.IndexOf(rawData[i]) == -1)
                {
                    return false;
                }
            }
            // requiredLength lists the exact allowed lengths; null means any length.
            if (requiredLength != null)
            {
                for (int i = 0; i < requiredLength.Length; i++)
                {
                    if (rawData.Length == requiredLength[i])
                        return true;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Renders barcode into the <see cref="PdfGraphics"/> instance.
        /// </summary>
        protected internal override void Render()
        {
            string barcodeSymbols = GetBarcodeSymbols();
            double barcodeWidth = GetBarcodeWidth() * xDimension;
            // A zero width skips drawing entirely, including the background.
            if (barcodeWidth == 0)
                return;
            double textHeight = 0, textHeightWithPadding = 0;
            double height = Height;
            double width = Width;
            double barStartY = top + TopQuietZone * xDimension;
            string barcodeText = GetBarcodeText();

            if (barcodeTextPosition != PdfBarcodeTextPosition.None)
            {
                textHeight = font.GetTextWidth(barcodeText);
                textHeightWithPadding = font.Size;
            }
            // A null background means only the background fill is skipped; the same value is still
            // passed to the text drawer.
            if (backgroundColor != null)
                renderer.DrawBar(left, top, width, height, backgroundColor);
            height -= (TopQuietZone + BottomQuietZone) * xDimension;
            double realBarHeight = height;

            if (barcodeTextPosition != PdfBarcodeTextPosition.None)
            {
                if (barcodeTextPosition == PdfBarcodeTextPosition.Top || barcodeTextPosition == PdfBarcodeTextPosition.Bottom)
                {
                    // The bar height loses the font size plus a 1 point gap between bars and text.
                    realBarHeight = height - textHeightWithPadding - 1;

                    if (barcodeTextPosition == PdfBarcodeTextPosition.Top)
                    {
                        barStartY += textHeightWithPadding + 1;
                    }
                }
            }

            // This is relative to left, because RenderSymbol adds left itself.
            double barStartX = LeftQuietZone * xDimension;
            for (int i = 0; i < barcodeSymbols.Length; i++)
            {
                double symbolWidth = RenderSymbol(barcodeSymbols[i], barStartX, barStartY, realBarHeight, xDimension);
                // The gap follows every symbol, including the last, but the position after the
                // loop is not used.
                barStartX += symbolWidth + intercharacterGapSize * xDimension;
            }

            if (barcodeTextPosition != PdfBarcodeTextPosition.None)
            {
                PdfStringVerticalAlign vAlign = barcodeTextPosition == PdfBarcodeTextPosition.Top || 
                    barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded ? PdfStringVerticalAlign.Top : PdfStringVerticalAlign.Bottom;
                // The text box spans the full width, quiet zones included, and the area below the
                // top quiet zone.
                renderer.DrawText(barcodeText, font, left, top + TopQuietZone * xDimension, barcodeWidth, height, 
                    textHeight, vAlign, textColor, backgroundColor);
            }
        }

        /// <summary>
        /// Renders a single barcode symbol.
        /// </summary>
        /// <returns>
        /// The width of the rendered symbol.
        ///</returns>
        internal override double RenderSymbol(char symbol, double x, double y, double barHeight, double barWidth)
        {
            // The dictionary indexer throws KeyNotFoundException for a symbol without an encoding,
            // so every emitted symbol needs an entry.
            BarcodeSymbol encodingData = symbolTable[symbol];
            double left0 = x;
            x = left + x;
            if (encodingData != null)
            {
                for (int i = 0; i < encodingData.Bars.Length; i++)
                {
                    // Even indices are bars and odd indices are spaces.
                    if (i % 2 == 0)
                    {
                        // barWidthReduction trims each bar, keeping it centred. A bar that would
                        // become zero or negative is skipped, but its full width still advances x.
                        if (encodingData.Bars[i] * barWidth - barWidthReduction > 0)
                        {
                            renderer.DrawBar(x + barWidthReduction / 2, y, 
                                encodingData.Bars[i] * barWidth - barWidthReduction, barHeight, barColor);
                        }
                    }
                    x += encodingData.Bars[i] * barWidth;
                }
            }
            // Returns the advance from the given x, excluding the left offset.
            return x - left - left0;
        }

        /// <summary>
        /// Gets the width of a symbol in X dimensions.
        /// </summary>
        /// <returns>
        /// The symbol width.
        ///</returns>
        internal virtual double GetSymbolWidth(char symbol)
        {
            BarcodeSymbol encodingData = symbolTable[symbol];
            if (encodingData == null)
                return 0;
            return encodingData.GetWidth(1);
        }

        /// <summary>
        /// Gets width of the barcode.
        /// </summary>
        /// <returns>Width of barcode.</returns>
        protected internal virtual double GetBarcodeWidth()
        {
            double width = LeftQuietZone;
            string barcodeSymbols = GetBarcodeSymbols();
            for (int i = 0; i < barcodeSymbols.Length; i++)
            {
                // Widths come from GetSymbolWidth in X dimensions. Gaps fall only between symbols, so
                // n symbols add n - 1 gaps. Codabar "1" gives 2 + 10 + 1 + 9 + 1 + 10 + 2 = 35,
                // which is 30.24 points at 0.864.
                width += GetSymbolWidth(barcodeSymbols[i]);
                if (i != barcodeSymbols.Length - 1)
                    width += intercharacterGapSize;
            }
            width += RightQuietZone;
            return width;
        }

        /// <summary>
        /// Gets the symbol that has the specified check value.
        /// </summary>
        /// <returns>
        /// The symbol, or zero if not found.
        ///</returns>
        protected char GetSymbolByValue(int checkValue)
        {
            // Returns the first match in dictionary enumeration order. If several symbols share a
            // value, which one is returned is not fixed by this code.
            foreach (System.Collections.Generic.KeyValuePair<char, BarcodeSymbol> keyValuePair in symbolTable)
            {
                if (keyValuePair.Value.Value == checkValue)
                    return keyValuePair.Value.Symbol;
            }
            return '\0';
        }

        /// <summary>
        /// Gets the checksum symbols.
        /// </summary>
        protected internal virtual char[] GetCheckSumSymbols()
        {
            return null;
        }

        /// <summary>
        /// Gets the symbols to encode, including start, stop and checksum symbols.
        /// </summary>
        protected virtual string GetBarcodeSymbols()
        {
            char[] checkSumSymbols = null;
            string checkSumText = "";
            checkSumSymbols = GetCheckSumSymbols();

            if (checkSumSymbols != null)
            {
                for (int i = 0; i < checkSumSymbols.Length; i++)
                    checkSumText += checkSumSymbols[i];
            }

            // Start and stop are emitted only when set and showStartStopCharacters is true.
            string startString = startSymbol != '\0' && showStartStopCharacters ? new string(startSymbol ,1) : "";
            string endString = stopSymbol != '\0' && showStartStopCharacters ? new string(stopSymbol ,1) : "";

            // The encoding order is start, transformed data, checksum, stop.
            return startString + GetDataToEncode(data) + checkSumText + endString;
        }

        /// <summary>
        /// Gets the text displayed with the barcode.
        /// </summary>
        /// <returns>
        /// The barcode text.
        ///</returns>
        protected virtual string GetBarcodeText()
        {
            // The text never includes start or stop symbols. Checksum symbols are added only when
            // showCheckSum is true.
            string barcodeText = data;
            char[] checkSumSymbols = GetCheckSumSymbols();
            if (showCheckSum && checkSumSymbols != null)
            {
                for (int i = 0; i < checkSumSymbols.Length; i++)
                    barcodeText += checkSumSymbols[i];
            }

            return barcodeText;
        }

        /// <summary>
        /// Used to adjust the input string. Derived classes can override this method for this purpose.
        /// </summary>
        /// <param name="originalData">Untransformed input.</param>
        /// <returns>Transformed input.</returns>
        protected virtual string GetDataToEncode(string originalData)
        {
            return originalData;
        }
    }
}
