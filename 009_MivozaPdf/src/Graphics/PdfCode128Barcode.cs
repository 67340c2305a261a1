/*
 * Encodes text as a Code 128 barcode that moves among subsets A, B and C as the data requires.
 * GetDataToEncode clears symbolTable and borrows symbols from fresh subset A, B and C instances.
 * It returns a string with one key per output symbol, maps each key to its symbol in symbolTable,
 * and sets startSymbol, stopSymbol and checksumSymbolOffset. GetUniqueSymbol keeps those keys
 * distinct by stepping in units of 256, so one input character can map to different symbols at
 * different positions. GetCheckSumSymbols calls GetDataToEncode, takes the position-weighted sum
 * modulo 103, and turns the result back into a key through checksumSymbolOffset.
 */
namespace Mivoza.Pdf.Graphics
{
    /// <summary>
    /// Represents a Code 128 barcode. This symbology is not tied to a paricular barcode alphabet. The Code 128 symbology supports subsets A, B and C that a selectable by data.
    /// For more options that allow to generate barcodes with standard fixed subsets, please use the derived classes <see cref="Mivoza.Pdf.Graphics.PdfCode128ABarcode"/>, <see cref="Mivoza.Pdf.Graphics.PdfCode128BBarcode"/> and <see cref="Mivoza.Pdf.Graphics.PdfCode128CBarcode"/>.
    /// </summary>
    public class PdfCode128Barcode : Pdf1DBarcode
    {
        /// <summary>
        /// Gets a boolean value that indicates whether the barcode is mixed sets.
        /// </summary>
        protected bool isMixedBarcode;

        /// <summary>
        /// The offset between the character used for the checksum symbol and the checksum value.
        /// </summary>
        private int checksumSymbolOffset = 0;

        /// <summary>
        /// Creates a new instance of the barcode.
        /// </summary>
        public PdfCode128Barcode()
            : base()
        {
            // Both quiet zones are set to 10.0 through one chained assignment.
            QuietZones.Left = QuietZones.Right = 10.0;
            // Both constructors set the mixed flag; the subset A and B classes clear it again.
            isMixedBarcode = true;
        }

        /// <summary>
        /// Creates a new instance of the barcode, with the specified data.
        /// </summary>
        /// <param name="data"> The text or data to encode. </param>
        public PdfCode128Barcode(string data)
            : base()
        {
            // The flag is set before Data is assigned, so whatever the Data setter runs sees a
            // mixed barcode; a derived subset class can only clear it after this constructor
            // returns.
            isMixedBarcode = true;
            Data = data;
        }

        /// <summary>
        /// Initializes barcode members to default values.
        /// </summary>
        protected override void Initialize()
        {
            // No symbolTable entries are added here, because for this class the table is rebuilt
            // from the data on each GetDataToEncode call; that call also reassigns stopSymbol from
            // barCodeA.StopSymbol.
            stopSymbol = 'ÿ';
            // The mixed alphabet is the subset A list plus the backquote, lowercase letters,
            // braces, tilde and DEL.
            allowedSymbols = "\0\u0001\u0002\u0003\u0004\u0005\u0006\u0007\u0008\t\n\u000B\u000C\r\u000E\u000F\u0010\u0011\u0012\u0013\u0014\u0015\u0016\u0017\u0018\u0019\u001A\u001B\u001C\u001D\u001E\u001F !\"#$%&'()*+,-./0123456789:;<=>?@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\]^_`abcdefghijklmnopqrstuvwxyz{|}~\u007Fðñòóô";

            // enableCheckSum makes GetCheckSumSymbols return a symbol, and showCheckSum stays
            // false; subset A inherits these settings and the zero gap through its call to
            // base.Initialize.
            intercharacterGapSize = 0.0;
            enableCheckSum = true;
            showCheckSum = false;
        }

