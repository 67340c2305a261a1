/*
 * Decodes CCITT fax-compressed TIFF strips into packed 1-bit rows. Decode walks the image row by
 * row, loading each strip's bytes, resetting state through SetupState and PreDecode, and then
 * calling DecodeRow, which picks the RLE, Group 3 or Group 4 routine. Those routines pull codes
 * through a shared bit buffer (NeedBits, GetBits, ClearBits), turn them into run lengths in the
 * shared runs array with AddRun and CleanUpRuns, and paint each finished row with FillRuns. For
 * the two-dimensional modes, runs is split into two halves: one holds the row being decoded and
 * the other holds the previous row, which is used as the reference, and the halves swap after each
 * row.
 */
using Mivoza.Pdf.Core;

namespace Mivoza.Pdf.NetStandard
{
    internal partial class TiffFaxDecoder
    {
        /// <summary>
        /// Flat array of (State, Width, Length) triples, read by LookUp8 using up to 7 peeked bits
        /// as the index.
        /// </summary>
        private static readonly int[] MainTable;
        /// <summary>
        /// Triple tables read by LookUp16: this one when backwards is false (12-bit peek),
        /// BlackTable when it is true (13-bit peek).
        /// </summary>
        private static readonly int[] WhiteTable;
        private static readonly int[] BlackTable;
        /// <summary>
        /// Indexed by a short run length and shifted right by the run's starting bit to build the
        /// in-byte mask in FillRuns.
        /// </summary>
        private static readonly byte[] FillMasks;
        /// <summary>
        /// Byte-translation tables picked by PreDecode from fillOrder; every input byte passes
        /// through the chosen one before it enters bitBuffer.
        /// </summary>
        private static readonly byte[] SameBitOrder;
        private static readonly byte[] ReversedBitOrder;
        /// <summary>
        /// Emits rowBytes bytes per image row into one block stream. The strip index is derived
        /// from the row, so rowsPerStrip 16 with height 40 reloads at rows 0, 16 and 32, and each
        /// strip starts with a fresh run array, reference line and bit buffer.
        /// </summary>
        internal PdfBlockStream Decode()
        {
            PdfBlockStream result = new PdfBlockStream();
            byte[] workrow = new byte[rowBytes];
            int idx = -1;
            for(int i = 0; i < height; i++)
            {
                // A rowsPerStrip of 0 maps every row to strip 0.
                int ft = this.rowsPerStrip != 0 ? i / this.rowsPerStrip : 0;
                if (ft != idx)
                {
                    this.data = this.strips[ft];
                    this.dataPos = 0;
                    this.dataLength = this.data.Length;
                    this.SetupState();
                    this.PreDecode(0);
                    idx = ft;
                }
                // workrow is reused for every row; passing rowBytes as the pixel count makes each
                // decode routine run its row loop exactly once.
                DecodeRow(workrow, 0, rowBytes, 0);
                result.Write(workrow, 0, rowBytes);
            }
            return result;
        }
        /// <summary>
        /// Rebuilds the run buffers and reference line and reports whether their sizes fit, exactly
        /// as SetupState does.
        /// </summary>
        internal bool CopyBookmark()
        {
            return SetupState();
        }
        /// <summary>
        /// Must follow SetupState, because it writes into the runs array that SetupState allocates.
        /// Returns true in every case.
        /// </summary>
        internal bool PreDecode(short choke)
        {
            this.bitCount = 0;
            this.bitBuffer = 0;
            this.eolCount = 0;
            // A fillOrder of 1 keeps bytes as read; any other value selects the reversing table.
            this.bitOrderTable = (this.fillOrder != 1 ? ReversedBitOrder : SameBitOrder);
            // For two-dimensional modes, primes the reference half with one run of the full width
            // followed by a zero run, so the first row is compared against a single run that spans
            // the row.
            if (this.refRunsStart >= 0)
            {
                this.runs[this.refRunsStart] = this.width;
                this.runs[this.refRunsStart + 1] = 0;
            }
            this.row = 0;
            return true;
        }
        /// <summary>
        /// Compression values other than the three CCITT kinds return false without touching the
        /// buffer.
        /// </summary>
        internal bool DecodeRow(byte[] buffer, int offset, int pixels, short choke)
        {
            switch (this.compression)
            {
                case TiffCompression.CcittRle:
                    return this.DecodeRle(buffer, offset, pixels);
                case TiffCompression.CcittGroup3Fax:
                    return this.DecodeGroup3(buffer, offset, pixels);
                case TiffCompression.CcittGroup4Fax:
                    return this.DecodeGroup4(buffer, offset, pixels);
                default:
                    return false;
            }
        }
        /// <summary>
        /// Forwards every argument to DecodeRow and returns its result.
        /// </summary>
        internal bool AllocateClient(byte[] buffer, int offset, int pixels, short choke)
        {
            return DecodeRow(buffer, offset, pixels, choke);
        }
        /// <summary>
        /// Same forwarding as AllocateClient.
        /// </summary>
        internal bool ViewQueue(byte[] buffer, int offset, int pixels, short choke)
        {
            return DecodeRow(buffer, offset, pixels, choke);
        }
        /// <summary>
        /// Moves x forward two reference runs at a time until it passes a0, the width, or the end
        /// of the runs array. It is skipped while nothing has been stored for the current row
        /// (runPos still at rowRunsStart).
        /// </summary>
        private void AdvanceReferenceRuns(ref int x)
        {
            if (runPos != rowRunsStart)
            {
                while (x <= a0 && x < this.width && this.refRunPos >= 0 && this.refRunPos + 1 < this.runs.Length)
                {
                    x += (runs[refRunPos] + runs[refRunPos + 1]);
                    this.refRunPos += 2;
                }
            }
        }
        /// <summary>
        /// Upper bound for writes to the current row. With a 6912-entry split array the size is
        /// 3456, so a row starting at 0 may write up to 3455 and a row starting at 3456 up to 6911,
        /// and neither half can spill into the other.
        /// </summary>
        private int GetRunLimit()
        {
            int size = this.refRunsStart >= 0 ? this.runs.Length / 2 : this.runs.Length;
            return this.rowRunsStart + size;
        }
        /// <summary>
        /// Out-of-range indexes read as 0, so stepping past the reference data leaves count
        /// unchanged.
        /// </summary>
        private int GetReferenceRun(int index)
        {
            return index >= 0 && index < this.runs.Length ? this.runs[index] : 0;
        }
        private static void Swap(ref int a, ref int b)
        {
            int t = a;
            a = b;
            b = t;
        }
        private static bool IsMultipleOf4(int count)
        {
            return count % 4 == 0;
        }
        private static bool IsMultipleOf2(int count)
        {
            return count % 2 == 0;
        }
        /// <summary>
        /// Writes count bytes of color, going backwards from the end, and advances pixelPos by
        /// count. Counts of 0 or more than 7 write nothing, so callers pass at most 7.
        /// </summary>
        private static void FillBytes(int count, byte[] buffer, ref int pixelPos, byte color)
        {
            if(count <= 7)
            {
                if(count > 0)
                {
                    for (int i = count; i > 0; i--)
                        buffer[pixelPos + i - 1] = color;
                    pixelPos += count;
                }
            }
        }
        /// <summary>
        /// Paints runs[pos..posEnd) into buffer, starting at bit 0 of buffer[offset]. Even-offset
        /// runs clear bits to 0, odd-offset runs set bits to 1, and bits go from the most
        /// significant bit of each byte downward.
        /// </summary>
        private static void FillRuns(byte[] buffer, int offset, int[] pixels, int pos, int posEnd, int pixelsCount)
        {
            // An odd run count gets a zero-length partner so the loop always reads whole pairs;
            // this writes one slot past posEnd.
            if((posEnd - pos) % 2 != 0)
            {
                pixels[posEnd] = 0;
                posEnd++;
            }
            int pixelsCur = 0;
            for (; pos < posEnd; pos += 2)
            {
                int runValue = pixels[pos];
                // The unsigned compare also catches negative values. A run that would pass
                // pixelsCount is cut down and written back into the array: with width 100,
                // pixelsCur 90 and a run of 20, the stored run becomes 10.
                if ((uint)(pixelsCur + runValue) > (uint)pixelsCount || (uint)runValue > (uint)pixelsCount)
                {
                    pixels[pos] = pixelsCount - pixelsCur;
                    runValue = pixels[pos];
                }
                if (runValue != 0)
                {
                    int subPixelPos = offset + (pixelsCur >> 3);
                    int first = pixelsCur & 7;
                    // Runs that do not fit in the current byte are split into three parts: the
                    // bits that finish the current byte, whole bytes, and a final partial byte.
                    if (runValue > 8 - first)
                    {
                        // current run starts not on byte boundary
                        if (first != 0)
                        {
                            buffer[subPixelPos] &= (byte)(0xff << (8 - first));
                            subPixelPos++;
                            runValue -= 8 - first;
                        }

                        int byteValue = runValue >> 3;
                        if (byteValue != 0)
                        {
                            // From 8 whole bytes upward, single bytes are written until
                            // subPixelPos is a multiple of 4, then a multiple of 4 bytes is filled
                            // in a block. This leaves at most 3 bytes, which keeps the FillBytes
                            // call within its 7-byte limit.
                            if (byteValue / 4 > 1)
                            {
                                while (byteValue != 0 && !IsMultipleOf4(subPixelPos))
                                {
                                    buffer[subPixelPos] = 0;
                                    subPixelPos++;
                                    byteValue--;
                                }

                                int sum = byteValue - byteValue % 4;

                                byteValue -= sum;
                                for (int e = sum + subPixelPos; subPixelPos < e; subPixelPos++)
                                    buffer[subPixelPos] = 0;
                            }
                            FillBytes(byteValue, buffer, ref subPixelPos, 0);
                            runValue &= 7;
                        }

                        // Clears the top runValue bits of the next byte, which are the last 1 to 7
                        // pixels of the run.
                        if (runValue != 0)
                            buffer[subPixelPos] &= (byte)(0xff >> runValue);
                    }
                    else // runValue <= 8 - firstBit
                    {
                        // When the run fits inside the current byte, one mask both sets the
                        // position (shift by first) and sets the length (index by runValue).
                        buffer[subPixelPos] &= (byte)~(FillMasks[runValue] >> first);
                    }
                    pixelsCur += pixels[pos];
                }

                // The second run of each pair sets bits, using the same split as the first run
                // with OR in place of AND.
                runValue = pixels[pos + 1];
                if ((uint)(pixelsCur + runValue) > (uint)pixelsCount || (uint)runValue > (uint)pixelsCount)
                {
                    pixels[pos + 1] = pixelsCount - pixelsCur;
                    runValue = pixels[pos + 1];
                }
                if (runValue != 0)
                {
                    int subPixelPos = offset + (pixelsCur >> 3);
                    int first = pixelsCur & 7;
                    if (runValue > 8 - first)
                    {
                        // current run starts not on byte boundary
                        if (first != 0)
                        {
                            // Example: pixelsCur 5 and a run of 20. This step sets the low 3 bits
                            // of byte 0, FillBytes sets bytes 1 and 2, and the remaining 1 pixel
                            // becomes bit 7 of byte 3, giving 3 + 16 + 1 = 20 pixels and pixelsCur
                            // 25.
                            buffer[subPixelPos] |= (byte)(255 >> first);
                            subPixelPos++;
                            runValue -= 8 - first;
                        }

                        int byteValue = runValue >> 3;
                        if (byteValue != 0)
                        {
                            if (byteValue / 4 > 1)
                            {
                                while (byteValue != 0 && !IsMultipleOf4(subPixelPos))
                                {
                                    buffer[subPixelPos] = 255;
                                    subPixelPos++;
                                    byteValue--;
                                }

                                int sum = byteValue - byteValue % 4;

                                byteValue -= sum;
                                for (int e = sum + subPixelPos; subPixelPos < e; subPixelPos++)
                                    buffer[subPixelPos] = 255;
                            }
                            FillBytes(byteValue, buffer, ref subPixelPos, 255);
                            runValue &= 7;
                        }

                        // Shifting 0xff00 right by runValue and truncating to a byte gives the top
                        // runValue bits; a runValue of 1 yields 0x80.
                        if (runValue != 0)
                            buffer[subPixelPos] |= (byte)(0xff00 >> runValue);
                    }
                    else // runValue <= 8 - firstBit
                    {
                        buffer[subPixelPos] |= (byte)(FillMasks[runValue] >> first);
                    }
                    pixelsCur += pixels[pos + 1];
                }
            }
        }
        private bool EndOfData()
        {
            return dataPos >= dataLength;
        }
        /// <summary>
        /// Peeks the n oldest buffered bits without consuming them; bits enter at the low end, in
        /// arrival order.
        /// </summary>
        private int GetBits(int n)
        {
            return bitBuffer & ((1 << n) - 1);
        }
        /// <summary>
        /// Consumes n bits by shifting them out and decreasing bitCount.
        /// </summary>
        private void ClearBits(int n)
        {
            this.bitCount -= n;
            this.bitBuffer >>= n;
        }
        /// <summary>
        /// Loads at most one byte, enough for any n up to 8. Returns false only when the data is
        /// exhausted and the buffer is empty.
        /// </summary>
        private bool NeedBits8(int n)
        {
            if (this.bitCount < n)
            {
                if (this.EndOfData())
                {
                    if (this.bitCount == 0)
                    {
                        return false;
                    }
                    // At end of data with some bits left, bitCount is raised to n. The missing
                    // high bits read as 0 because nothing was ORed into them.
                    this.bitCount = n;
                }
                else
                {
                    this.bitBuffer |= this.bitOrderTable[(int)this.data[this.dataPos]] << this.bitCount;
                    this.dataPos++;
                    this.bitCount += 8;
                }
            }
            return true;
        }
        /// <summary>
        /// Same as NeedBits8, but it may load a second byte so that requests up to 16 bits can be
        /// met.
        /// </summary>
        private bool NeedBits16(int n)
        {
            if (this.bitCount < n)
            {
                if (this.EndOfData())
                {
                    if (this.bitCount == 0)
                    {
                        return false;
                    }
                    this.bitCount = n;
                }
                else
                {
                    this.bitBuffer |= this.bitOrderTable[(int)this.data[this.dataPos]] << this.bitCount;
                    this.dataPos++;
                    this.bitCount += 8;
                    if (this.bitCount < n)
                    {
                        if (this.EndOfData())
                        {
                            this.bitCount = n;
                        }
                        else
                        {
                            this.bitBuffer |= this.bitOrderTable[(int)this.data[this.dataPos]] << this.bitCount;
                            this.dataPos++;
                            this.bitCount += 8;
                        }
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Peeks n bits but consumes only the entry's Width. With n = 7 and a Width of 3, four bits
        /// stay buffered for the next lookup.
        /// </summary>
        private bool LookUp8(out TableEntry vw, int n)
        {
            if (!this.NeedBits8(n))
            {
                vw = default(TableEntry);
                return false;
            }
            vw = TableEntry.FromTable(MainTable, this.GetBits(n));
            this.ClearBits(vw.Width);
            return true;
        }
        /// <summary>
        /// Peeks n bits, indexes BlackTable when backwards is true and WhiteTable otherwise, and
        /// consumes only the entry's Width.
        /// </summary>
        private bool LookUp16(out TableEntry vw, int n, bool backwards)
        {
            if (!this.NeedBits16(n))
            {
                vw = default(TableEntry);
                return false;
            }
            if (backwards)
            {
                vw = TableEntry.FromTable(BlackTable, this.GetBits(n));
            }
            else
            {
                vw = TableEntry.FromTable(WhiteTable, this.GetBits(n));
            }
            this.ClearBits(vw.Width);
            return true;
        }
        /// <summary>
        /// Lines up the bit stream just past an end-of-line code. Returns false if data runs out
        /// while searching.
        /// </summary>
        private bool SyncEol()
        {
            // A code reader that has already consumed an end-of-line code sets eolCount to 1,
            // which skips this bit-by-bit search for 11 zero bits.
            if (this.eolCount == 0)
            {
                while (true)
                {
                    if (!this.NeedBits16(11))
                    {
                        return false;
                    }
                    if (this.GetBits(11) == 0)
                    {
                        break;
                    }
                    this.ClearBits(1);
                }
            }
            // Drops whole zero bytes, which handles any fill bits before the terminating 1 bit.
            while (true)
            {
                if (!this.NeedBits8(8))
                {
                    return false;
                }
                if (this.GetBits(8) != 0)
                {
                    break;
                }
                this.ClearBits(8);
            }
            // No refill is needed here: the previous loop stopped on 8 buffered bits that were not
            // all zero, so a 1 bit lies within them.
            while (this.GetBits(1) == 0)
            {
                this.ClearBits(1);
            }
            this.ClearBits(1);
            this.eolCount = 0;
            return true;
        }
        /// <summary>
        /// Sizes runs from the width rounded up to a multiple of 32, and doubles it for Group 3 and
        /// Group 4. A width of 1728 gives 1728, then 3456, so runs has 6912 entries and the
        /// reference half starts at 3456. Returns false on a zero size or int overflow.
        /// </summary>
        private bool SetupState()
        {
            bool forceInit = this.compression == TiffCompression.CcittGroup3Fax || this.compression == TiffCompression.CcittGroup4Fax;
            this.runs = null;
            int bufferSizeP = (this.width + 31) / 32 * 32;
            if (forceInit)
            {
                long num = bufferSizeP * 2L;
                if (num > 2147483647L)
                {
                    return false;
                }
                bufferSizeP = (int)num;
            }
            if (bufferSizeP == 0 || bufferSizeP * 2L > 2147483647L)
            {
                return false;
            }
            // One-dimensional (RLE) decoding uses the whole array for the current row and sets
            // refRunsStart to -1, which PreDecode and GetRunLimit both check.
            this.runs = new int[2 * bufferSizeP];
            this.curRunsStart = 0;
            if (forceInit)
            {
                this.refRunsStart = bufferSizeP;
            }
            else
            {
                this.refRunsStart = -1;
            }
            if (this.compression == TiffCompression.CcittGroup3Fax)
            {
                this.mode = ClientType.Normal;
            }
            if (forceInit)
            {
                this.referenceLine = new byte[this.rowBytes + 1];
            }
            else
            {
                this.referenceLine = null;
            }
            return true;
        }
        /// <summary>
        /// Decodes one RLE row per loop pass: it syncs to an end-of-line code, expands codes into
        /// runs, and paints them. On a failure the runs gathered so far are still painted before
        /// false is returned.
        /// </summary>
        private bool DecodeRle(byte[] buffer, int offset, int pixels)
        {
            this.rowRunsStart = this.curRunsStart;
            while (pixels > 0)
            {
                this.a0 = 0;
                this.runLength = 0;
                this.runPos = this.rowRunsStart;
                if (!this.SyncEol())
                {
                    this.CleanUpRuns("Fax3Decode1D");
                    FillRuns(buffer, offset, this.runs, this.rowRunsStart, this.runPos, this.width);
                    return false;
                }
                if (!this.Expand1D("Fax3Decode1D"))
                {
                    FillRuns(buffer, offset, this.runs, this.rowRunsStart, this.runPos, this.width);
                    return false;
                }
                FillRuns(buffer, offset, this.runs, this.rowRunsStart, this.runPos, this.width);
                offset += this.rowBytes;
                // pixels is decreased by rowBytes, so a call with rowBytes decodes one row.
                pixels -= this.rowBytes;
                this.row++;
            }
            return true;
        }
        /// <summary>
        /// Each row begins with an end-of-line sync and one bit that selects the decoder: a nonzero
        /// bit uses Expand1D, a zero bit uses Expand2D against the previous row's runs.
        /// </summary>
        private bool DecodeGroup3(byte[] buffer, int offset, int pixels)
        {
            while (pixels > 0)
            {
                this.a0 = 0;
                this.runLength = 0;
                this.runPos = this.curRunsStart;
                this.rowRunsStart = this.curRunsStart;
                bool handled = false;
                if (!this.SyncEol())
                {
                    handled = true;
                }
                if (!handled)
                {
                    if (!this.NeedBits8(1))
                    {
                        handled = true;
                    }
                }
                if (!handled)
                {
                    int bit = this.GetBits(1);
                    this.ClearBits(1);
                    this.refRunPos = this.refRunsStart;
                    // The first reference entry seeds count, the position Expand2D moves along the
                    // reference row.
                    int count = this.runs[this.refRunPos];
                    this.refRunPos++;
                    bool flag2 = false;
                    if (bit != 0)
                    {
                        flag2 = this.Expand1D("Fax3Decode2D");
                    }
                    else
                    {
                        flag2 = this.Expand2D("Fax3Decode2D", count);
                    }
                    if (!flag2)
                    {
                        FillRuns(buffer, offset, this.runs, this.rowRunsStart, this.runPos, this.width);
                        return false;
                    }
                    FillRuns(buffer, offset, this.runs, this.rowRunsStart, this.runPos, this.width);
                    // Appends a zero run after the row's runs, so that when this row serves as the
                    // reference its run sequence ends in 0.
                    this.AddRun(0);
                    // Swapping the start indexes makes the row just decoded the reference and
                    // reuses the old reference half for the next row.
                    Swap(ref this.curRunsStart, ref this.refRunsStart);
                    offset += this.rowBytes;
                    pixels -= this.rowBytes;
                    this.row++;
                }
                else
                {
                    this.CleanUpRuns("Fax3Decode2D");
                    FillRuns(buffer, offset, this.runs, this.rowRunsStart, this.runPos, this.width);
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Stores the pending runLength plus delta and moves a0 by delta only, since make-up codes
        /// already added their part to a0. A make-up of 64 followed by AddRun(5) stores 69 and
        /// moves a0 by 5.
        /// </summary>
        private void AddRun(int delta)
        {
            if (this.runPos >= 0 && this.runPos < this.GetRunLimit())
            {
                this.runs[this.runPos] = this.runLength + delta;
                this.runPos++;
            }
            this.a0 += delta;
            this.runLength = 0;
        }
        /// <summary>
        /// Makes the row's runs add up to exactly width. It flushes a pending run, then either pops
        /// runs that overshoot or pads the row out with a filler run.
        /// </summary>
        private void CleanUpRuns(string current)
        {
            if (this.runLength != 0)
            {
                this.AddRun(0);
            }
            if (this.a0 != this.width)
            {
                // Removes runs from the end while a0 is past the width, taking a0 back by each
                // removed run.
                while (this.a0 > this.width && this.runPos > this.rowRunsStart)
                {
                    this.runPos--;
                    this.a0 -= this.runs[this.runPos];
                }
                if (this.a0 < this.width)
                {
                    if (this.a0 < 0)
                    {
                        this.a0 = 0;
                    }
                    // With an odd run count, a zero run is inserted first so the filler lands at
                    // an even offset and becomes a cleared-bit run. For width 100, a0 60 and 3
                    // runs, this appends 0 and then 40.
                    if ((this.runPos - this.rowRunsStart) % 2 != 0)
                    {
                        this.AddRun(0);
                    }
                    this.AddRun(this.width - this.a0);
                    return;
                }
                // a0 can still exceed width only after every run of the row has been popped; the
                // row then becomes one full-width run plus an empty partner.
                if (this.a0 > this.width)
                {
                    this.AddRun(this.width);
                    this.AddRun(0);
                    return;
                }
            }
        }
        private void DisposeBitmap(string current)
        {
            this.CleanUpRuns(current);
        }
        /// <summary>
        /// Reads runs alternately from WhiteTable (12 bits) and BlackTable (13 bits) until a0
        /// reaches the width, a state 12 entry sets eolCount, or an unrecognised state ends the
        /// row. Returns false only when the bits run out.
        /// </summary>
        private bool Expand1D(string current)
        {
            for (; ; )
            {
                TableEntry vw;
                if (!this.LookUp16(out vw, 12, false))
                {
                    this.CleanUpRuns(current);
                    return false;
                }
                bool flag2 = false;
                // State 7 ends a WhiteTable run. States 9 and 11 add to a0 and runLength and keep
                // reading from the same table.
                switch (vw.State)
                {
                    case 12:
                        this.eolCount = 1;
                        this.CleanUpRuns(current);
                        return true;
                    case 7:
                        this.AddRun(vw.Length);
                        flag2 = true;
                        break;
                    case 9:
                    case 11:
                        this.a0 += vw.Length;
                        this.runLength += vw.Length;
                        break;
                    default:
                        this.CleanUpRuns(current);
                        return true;
                }
                // After a WhiteTable run the paired BlackTable run follows; there, state 8 ends
                // the run and states 10 and 11 accumulate.
                if (flag2)
                {
                    if (this.a0 >= this.width)
                    {
                        this.CleanUpRuns(current);
                        return true;
                    }
                    bool flag5;
                    do
                    {
                        if (!this.LookUp16(out vw, 13, true))
                        {
                            this.CleanUpRuns(current);
                            return false;
                        }
                        flag5 = false;
                        switch (vw.State)
                        {
                            case 12:
                                this.eolCount = 1;
                                this.CleanUpRuns(current);
                                return true;
                            case 8:
                                this.AddRun(vw.Length);
                                flag5 = true;
                                break;
                            case 10:
                            case 11:
                                this.a0 += vw.Length;
                                this.runLength += vw.Length;
                                break;
                            default:
                                this.CleanUpRuns(current);
                                return true;
                        }
                    }
                    while (!flag5);
                    if (this.a0 >= this.width)
                    {
                        this.CleanUpRuns(current);
                        return true;
                    }
                    // A pair in which both runs are zero is removed, so zero-length pairs do not
                    // pile up in the array.
                    if (runs[runPos - 1] == 0 && runs[runPos - 2] == 0)
                    {
                        runPos -= 2;
                    }
                }
            }
        }
        /// <summary>
        /// Decodes one row against the reference runs, starting at refRunPos. count is the position
        /// reached along the reference row. Each 7-bit MainTable entry either extends the pending
        /// run, emits runs relative to count, or ends the row.
        /// </summary>
        private bool Expand2D(string current, int count)
        {
            bool flag = false;
            while (this.a0 < this.width)
            {
                TableEntry vw;
                if (!this.LookUp8(out vw, 7))
                {
                    this.DisposeBitmap(current);
                    return false;
                }
                switch (vw.State)
                {
                    // Advances count, adds the next reference run, and extends the pending run up
                    // to that point without storing it. For example, a0 10, count 30 and reference
                    // runs 5 and 7 give runLength +25, a0 35 and count 42.
                    case 1:
                        this.AdvanceReferenceRuns(ref count);
                        count += this.GetReferenceRun(refRunPos);
                        this.refRunPos++;
                        this.runLength += count - this.a0;
                        this.a0 = count;
                        count += this.GetReferenceRun(refRunPos);
                        this.refRunPos++;
                        break;
                    // Reads two explicit runs. With an odd number of runs so far, the BlackTable
                    // run comes first; otherwise the WhiteTable run does. This keeps WhiteTable
                    // runs at even offsets.
                    case 2:
                        if (((this.runPos - this.rowRunsStart) & 1) != 0)
                        {
                            bool condition;
                            do
                            {
                                if (!this.LookUp16(out vw, 13, true))
                                {
                                    this.DisposeBitmap(current);
                                    return false;
                                }
                                condition = false;
                                switch (vw.State)
                                {
                                    case 8:
                                        this.AddRun(vw.Length);
                                        condition = true;
                                        break;
                                    case 10:
                                    case 11:
                                        this.a0 += vw.Length;
                                        this.runLength += vw.Length;
                                        break;
                                    default:
                                        flag = true;
                                        break;
                                }
                            } while (!condition && !flag);
                            if (flag)
                            {
                                break;
                            }
                            bool flag3;
                            do
                            {
                                if (!this.LookUp16(out vw, 12, false))
                                {
                                    this.DisposeBitmap(current);
                                    return false;
                                }
                                flag3 = false;
                                switch (vw.State)
                                {
                                    case 7:
                                        this.AddRun(vw.Length);
                                        flag3 = true;
                                        break;
                                    case 9:
                                    case 11:
                                        this.a0 += vw.Length;
                                        this.runLength += vw.Length;
                                        break;
                                    default:
                                        flag = true;
                                        break;
                                }
                            }
                            while (!flag3 && !flag);
                        }
                        else
                        {
                            bool flag2;
                            do
                            {
                                if (!this.LookUp16(out vw, 12, false))
                                {
                                    this.DisposeBitmap(current);
                                    return false;
                                }
                                flag2 = false;
                                switch (vw.State)
                                {
                                    case 7:
                                        this.AddRun(vw.Length);
                                        flag2 = true;
                                        break;
                                    case 9:
                                    case 11:
                                        this.a0 += vw.Length;
                                        this.runLength += vw.Length;
                                        break;
                                    default:
                                        flag = true;
                                        break;
                                }
                            } while (!flag2 && !flag);
                            if (flag)
                            {
                                break;
                            }
                            bool condition2;
                            do
                            {
                                if (!this.LookUp16(out vw, 13, true))
                                {
                                    this.DisposeBitmap(current);
                                    return false;
                                }
                                condition2 = false;
                                switch (vw.State)
                                {
                                    case 8:
                                        this.AddRun(vw.Length);
                                        condition2 = true;
                                        break;
                                    case 10:
                                    case 11:
                                        this.a0 += vw.Length;
                                        this.runLength += vw.Length;
                                        break;
                                    default:
                                        flag = true;
                                        break;
                                }
                            } while (!condition2 && !flag);
                        }
                        // The reference position is moved forward only when both explicit runs
                        // were read.
                        if (!flag)
                        {
                            this.AdvanceReferenceRuns(ref count);
                        }
                        break;
                    // Ends the pending run exactly at count: a0 10 and count 30 store runLength +
                    // 20 and move a0 to 30.
                    case 3:
                        this.AdvanceReferenceRuns(ref count);
                        this.AddRun(count - this.a0);
                        count += this.GetReferenceRun(refRunPos);
                        this.refRunPos++;
                        break;
                    // Ends the run vw.Length past count, so count 30 with Length 2 moves a0 to 32.
                    case 4:
                        this.AdvanceReferenceRuns(ref count);
                        this.AddRun(count - this.a0 + vw.Length);
                        count += this.GetReferenceRun(refRunPos);
                        this.refRunPos++;
                        break;
                    // Ends the run vw.Length before count, then steps back one reference entry and
                    // takes its run off count.
                    case 5:
                        this.AdvanceReferenceRuns(ref count);
                        this.AddRun(count - this.a0 - vw.Length);
                        this.refRunPos--;
                        count -= this.GetReferenceRun(refRunPos);
                        break;
                    // Stores the rest of the row, width - a0, straight into runs without moving
                    // a0, and sets flag.
                    case 6:
                        if (this.runPos >= 0 && this.runPos < this.GetRunLimit())
                        {
                            this.runs[this.runPos] = this.width - this.a0;
                            this.runPos++;
                        }
                        flag = true;
                        break;
                    // Stores the remainder of the row, consumes 4 more bits and sets eolCount.
                    // DecodeGroup4 checks eolCount to end decoding.
                    case 12:
                        if (this.runPos >= 0 && this.runPos < this.GetRunLimit())
                        {
                            this.runs[this.runPos] = this.width - this.a0;
                            this.runPos++;
                        }
                        if (!this.NeedBits8(4))
                        {
                            this.DisposeBitmap(current);
                            return false;
                        }
                        this.GetBits(4);
                        this.ClearBits(4);
                        this.eolCount = 1;
                        flag = true;
                        break;
                    default:
                        flag = true;
                        break;
                }
            }
            // A pending run that has not been stored is flushed with AddRun(0). If it stops short
            // of the width, one bit is peeked first: a 0 bit sets flag, which prevents the flush,
            // and a 1 bit is consumed.
            if (!flag && this.runLength != 0)
            {
                if (this.runLength + this.a0 < this.width)
                {
                    if (!this.NeedBits8(1))
                    {
                        this.DisposeBitmap(current);
                        return false;
                    }
                    if (this.GetBits(1) == 0)
                    {
                        flag = true;
                    }
                    if (!flag)
                    {
                        this.ClearBits(1);
                    }
                }
                if (!flag)
                {
                    this.AddRun(0);
                }
            }
            // CleanUpRuns then makes the stored runs add up to the width before the caller paints
            // them.
            this.CleanUpRuns(current);
            return true;
        }
        /// <summary>
        /// Group 4 rows carry no end-of-line codes or mode bit, so every row goes straight to
        /// Expand2D against the previous row. The reference half starts as the full-width run
        /// placed by PreDecode.
        /// </summary>
        private bool DecodeGroup4(byte[] buffer, int offset, int pixels)
        {
            while (pixels > 0)
            {
                this.a0 = 0;
                this.runLength = 0;
                this.rowRunsStart = this.curRunsStart;
                this.runPos = this.curRunsStart;
                this.refRunPos = this.refRunsStart;
                int count = this.runs[this.refRunPos];
                this.refRunPos++;
                bool flag = this.Expand2D("Fax4Decode", count);
                // Reaching an end-of-line code is treated as the end of the data: 13 bits are
                // consumed, the partial row is painted, and false is returned.
                if (flag && this.eolCount != 0)
                {
                    flag = false;
                }
                if (flag)
                {
                    FillRuns(buffer, offset, this.runs, this.rowRunsStart, this.runPos, this.width);
                    this.AddRun(0);
                    Swap(ref this.curRunsStart, ref this.refRunsStart);
                    offset += this.rowBytes;
                    pixels -= this.rowBytes;
                    this.row++;
                }
                else
                {
                    this.NeedBits16(13);
                    this.ClearBits(13);
                    FillRuns(buffer, offset, this.runs, this.rowRunsStart, this.runPos, this.width);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// One lookup result: State chooses the action in the expand routines, Width is the number
        /// of bits the code takes up, and Length is the run length it adds.
        /// </summary>
        private struct TableEntry
        {
            internal byte State;
            internal byte Width;
            internal int Length;
            internal TableEntry(byte x, byte y, int len)
            {
                State = x;
                Width = y;
                Length = len;
            }
            /// <summary>
            /// Entry i occupies elements 3i to 3i+2, so index 5 reads elements 15, 16 and 17.
            /// </summary>
            internal static TableEntry FromTable(int[] a, int i)
            {
                int num = i * 3;
                return new TableEntry((byte)a[num], (byte)a[num+1], a[num+2]);
            }
        }

        private enum ClientType
        {
            Interlaced,
            Normal,
            Triad,
            Edge
        }
    }
}
