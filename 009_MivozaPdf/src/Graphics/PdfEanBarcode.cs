/*
 * Builds and draws EAN-style barcodes, with an optional 2- or 5-digit supplement, for subclasses
 * that supply a data prefix and layout flags. GetBarcodeText joins the prefix, the data and a
 * computed check digit. GetDataToEncode turns that text into symbol-table keys, and the leading
 * digit picks which left-half digits shift into the 0x10–0x19 entries. Render then draws each key
 * through RenderSymbol. With embedded text, Render draws the bars and digits itself and shortens
 * the inner bars to make room for the text; otherwise it hands off to the base renderer. The
 * supplement is drawn last, to the right of the main bars, by RenderSupplement.
 */
using System;
using System.Text;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics
{
    public abstract class PdfEanBarcode : Pdf1DBarcode
    {
        /// <summary>
        /// When true, the leading digit's text box starts at the bars' top and spans the full
        /// bar-area height; otherwise it starts half a font size lower and is one font size
        /// shorter.
        /// </summary>
        private bool firstDigitOnSameBaseline;
        protected string supplement;
        protected PdfBarcodeTextPosition supplementTextPosition;
        protected double supplementYDimension;
        /// <summary>
        /// Fraction of a module that RenderSymbol applies, with opposite signs, to the bars of
        /// selected digit keys; both constructors set it to zero.
        /// </summary>
        private double barWidthAdjustment;
        /// <summary>
        /// Digits per half used to size each text box when splitData is set: each box is
        /// modulesPerDigit modules per digit wide.
        /// </summary>
        protected int groupEncodeCount;
        /// <summary>
        /// Number of barcode-text characters shown in the first group; the second group takes
        /// everything after them.
        /// </summary>
        protected int groupDisplayCount;
        private int modulesPerDigit;
        /// <summary>
        /// When true, the check digit is drawn to the right of the bars and its width is reserved
        /// there, instead of a second first-digit width.
        /// </summary>
        protected bool separateCheckDigit;
        /// <summary>
        /// When true, the middle guard is drawn at full height and the text is drawn as two groups,
        /// one on each side of it.
        /// </summary>
        protected bool splitData;
        protected char middleSymbol;
        /// <summary>
        /// Indexed by the leading digit; each row holds six offsets, 0 or 16, added to the six
        /// left-half digits to pick their symbol key.
        /// </summary>
        private byte[][] parityPatterns;
        /// <summary>
        /// Indexed by GetSupplementParity for 2-digit supplements; the 5-digit table below serves
        /// 5-digit supplements.
        /// </summary>
        private byte[][] supplement2ParityPatterns;
        private byte[][] supplement5ParityPatterns;
        /// <summary>
        /// Gap in modules before the supplement; GetSupplementWidth adds it and RenderSupplement
        /// subtracts it again when placing the symbols.
        /// </summary>
        private double supplementGap;

        public PdfEanBarcode()
        {
            barWidthAdjustment = 0;
            firstDigitOnSameBaseline = false;
        }

        public PdfEanBarcode(string data)
            : base(data)
        {
            barWidthAdjustment = 0;
            firstDigitOnSameBaseline = false;
        }

        public bool FirstDigitOnSameBaseline
        {
            get { return firstDigitOnSameBaseline; }
            set { firstDigitOnSameBaseline = value; }
        }

        public string Supplement
        {
            get { return supplement; }
            // Null or empty clears the supplement without checks. Any other value must use only
            // allowedSymbols and be exactly 2 or 5 long; otherwise ArgumentOutOfRangeException is
            // thrown and the old value stays.
            set
            {
                if (value != null && value.Length > 0)
                {
                    for (int i = 0; i < value.Length; i++)
                    {
                        if (allowedSymbols.IndexOf(value[i]) == -1)
                            throw new ArgumentOutOfRangeException("Supplement", "Invalid characters in data supplement");
                    }

                    if (value.Length != 2 && value.Length != 5)
                        throw new ArgumentOutOfRangeException("Supplement", "Supplement allows only 2 or 5 digits.");
                }

                supplement = value;
            }
        }

        public PdfBarcodeTextPosition SupplementTextPosition
        {
            get { return supplementTextPosition; }
            set { supplementTextPosition = value; }
        }

        public double SupplementYDimension
        {
            get { return supplementYDimension; }
            set
            {
                // Zero and negative values are rejected; RenderSupplement uses this value as the
                // supplement bar height.
                if (value <= 0)
                    throw new ArgumentOutOfRangeException("SupplementYDimension", "SupplementYDimension can not be less than or equal to zero.");
                supplementYDimension = value;
            }
        }

        /// <summary>
        /// Keys 0–9 and 0x10–0x19 form the two left-half sets, each reached as digit plus a parity
        /// offset of 0 or 16. The ASCII keys '0'–'9' serve the right half. 0xF0 and 0xF1 are used
        /// only by the supplement, and 0xFD, 0xFE and 0xFF are the start, middle and stop keys.
        /// Each pattern lists alternating bar and space widths in modules, starting with a bar, so
        /// a leading 0 makes a symbol begin with a space.
        /// </summary>
        protected override void Initialize()
        {
            modulesPerDigit = 7;
            supplementGap = 10;
            font.Size = 8;
            startSymbol = (char)0xFD;
            middleSymbol = (char)0xFE;
            stopSymbol = (char)0xFF;
            allowedSymbols = "0123456789";
            intercharacterGapSize = 0;
            enableCheckSum = true;
            showCheckSum = true;
            barcodeTextPosition = PdfBarcodeTextPosition.BottomEmbedded;
            supplementTextPosition = PdfBarcodeTextPosition.Top;

            parityPatterns = new byte[10][];
            parityPatterns[0] = new byte[6];
            parityPatterns[1] = new byte[] { 0, 0, 16, 0, 16, 16 };
            parityPatterns[2] = new byte[] { 0, 0, 16, 16, 0, 16 };
            parityPatterns[3] = new byte[] { 0, 0, 16, 16, 16, 0 };
            parityPatterns[4] = new byte[] { 0, 16, 0, 0, 16, 16 };
            parityPatterns[5] = new byte[] { 0, 16, 16, 0, 0, 16 };
            parityPatterns[6] = new byte[] { 0, 16, 16, 16, 0, 0 };
            parityPatterns[7] = new byte[] { 0, 16, 0, 16, 0, 16 };
            parityPatterns[8] = new byte[] { 0, 16, 0, 16, 16, 0 };
            parityPatterns[9] = new byte[] { 0, 16, 16, 0, 16, 0 };

            supplement2ParityPatterns = new byte[4][];
            supplement2ParityPatterns[0] = new byte[2];
            supplement2ParityPatterns[1] = new byte[] { 0, 16 };
            supplement2ParityPatterns[2] = new byte[] { 16, 0 };
            supplement2ParityPatterns[3] = new byte[] { 16, 16 };

            supplement5ParityPatterns = new byte[10][];
            supplement5ParityPatterns[0] = new byte[] { 16, 16, 0, 0, 0 };
            supplement5ParityPatterns[1] = new byte[] { 16, 0, 16, 0, 0 };
            supplement5ParityPatterns[2] = new byte[] { 16, 0, 0, 16, 0 };
            supplement5ParityPatterns[3] = new byte[] { 16, 0, 0, 0, 16 };
            supplement5ParityPatterns[4] = new byte[] { 0, 16, 16, 0, 0 };
            supplement5ParityPatterns[5] = new byte[] { 0, 0, 16, 16, 0 };
            supplement5ParityPatterns[6] = new byte[] { 0, 0, 0, 16, 16 };
            supplement5ParityPatterns[7] = new byte[] { 0, 16, 0, 16, 0 };
            supplement5ParityPatterns[8] = new byte[] { 0, 16, 0, 0, 16 };
            supplement5ParityPatterns[9] = new byte[] { 0, 0, 16, 0, 16 };

            symbolTable[(char)0] = new BarcodeSymbol((char)0, 0, new byte[] { 0, 3, 2, 1, 1 });
            symbolTable[(char)1] = new BarcodeSymbol((char)1, 1, new byte[] { 0, 2, 2, 2, 1 });
            symbolTable[(char)2] = new BarcodeSymbol((char)2, 2, new byte[] { 0, 2, 1, 2, 2 });
            symbolTable[(char)3] = new BarcodeSymbol((char)3, 3, new byte[] { 0, 1, 4, 1, 1 });
            symbolTable[(char)4] = new BarcodeSymbol((char)4, 4, new byte[] { 0, 1, 1, 3, 2 });
            symbolTable[(char)5] = new BarcodeSymbol((char)5, 5, new byte[] { 0, 1, 2, 3, 1 });
            symbolTable[(char)6] = new BarcodeSymbol((char)6, 6, new byte[] { 0, 1, 1, 1, 4 });
            symbolTable[(char)7] = new BarcodeSymbol((char)7, 7, new byte[] { 0, 1, 3, 1, 2 });
            symbolTable[(char)8] = new BarcodeSymbol((char)8, 8, new byte[] { 0, 1, 2, 1, 3 });
            symbolTable[(char)9] = new BarcodeSymbol((char)9, 9, new byte[] { 0, 3, 1, 1, 2 });

            symbolTable[(char)0x10] = new BarcodeSymbol((char)0x10, 0, new byte[] { 0, 1, 1, 2, 3 });
            symbolTable[(char)0x11] = new BarcodeSymbol((char)0x11, 1, new byte[] { 0, 1, 2, 2, 2 });
            symbolTable[(char)0x12] = new BarcodeSymbol((char)0x12, 2, new byte[] { 0, 2, 2, 1, 2 });
            symbolTable[(char)0x13] = new BarcodeSymbol((char)0x13, 3, new byte[] { 0, 1, 1, 4, 1 });
            symbolTable[(char)0x14] = new BarcodeSymbol((char)0x14, 4, new byte[] { 0, 2, 3, 1, 1 });
            symbolTable[(char)0x15] = new BarcodeSymbol((char)0x15, 5, new byte[] { 0, 1, 3, 2, 1 });
            symbolTable[(char)0x16] = new BarcodeSymbol((char)0x16, 6, new byte[] { 0, 4, 1, 1, 1 });
            symbolTable[(char)0x17] = new BarcodeSymbol((char)0x17, 7, new byte[] { 0, 2, 1, 3, 1 });
            symbolTable[(char)0x18] = new BarcodeSymbol((char)0x18, 8, new byte[] { 0, 3, 1, 2, 1 });
            symbolTable[(char)0x19] = new BarcodeSymbol((char)0x19, 9, new byte[] { 0, 2, 1, 1, 3 });

            symbolTable['0'] = new BarcodeSymbol('0', 0, new byte[] { 3, 2, 1, 1 });
            symbolTable['1'] = new BarcodeSymbol('1', 1, new byte[] { 2, 2, 2, 1 });
            symbolTable['2'] = new BarcodeSymbol('2', 2, new byte[] { 2, 1, 2, 2 });
            symbolTable['3'] = new BarcodeSymbol('3', 3, new byte[] { 1, 4, 1, 1 });
            symbolTable['4'] = new BarcodeSymbol('4', 4, new byte[] { 1, 1, 3, 2 });
            symbolTable['5'] = new BarcodeSymbol('5', 5, new byte[] { 1, 2, 3, 1 });
            symbolTable['6'] = new BarcodeSymbol('6', 6, new byte[] { 1, 1, 1, 4 });
            symbolTable['7'] = new BarcodeSymbol('7', 7, new byte[] { 1, 3, 1, 2 });
            symbolTable['8'] = new BarcodeSymbol('8', 8, new byte[] { 1, 2, 1, 3 });
            symbolTable['9'] = new BarcodeSymbol('9', 9, new byte[] { 3, 1, 1, 2 });

            symbolTable[(char)0xF0] = new BarcodeSymbol((char)0xF0, 0, new byte[] { 1, 1, 2 });
            symbolTable[(char)0xF1] = new BarcodeSymbol((char)0xF1, 1, new byte[] { 0, 1, 1 });
            symbolTable[(char)0xFD] = new BarcodeSymbol((char)0xFD, 0, new byte[] { 1, 1, 1 });
            symbolTable[(char)0xFE] = new BarcodeSymbol((char)0xFE, 0, new byte[] { 0, 1, 1, 1, 1, 1 });
            symbolTable[(char)0xFF] = new BarcodeSymbol((char)0xFF, 0, new byte[] { 1, 1, 1 });
        }

        /// <summary>
        /// Returns the first character of the full text. GetActualWidth skips an empty override
        /// result, and Render skips a zero text width, so such subclasses get no separate leading
        /// digit.
        /// </summary>
        protected virtual string GetFirstDigit()
        {
            return GetBarcodeText().Substring(0, 1);
        }

        /// <summary>
        /// Embedded text sits beside the bars, so its width is added to the base width: the first
        /// digit on the left, and on the right either the check-digit width (when separate) or the
        /// first-digit width again. The supplement width is added whatever the text position.
        /// </summary>
        protected override double GetActualWidth()
        {
            double width = base.GetActualWidth();

            if (barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded || barcodeTextPosition == PdfBarcodeTextPosition.BottomEmbedded)
            {
                string firstDigit = GetFirstDigit();
                if (firstDigit.Length > 0)
                    width += font.GetTextWidth(firstDigit);

                if (separateCheckDigit)
                {
                    char[] checkSum = GetCheckSumSymbols();
                    width += font.GetTextWidth(new string(checkSum));
                }
                else if (firstDigit.Length > 0)
                {
                    width += font.GetTextWidth(firstDigit);
                }
            }

            width += GetSupplementWidth();
            return width;
        }

        /// <summary>
        /// Bar height plus the top and bottom quiet zones. Top or Bottom text adds a full font
        /// size; embedded text adds only half, because the other half overlaps the shortened bars.
        /// </summary>
        protected override double GetActualHeight()
        {
            double height = yDimension + (TopQuietZone + BottomQuietZone) * xDimension;

            if (barcodeTextPosition != PdfBarcodeTextPosition.None)
            {
                double fontSize = font.Size;
                if (barcodeTextPosition == PdfBarcodeTextPosition.Top || barcodeTextPosition == PdfBarcodeTextPosition.Bottom)
                    height += fontSize;
                if (barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded || barcodeTextPosition == PdfBarcodeTextPosition.BottomEmbedded)
                    height += fontSize / 2;
            }

            return height;
        }

        protected internal override char[] GetCheckSumSymbols()
        {
            return GetCheckSumSymbols(data);
        }

        /// <summary>
        /// Weights the digits of prefix plus data from the rightmost one as 3, 1, 3, … and picks
        /// the digit that lifts the sum to a multiple of ten. Example: ISBN data 030640615 becomes
        /// 978030640615, the sum is 93, 93 % 10 = 3, and the check is '7'.
        /// </summary>
        protected char[] GetCheckSumSymbols(string data)
        {
            char[] checkSum = new char[1];
            int sum = 0;
            bool weightThree = true;
            string fullData = GetDataPrefix() + data;
            for (int i = fullData.Length - 1; i >= 0; i--)
            {
                int weight = weightThree ? 3 : 1;
                int digit = fullData[i] - 48;
                sum += digit * weight;
                weightThree = !weightThree;
            }

            // A sum that is already a multiple of ten gets '0' rather than 10 - 0.
            if (sum % 10 == 0)
                checkSum[0] = '0';
            else
                checkSum[0] = (char)(48 + (10 - sum % 10));

            return checkSum;
        }

        /// <summary>
        /// The check digit is appended only when enableCheckSum is set, and it covers the prefix as
        /// well. Example: 978 + 030640615 + 7 gives 9780306406157.
        /// </summary>
        protected override string GetBarcodeText()
        {
            string checkSumText = "";
            if (enableCheckSum)
            {
                char[] checkSum = GetCheckSumSymbols();
                for (int i = 0; i < checkSum.Length; i++)
                    checkSumText = checkSumText + checkSum[i];
            }

            return GetDataPrefix() + data + checkSumText;
        }

        protected virtual string GetDataPrefix()
        {
            return "";
        }

        /// <summary>
        /// Start and stop keys are added only when they are nonzero and showStartStopCharacters is
        /// true; GetDataToEncode supplies the middle guard.
        /// </summary>
        protected override string GetBarcodeSymbols()
        {
            string startSymbol = this.startSymbol != (char)0 && showStartStopCharacters ? new string(this.startSymbol, 1) : "";
            string stopSymbol = this.stopSymbol != (char)0 && showStartStopCharacters ? new string(this.stopSymbol, 1) : "";

            string barcodeText = GetBarcodeText();
            return startSymbol + GetDataToEncode(barcodeText) + stopSymbol;
        }

        /// <summary>
        /// Example: for 9780306406157, the leading 9 selects row {0,16,16,0,16,0}. Left digits
        /// 7,8,0,3,0,6 become keys 7, 0x18, 0x10, 3, 0x10, 6, followed by the 0xFE middle key and
        /// then the ASCII characters 406157.
        /// </summary>
        protected override string GetDataToEncode(string originalData)
        {
            StringBuilder encoded = new StringBuilder();
            // The digit at index 0 produces no bars of its own; it only chooses the parity row.
            // The input must be nonempty and start with a digit.
            int firstDigit = originalData[0] - 48;
            byte[] parity = parityPatterns[firstDigit];
            // For 13 characters, leftCount is 6: indexes 1–6 form the left half and index 7 onward
            // the right half.
            int leftCount = (originalData.Length - 1) / 2;
            for (int i = 1; i <= leftCount; i++)
            {
                int symbol = originalData[i] - 48;
                symbol += parity[i - 1];
                encoded.Append((char)symbol);
            }

            encoded.Append(middleSymbol);
            // The right half stays as ASCII digits, which index the '0'–'9' table entries.
            encoded.Append(originalData.Substring(leftCount + 1));
            return encoded.ToString();
        }

        private int GetSupplementParity()
        {
            int parity = 0;
            // A 2-digit supplement uses its value mod 4, giving a row from 0 to 3; for example,
            // "12" gives 0.
            if (supplement.Length == 2)
                parity = int.Parse(supplement) % 4;

            if (supplement.Length == 5)
            {
                int d1 = supplement[0] - 48;
                int d2 = supplement[1] - 48;
                int d3 = supplement[2] - 48;
                int d4 = supplement[3] - 48;
                int d5 = supplement[4] - 48;
                // A 5-digit supplement weights odd positions by 3 and even positions by 9, mod 10.
                // Example: 54495 gives (5+4+5)*3 = 42 plus (4+9)*9 = 117, 159 % 10 = 9, so row 9
                // is used.
                int oddSum = (d1 + d3 + d5) * 3;
                int evenSum = (d2 + d4) * 9;
                parity = (oddSum + evenSum) % 10;
            }

            return parity;
        }

        /// <summary>
        /// The sequence is 0xF0, then each digit plus its parity offset, with 0xF1 between digits
        /// but not after the last; "12" with row 0 gives 0xF0, 1, 0xF1, 2. Callers must first make
        /// sure a supplement is set.
        /// </summary>
        private string GetSupplementSymbols()
        {
            StringBuilder symbols = new StringBuilder();
            symbols.Append((char)0xF0);
            int parityIndex = GetSupplementParity();
            byte[] parity = supplement.Length == 2 ? supplement2ParityPatterns[parityIndex] : supplement5ParityPatterns[parityIndex];
            for (int i = 0; i < supplement.Length; i++)
            {
                int symbol = supplement[i] - 48;
                symbol += parity[i];
                symbols.Append((char)symbol);
                if (i != supplement.Length - 1)
                    symbols.Append((char)0xF1);
            }

            return symbols.ToString();
        }

        /// <summary>
        /// Returns zero without a supplement. Otherwise it sums the symbol widths (GetWidth(1)
        /// scaled by xDimension) and adds the gap and the right quiet zone.
        /// </summary>
        private double GetSupplementWidth()
        {
            double width = 0;
            if (supplement != null && supplement.Length > 0)
            {
                string symbols = GetSupplementSymbols();
                for (int i = 0; i < symbols.Length; i++)
                {
                    BarcodeSymbol pattern = symbolTable[symbols[i]];
                    width += pattern.GetWidth(1) * xDimension;
                }

                width = width + supplementGap * xDimension + RightQuietZone * xDimension;
            }

            return width;
        }

        protected internal override void Render()
        {
            double moduleWidth = xDimension;
            double barHeight = yDimension;
            double height = GetActualHeight();
            double width = Width;
            double textWidth = 0;
            double fontSize = 0;

            string barcodeText = GetBarcodeText();
            textWidth = font.GetTextWidth(barcodeText);
            fontSize = font.Size;

            // For non-embedded text, the base class draws the bars and text. The supplement gets
            // the height without quiet zones, as the embedded path passes it.
            if (barcodeTextPosition != PdfBarcodeTextPosition.TopEmbedded && barcodeTextPosition != PdfBarcodeTextPosition.BottomEmbedded)
            {
                base.Render();
                RenderSupplement(height - (TopQuietZone + BottomQuietZone) * moduleWidth, fontSize);
                return;
            }

            string symbols = GetBarcodeSymbols();
            // A zero bar width leaves the area blank, not even the background is drawn.
            if (GetBarcodeWidth() == 0)
                return;

            // top is the top edge; the bars start below the top quiet zone.
            double y = top + TopQuietZone * moduleWidth;

            if (backgroundColor != null)
                renderer.DrawBar(left, top, width, height, backgroundColor);

            // From here on, height is the bar area only; the text boxes below are sized from it.
            height -= (TopQuietZone + BottomQuietZone) * moduleWidth;

            double firstDigitWidth = font.GetTextWidth(GetFirstDigit());
            double checkDigitWidth = 0;
            if (separateCheckDigit)
            {
                char[] checkSum = GetCheckSumSymbols();
                checkDigitWidth = font.GetTextWidth(new string(checkSum));
            }

            // x is relative to left (RenderSymbol adds left) and starts past the quiet zone and
            // the room kept for the first digit.
            double x = firstDigitWidth + LeftQuietZone * moduleWidth;
            double heightReduction = 0;
            double yOffset = 0;
            for (int i = 0; i < symbols.Length; i++)
            {
                // The first and last keys, and the middle key when splitData is set, stay full
                // height; all others lose half a font size for the text. With start and stop, 6+6
                // digits give 15 keys, and 15 / 2 = 7 is the middle key.
                if (i == 0 || i == symbols.Length - 1 || (splitData && i == symbols.Length / 2))
                    heightReduction = 0;
                else
                    heightReduction = fontSize / 2;

                // TopEmbedded moves guards down by half a font size and shortened bars by a full
                // one, so all bottoms line up at y + fontSize/2 + barHeight. BottomEmbedded leaves
                // yOffset at 0, so the tops line up instead.
                if (barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded)
                    yOffset = heightReduction + fontSize / 2;

                double characterWidth = RenderSymbol(symbols[i], x, y + yOffset, barHeight - heightReduction, moduleWidth);
                x += characterWidth;
            }

            PdfStringVerticalAlign align = barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded ? PdfStringVerticalAlign.Top : PdfStringVerticalAlign.Bottom;

            if (firstDigitWidth > 0)
            {
                double textY = firstDigitOnSameBaseline ? y : y + fontSize / 2;
                double textHeight = firstDigitOnSameBaseline ? height : height - fontSize;
                renderer.DrawText(GetFirstDigit(), font, left + LeftQuietZone * moduleWidth, textY, firstDigitWidth, textHeight, firstDigitWidth, PdfStringHorizontalAlign.Left, align, textColor, (PdfColor)null);
            }

            double guardWidth = 3 * moduleWidth;
            if (splitData)
            {
                // When the first digit is drawn on its own, the group text skips it.
                int startIndex = firstDigitWidth > 0 ? 1 : 0;
                double groupWidth = modulesPerDigit * moduleWidth * groupEncodeCount;

                // The first group's box starts after the quiet zone, the first-digit room and one
                // 3-module guard.
                string firstGroup = barcodeText.Substring(startIndex, groupDisplayCount);
                textWidth = font.GetTextWidth(firstGroup);
                renderer.DrawText(firstGroup, font, left + LeftQuietZone * moduleWidth + firstDigitWidth + guardWidth, y, groupWidth, height, textWidth, align, textColor, (PdfColor)null);

                string secondGroup = barcodeText.Substring(groupDisplayCount + startIndex);
                // A separately drawn check digit is removed from the end of the second group, so
                // it is not drawn twice.
                if (separateCheckDigit)
                    secondGroup = secondGroup.Substring(0, secondGroup.Length - 1);
                textWidth = font.GetTextWidth(secondGroup);
                renderer.DrawText(secondGroup, font, left + LeftQuietZone * moduleWidth + firstDigitWidth + guardWidth + groupWidth + guardWidth + moduleWidth, y, groupWidth, height, textWidth, align, textColor, (PdfColor)null);
            }
            else
            {
                // Without splitting, the box spans requiredLength[0] digits of modulesPerDigit
                // modules plus one guard width.
                textWidth = modulesPerDigit * moduleWidth * requiredLength[0] + guardWidth;
                string text = barcodeText;
                if (firstDigitWidth > 0)
                    text = text.Substring(1);
                if (separateCheckDigit)
                    text = text.Substring(0, text.Length - 1);
                renderer.DrawText(text, font, left + LeftQuietZone * moduleWidth + firstDigitWidth + 1 + guardWidth, y, textWidth, height, textWidth, align, textColor, (PdfColor)null);
            }

            if (separateCheckDigit)
            {
                PdfStringVerticalAlign checkDigitAlign = barcodeTextPosition == PdfBarcodeTextPosition.TopEmbedded ? PdfStringVerticalAlign.Top : PdfStringVerticalAlign.Bottom;
                // The bar width is the base width minus both quiet zones, so the check digit is
                // placed just right of the last bar.
                double barsWidth = base.GetActualWidth() - (LeftQuietZone + RightQuietZone) * moduleWidth;
                string checkDigit = barcodeText.Substring(barcodeText.Length - 1);
                renderer.DrawText(checkDigit, font, left + LeftQuietZone * moduleWidth + firstDigitWidth + barsWidth, y + fontSize / 2, checkDigitWidth, height - fontSize, checkDigitWidth, PdfStringHorizontalAlign.Right, checkDigitAlign, textColor, (PdfColor)null);
            }

            // The supplement is centred on the bar area height computed above.
            RenderSupplement(height, fontSize);
        }

        /// <summary>
        /// x is relative to left, and the return value is how far x advanced. A key with no table
        /// entry draws nothing and returns 0.
        /// </summary>
        internal override double RenderSymbol(char symbol, double x, double y, double height, double moduleWidth)
        {
            int direction = 1;
            double adjustment = 0;
            switch (symbol)
            {
                case (char)1:
                case (char)2:
                case (char)0x17:
                case (char)0x18:
                case '7':
                case '8':
                    adjustment = barWidthAdjustment;
                    direction = -1;
                    break;
                case (char)7:
                case (char)8:
                case (char)0x11:
                case (char)0x12:
                case '1':
                case '2':
                    adjustment = -barWidthAdjustment;
                    direction = 1;
                    break;
            }

            BarcodeSymbol pattern = symbolTable[symbol];
            double startX = x;
            x = left + x;

            if (pattern != null)
            {
                double correction = moduleWidth * adjustment;
                for (int i = 0; i < pattern.Bars.Length; i++)
                {
                    // Even entries are bars and odd entries are spaces. A bar is drawn only if its
                    // width after barWidthReduction stays positive, and it is centred by shifting
                    // half the reduction.
                    if (i % 2 == 0 && pattern.Bars[i] * moduleWidth - barWidthReduction > 0)
                        renderer.DrawBar(x + barWidthReduction / 2, y, pattern.Bars[i] * moduleWidth - barWidthReduction - correction, height, barColor);

                    // Zero-width entries neither move x nor flip direction, so a leading 0 does
                    // not disturb the alternation.
                    if (pattern.Bars[i] > 0)
                    {
                        x = x + pattern.Bars[i] * moduleWidth + direction * correction;
                        direction = -direction;
                    }
                }
            }

            return x - left - startX;
        }

        /// <summary>
        /// Does nothing without a supplement. barsHeight is the main bar area used for vertical
        /// centring.
        /// </summary>
        private void RenderSupplement(double barsHeight, double fontSize)
        {
            if (supplement != null && supplement.Length > 0)
            {
                double moduleWidth = xDimension;
                double supplementBarHeight = supplementYDimension;
                double supplementHeight = supplementBarHeight;
                if (supplementTextPosition != PdfBarcodeTextPosition.None)
                    supplementHeight += fontSize;

                // Removing the gap leaves the symbol widths plus the right quiet zone, measured
                // back from the right edge Width.
                double supplementWidth = GetSupplementWidth() - supplementGap * moduleWidth;
                double x = Width - supplementWidth;
                // Bars and text together are centred vertically within the main bar area.
                double textY = top + TopQuietZone * moduleWidth + (barsHeight - supplementHeight) / 2;
                double barsY = textY;
                if (supplementTextPosition == PdfBarcodeTextPosition.Top || supplementTextPosition == PdfBarcodeTextPosition.TopEmbedded)
                    barsY += fontSize;

                string symbols = GetSupplementSymbols();
                for (int i = 0; i < symbols.Length; i++)
                {
                    double characterWidth = RenderSymbol(symbols[i], x, barsY, supplementBarHeight, moduleWidth);
                    x += characterWidth;
                }

                if (supplementTextPosition != PdfBarcodeTextPosition.None)
                {
                    PdfStringVerticalAlign align = supplementTextPosition == PdfBarcodeTextPosition.TopEmbedded || supplementTextPosition == PdfBarcodeTextPosition.Top ? PdfStringVerticalAlign.Top : PdfStringVerticalAlign.Bottom;
                    double textWidth = font.GetTextWidth(supplement);
                    renderer.DrawText(supplement, font, left + Width - supplementWidth, textY, supplementWidth, supplementHeight, textWidth, align, textColor, (PdfColor)null);
                }
            }
        }
    }
}