        /// <summary>
        /// Gets barcode checksum symbols.
        /// </summary>
        /// <returns> An array of checksum symbols. </returns>
        protected internal override char[] GetCheckSumSymbols()
        {
            // With checksums disabled the method returns null rather than an empty array.
            if (enableCheckSum)
            {
                // For the mixed type this call clears and rebuilds symbolTable and
                // checksumSymbolOffset, so it must run before the lookups below.
                string dataToEncode = GetDataToEncode(data);

                // startSymbol must already be a key of symbolTable. For the mixed class
                // GetDataToEncode has just registered it, and for subset A it was registered by
                // Initialize.
                Mivoza.Pdf.NetStandard.BarcodeSymbol wrapper = symbolTable[startSymbol];

                int value = wrapper.Value;

                // Each key is weighted by its 1-based position. Subset switch and shift keys are
                // part of dataToEncode too, so they are counted, which matches the position
                // counter that GetDataToEncode keeps.
                for (int index = 0; index < dataToEncode.Length; ++index)
                {
                    // A key that is not in the table leaves wrapper null and adds nothing to the
                    // sum, instead of throwing.
                    symbolTable.TryGetValue(dataToEncode[index], out wrapper);
                    if (wrapper != null)
                        value += wrapper.Value * (index + 1);
                }

                // For the single character "A" in the mixed class: 103 + 33 x 1 = 136, and 136 %
                // 103 = 33.
                value %= 103;

                char symbol = '\0';

                // A mixed barcode stores its checksum symbol under a key computed by
                // GetDataToEncode, while a fixed subset looks the value up in its own table.
                if (isMixedBarcode)
                {
                    // Adding the offset gives back the key that GetDataToEncode registered for the
                    // checksum. Continuing the "A" example: if barCodeA.GetSymbolByValue(33)
                    // yields 'A', the only A entry with value 33, the offset is 65 - 33 = 32, and
                    // 33 + 32 gives 'A' again.
                    symbol = (char)(value + checksumSymbolOffset);
                }
                else
                    symbol = GetSymbolByValue(value);

                return new char[] { symbol };
            }

            return null;
        }

        /// <summary>
        /// Formats the barcode data.
        /// </summary>
        /// <param name="originalData"> Barcode data. </param>
        /// <returns> Formatted data. </returns>
        protected override string GetDataToEncode(string originalData)
        {
            // checksum builds the same weighted sum that GetCheckSumSymbols recomputes later,
            // starting from the chosen start value. Here it is used only to find the key and
            // offset of the checksum symbol.
            int checksum = 0;
            Mivoza.Pdf.NetStandard.BarcodeSymbol wrapper = null;
            // Each call constructs new A, B and C instances; their tables are only read, and
            // entries are copied from them into this barcode's table.
            PdfCode128ABarcode barCodeA = new PdfCode128ABarcode();
            PdfCode128BBarcode barCodeB = new PdfCode128BBarcode();
            PdfCode128CBarcode barCodeC = new PdfCode128CBarcode();
            // Clearing drops every key from an earlier call, so GetUniqueSymbol starts again from
            // the plain character codes.
            symbolTable.Clear();
            // For null or empty data the table holds only the subset A start and stop entries and
            // the '\0' entry, and the encoded string is empty.
            if (string.IsNullOrEmpty(originalData))
            {
                startSymbol = barCodeA.StartSymbol;
                symbolTable[barCodeA.StartSymbol] = barCodeA.SymbolTable[barCodeA.StartSymbol];
                stopSymbol = barCodeA.StopSymbol;
                symbolTable[barCodeA.StopSymbol] = barCodeA.SymbolTable[barCodeA.StopSymbol];
                symbolTable['\0'] = barCodeA.SymbolTable['\0'];
                return "";
            }
            // A single character cannot use the two-character tests below. It goes to subset A
            // when A allows it and to subset B otherwise, keeps its own code as key, and the data
            // is returned unchanged.
            if (originalData.Length == 1)
            {
                if (barCodeA.AllowedSymbols.IndexOf(originalData[0]) != -1)
                {
                    // For "A": (103 + 33) % 103 = 33. The checksum entry goes under whatever
                    // character GetSymbolByValue returns for 33, which can be the data key itself,
                    // and checksumSymbolOffset lets GetCheckSumSymbols rebuild that key.
                    checksum = 103;
                    startSymbol = barCodeA.StartSymbol;
                    symbolTable[barCodeA.StartSymbol] = barCodeA.SymbolTable[barCodeA.StartSymbol];
                    stopSymbol = barCodeA.StopSymbol;
                    symbolTable[barCodeA.StopSymbol] = barCodeA.SymbolTable[barCodeA.StopSymbol];
                    symbolTable[originalData[0]] = barCodeA.SymbolTable[originalData[0]];
                    wrapper = barCodeA.SymbolTable[originalData[0]];
                    checksum = (checksum + wrapper.Value) % 103;
                    char symbolByValue = barCodeA.GetSymbolByValue(checksum);
                    symbolTable[symbolByValue] = barCodeA.SymbolTable[symbolByValue];
                    checksumSymbolOffset = symbolByValue - checksum;
                    return originalData;
                }
                else
                {
                    // The sum starts at 104 together with the subset B start symbol, and the same
                    // steps as above run against the B tables.
                    checksum = 104;
                    startSymbol = barCodeB.StartSymbol;
                    symbolTable[barCodeB.StartSymbol] = barCodeB.SymbolTable[barCodeB.StartSymbol];
                    stopSymbol = barCodeB.StopSymbol;
                    symbolTable[barCodeB.StopSymbol] = barCodeB.SymbolTable[barCodeB.StopSymbol];
                    symbolTable[originalData[0]] = barCodeB.SymbolTable[originalData[0]];
                    wrapper = barCodeB.SymbolTable[originalData[0]];
                    checksum = (checksum + wrapper.Value) % 103;
                    char symbolByValue = barCodeB.GetSymbolByValue(checksum);
                    symbolTable[symbolByValue] = barCodeB.SymbolTable[symbolByValue];
                    checksumSymbolOffset = symbolByValue - checksum;
                    return originalData;
                }
            }
            else
            {
                // codeSet holds the current subset as "A", "B" or "C", position is the 1-based
                // weight of the next output symbol, and startIndex is the next unread input index.
                string codeSet = "";
                int startIndex = 0;
                System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
                int position = 1;
                while (startIndex < originalData.Length)
                {
                    // The first pass picks the start subset from the first two characters, in this
                    // order: two digits give C, two B characters give B, two A characters give A,
                    // a lone leading B character gives B, and anything else gives A. Length is at
                    // least 2 here, so originalData[1] exists.
                    if (startIndex == 0)
                    {
                        if (char.IsDigit(originalData[0]) && char.IsDigit(originalData[1]))
                        {
                            codeSet = "C";
                            checksum = 105;
                            startSymbol = barCodeC.StartSymbol;
                            symbolTable[barCodeC.StartSymbol] = barCodeC.SymbolTable[barCodeC.StartSymbol];
                            // Subtracting 48 from each digit turns the pair into one value, so
                            // "47" gives 4 x 10 + 7 = 47, which is used as the key into the C
                            // table.
                            char digitPair = (char)((originalData[0] - 48) * 10 + (originalData[1] - 48));
                            // GetUniqueSymbol is called twice with the same input, and both calls
                            // return the same key because nothing is added to the table between
                            // them.
                            stringBuilder.Append(GetUniqueSymbol(digitPair));
                            symbolTable[GetUniqueSymbol(digitPair)] = barCodeC.SymbolTable[digitPair];
                            startIndex += 2;
                            wrapper = barCodeC.SymbolTable[digitPair];
                            checksum += wrapper.Value * position;
                            ++position;
                        }
                        else if (barCodeB.AllowedSymbols.IndexOf(originalData[0]) != -1 && barCodeB.AllowedSymbols.IndexOf(originalData[1]) != -1)
                        {
                            codeSet = "B";
                            checksum = 104;
                            startSymbol = barCodeB.StartSymbol;
                            symbolTable[barCodeB.StartSymbol] = barCodeB.SymbolTable[barCodeB.StartSymbol];
                            // Each occurrence gets its own key even when repeated, so "AA" yields
                            // keys 65 and 321 ('A' plus 256), both mapped to the B entry for 'A'.
                            char symbol1 = GetUniqueSymbol(originalData[0]);
                            stringBuilder.Append(symbol1);
                            symbolTable[symbol1] = barCodeB.SymbolTable[originalData[0]];
                            char symbol2 = GetUniqueSymbol(originalData[1]);
                            stringBuilder.Append(symbol2);
                            symbolTable[symbol2] = barCodeB.SymbolTable[originalData[1]];
                            startIndex += 2;
                            wrapper = barCodeB.SymbolTable[originalData[0]];
                            checksum += wrapper.Value * position;
                            ++position;
                            wrapper = barCodeB.SymbolTable[originalData[1]];
                            checksum += wrapper.Value * position;
                            ++position;
                        }
                        else if (barCodeA.AllowedSymbols.IndexOf(originalData[0]) != -1 && barCodeA.AllowedSymbols.IndexOf(originalData[1]) != -1)
                        {
                            codeSet = "A";
                            checksum = 103;
                            startSymbol = barCodeA.StartSymbol;
                            symbolTable[barCodeA.StartSymbol] = barCodeA.SymbolTable[barCodeA.StartSymbol];
                            char symbol1 = GetUniqueSymbol(originalData[0]);
                            stringBuilder.Append(symbol1);
                            symbolTable[symbol1] = barCodeA.SymbolTable[originalData[0]];
                            char symbol2 = GetUniqueSymbol(originalData[1]);
                            stringBuilder.Append(symbol2);
                            symbolTable[symbol2] = barCodeA.SymbolTable[originalData[1]];
                            startIndex += 2;
                            wrapper = barCodeA.SymbolTable[originalData[0]];
                            checksum += wrapper.Value * position;
                            ++position;
                            wrapper = barCodeA.SymbolTable[originalData[1]];
                            checksum += wrapper.Value * position;
                            ++position;
                        }
                        else if (barCodeB.AllowedSymbols.IndexOf(originalData[0]) != -1)
                        {
                            codeSet = "B";
                            checksum = 104;
                            startSymbol = barCodeB.StartSymbol;
                            symbolTable[barCodeB.StartSymbol] = barCodeB.SymbolTable[barCodeB.StartSymbol];
                            char symbol = GetUniqueSymbol(originalData[0]);
                            stringBuilder.Append(symbol);
                            symbolTable[symbol] = barCodeB.SymbolTable[originalData[0]];
                            ++startIndex;
                            wrapper = barCodeB.SymbolTable[originalData[0]];
                            checksum += wrapper.Value * position;
                            ++position;
                        }
                        else
                        {
                            codeSet = "A";
                            checksum = 103;
                            startSymbol = barCodeA.StartSymbol;
                            symbolTable[barCodeA.StartSymbol] = barCodeA.SymbolTable[barCodeA.StartSymbol];
                            char symbol = GetUniqueSymbol(originalData[0]);
                            stringBuilder.Append(symbol);
                            symbolTable[symbol] = barCodeA.SymbolTable[originalData[0]];
                            ++startIndex;
                            wrapper = barCodeA.SymbolTable[originalData[0]];
                            checksum += wrapper.Value * position;
                            ++position;
                        }
                        // continue skips the mode loop on the first pass, so at least one
                        // character has been consumed before the mode logic runs.
                        continue;
                    }
                    // The body runs at most once per outer pass and ends either at the break after
                    // a switch to C or at the final break. The A and B blocks are separate if
                    // statements, so a switch from A to B is handled by the B block in the same
                    // pass, while a switch out of B or C waits for the next pass.
                    while (!(codeSet == ""))
                    {
                        if (codeSet == "A")
                        {
                            // Counts the digits from startIndex on. A run of four or more switches
                            // to C before anything is consumed: with "12345" ahead, the switch
                            // symbol of value 99 is weighted first, and later passes encode "12"
                            // and "34" as pairs.
                            int digitCount = 0;
                            while (startIndex + digitCount < originalData.Length && char.IsDigit(originalData[startIndex + digitCount]))
                                ++digitCount;
                            if (digitCount >= 4)
                            {
                                codeSet = "C";
                                stringBuilder.Append(PdfCode128ABarcode.CodeCSymbol);
                                symbolTable[PdfCode128ABarcode.CodeCSymbol] = barCodeA.SymbolTable[PdfCode128ABarcode.CodeCSymbol];
                                wrapper = barCodeA.SymbolTable[PdfCode128ABarcode.CodeCSymbol];
                                checksum += wrapper.Value * position;
                                ++position;
                                break;
                            }
                            // A character that A allows is encoded from the A table and consumed.
                            // A B-only character either switches to B, when the next character
                            // also belongs to B, or is written after the shift key as a single B
                            // symbol.
                            if (barCodeA.AllowedSymbols.IndexOf(originalData[startIndex]) != -1)
                            {
                                char symbol = GetUniqueSymbol(originalData[startIndex]);
                                stringBuilder.Append(symbol);
                                symbolTable[symbol] = barCodeA.SymbolTable[originalData[startIndex]];
                                wrapper = barCodeA.SymbolTable[originalData[startIndex]];
                                checksum += wrapper.Value * position;
                                ++position;
                                ++startIndex;
                            }
                            else if (barCodeB.AllowedSymbols.IndexOf(originalData[startIndex]) != -1)
                            {
                                // A switch is written only when the next character is also in B. A
                                // B character followed by a non-B character, or by the end of the
                                // data, gets the shift form, which adds one extra symbol for that
                                // character alone.
                                if (startIndex + 1 < originalData.Length && barCodeB.AllowedSymbols.IndexOf(originalData[startIndex + 1]) != -1)
                                {
                                    // The switch symbol is written without consuming input, and
                                    // the B block below then encodes the same character in this
                                    // pass.
                                    codeSet = "B";
                                    stringBuilder.Append(PdfCode128ABarcode.CodeBSymbol);
                                    symbolTable[PdfCode128ABarcode.CodeBSymbol] = barCodeA.SymbolTable[PdfCode128ABarcode.CodeBSymbol];
                                    wrapper = barCodeA.SymbolTable[PdfCode128ABarcode.CodeBSymbol];
                                    checksum += wrapper.Value * position;
                                    ++position;
                                }
                                else
                                {
                                    // The shift is weighted at its own position and the B
                                    // character at the next one, so this pair advances position by
                                    // two and startIndex by one.
                                    stringBuilder.Append(PdfCode128ABarcode.ShiftSymbol);
                                    symbolTable[PdfCode128ABarcode.ShiftSymbol] = barCodeA.SymbolTable[PdfCode128ABarcode.ShiftSymbol];
                                    char symbol = GetUniqueSymbol(originalData[startIndex]);
                                    stringBuilder.Append(symbol);
                                    symbolTable[symbol] = barCodeB.SymbolTable[originalData[startIndex]];
                                    wrapper = barCodeA.SymbolTable[PdfCode128ABarcode.ShiftSymbol];
                                    checksum += wrapper.Value * position;
                                    ++position;
                                    wrapper = barCodeB.SymbolTable[originalData[startIndex]];
                                    checksum += wrapper.Value * position;
                                    ++position;
                                    ++startIndex;
                                }
                            }
                        }
                        // Mirrors the A block with the roles of A and B exchanged. The key 'ú'
                        // acts as the switch into A and is read from the B table, so subset A
                        // needs no entry of its own for it.
                        if (codeSet == "B")
                        {
                            int digitCount = 0;
                            while (startIndex + digitCount < originalData.Length && char.IsDigit(originalData[startIndex + digitCount]))
                                ++digitCount;
                            if (digitCount >= 4)
                            {
                                codeSet = "C";
                                stringBuilder.Append(PdfCode128ABarcode.CodeCSymbol);
                                symbolTable[PdfCode128ABarcode.CodeCSymbol] = barCodeB.SymbolTable[PdfCode128ABarcode.CodeCSymbol];
                                wrapper = barCodeB.SymbolTable[PdfCode128ABarcode.CodeCSymbol];
                                checksum += wrapper.Value * position;
                                ++position;
                                // After the switch symbol the loop ends, so the C block runs on
                                // the next outer pass at the same startIndex.
                                break;
                            }
                            if (barCodeB.AllowedSymbols.IndexOf(originalData[startIndex]) != -1)
                            {
                                char symbol = GetUniqueSymbol(originalData[startIndex]);
                                stringBuilder.Append(symbol);
                                symbolTable[symbol] = barCodeB.SymbolTable[originalData[startIndex]];
                                wrapper = barCodeB.SymbolTable[originalData[startIndex]];
                                checksum += wrapper.Value * position;
                                ++position;
                                ++startIndex;
                            }
                            else if (barCodeA.AllowedSymbols.IndexOf(originalData[startIndex]) != -1)
                            {
                                if (startIndex + 1 < originalData.Length && barCodeA.AllowedSymbols.IndexOf(originalData[startIndex + 1]) != -1)
                                {
                                    codeSet = "A";
                                    stringBuilder.Append('ú');
                                    symbolTable['ú'] = barCodeB.SymbolTable['ú'];
                                    wrapper = barCodeB.SymbolTable['ú'];
                                    checksum += wrapper.Value * position;
                                    ++position;
                                }
                                else
                                {
                                    stringBuilder.Append(PdfCode128ABarcode.ShiftSymbol);
                                    symbolTable[PdfCode128ABarcode.ShiftSymbol] = barCodeB.SymbolTable[PdfCode128ABarcode.ShiftSymbol];
                                    char symbol = GetUniqueSymbol(originalData[startIndex]);
                                    stringBuilder.Append(symbol);
                                    symbolTable[symbol] = barCodeA.SymbolTable[originalData[startIndex]];
                                    wrapper = barCodeB.SymbolTable[PdfCode128ABarcode.ShiftSymbol];
                                    checksum += wrapper.Value * position;
                                    ++position;
                                    wrapper = barCodeA.SymbolTable[originalData[startIndex]];
                                    checksum += wrapper.Value * position;
                                    ++position;
                                    ++startIndex;
                                }
                            }
                        }
                        // In C a digit pair is consumed as one symbol. Otherwise the block only
                        // writes a switch to B or A and leaves the current character for the next
                        // pass, so the odd final '5' of "12345" leaves C before it is encoded.
                        if (codeSet == "C")
                        {
                            if (startIndex + 1 < originalData.Length && char.IsDigit(originalData[startIndex]) && char.IsDigit(originalData[startIndex + 1]))
                            {
                                // Same pair arithmetic as the first pass: "90" becomes 9 x 10 + 0
                                // = 90.
                                char digitPair = (char)((originalData[startIndex] - 48) * 10 + (originalData[startIndex + 1] - 48));
                                char symbol = GetUniqueSymbol(digitPair);
                                symbolTable[symbol] = barCodeC.SymbolTable[digitPair];
                                stringBuilder.Append(symbol);
                                startIndex += 2;
                                wrapper = barCodeC.SymbolTable[digitPair];
                                checksum += wrapper.Value * position;
                                ++position;
                            }
                            else if (startIndex + 1 < originalData.Length && barCodeB.AllowedSymbols.IndexOf(originalData[startIndex]) != -1 && barCodeB.AllowedSymbols.IndexOf(originalData[startIndex + 1]) != -1)
                            {
                                codeSet = "B";
                                stringBuilder.Append(PdfCode128ABarcode.CodeBSymbol);
                                symbolTable[PdfCode128ABarcode.CodeBSymbol] = barCodeC.SymbolTable[PdfCode128ABarcode.CodeBSymbol];
                                wrapper = barCodeC.SymbolTable[PdfCode128ABarcode.CodeBSymbol];
                                checksum += wrapper.Value * position;
                                ++position;
                            }
                            else if (startIndex + 1 < originalData.Length && barCodeA.AllowedSymbols.IndexOf(originalData[startIndex]) != -1 && barCodeA.AllowedSymbols.IndexOf(originalData[startIndex]) != -1)
                            {
                                codeSet = "A";
                                stringBuilder.Append('ú');
                                symbolTable['ú'] = barCodeC.SymbolTable['ú'];
                                wrapper = barCodeC.SymbolTable['ú'];
                                checksum += wrapper.Value * position;
                                ++position;
                            }
                            else if (barCodeB.AllowedSymbols.IndexOf(originalData[startIndex]) != -1)
                            {
                                codeSet = "B";
                                stringBuilder.Append(PdfCode128ABarcode.CodeBSymbol);
                                symbolTable[PdfCode128ABarcode.CodeBSymbol] = barCodeC.SymbolTable[PdfCode128ABarcode.CodeBSymbol];
                                wrapper = barCodeC.SymbolTable[PdfCode128ABarcode.CodeBSymbol];
                                checksum += wrapper.Value * position;
                                ++position;
                            }
                            else
                            {
                                codeSet = "A";
                                stringBuilder.Append('ú');
                                symbolTable['ú'] = barCodeC.SymbolTable['ú'];
                                wrapper = barCodeC.SymbolTable['ú'];
                                checksum += wrapper.Value * position;
                                ++position;
                            }
                        }
                        break;
                    }
                }
                // Every output symbol has now been weighted, and the remainder is the checksum
                // value; for example, a sum of 309 gives 309 % 103 = 0.
                int symbolValue = checksum % 103;
                // In this path the checksum symbol comes from the A table, found by value. Its key
                // comes from GetUniqueSymbol on the raw value, so value 5 gets key 5 if that key
                // is free and 261 or 517 otherwise, and checksumSymbolOffset stores the difference
                // of 0, 256 or 512.
                char checksumValueSymbol = barCodeA.GetSymbolByValue(symbolValue);
                char checksumSymbol = GetUniqueSymbol((char)symbolValue);
                checksumSymbolOffset = checksumSymbol - symbolValue;
                symbolTable[checksumSymbol] = barCodeA.SymbolTable[checksumValueSymbol];
                // The stop entry is registered last, after the checksum key, under the subset A
                // stop key.
                stopSymbol = barCodeA.StopSymbol;
                symbolTable[barCodeA.StopSymbol] = barCodeA.SymbolTable[barCodeA.StopSymbol];
                return stringBuilder.ToString();
            }
        }

        /// <summary>
        /// Returns the first key at or above symbol, moving in steps of 256, that symbolTable does
        /// not yet hold, so separate output positions never share an entry. Keys are plain char
        /// codes, so a C pair of value 65 competes with 'A' for key 65 and moves to 321 if 'A' is
        /// already there.
        /// </summary>
        private char GetUniqueSymbol(char symbol)
        {
            while (symbolTable.ContainsKey(symbol))
                symbol += (char)256;
            return symbol;
        }
    }
}
