/*
 * Decodes PDF stream data through the chain of filters named in a /Filter array, and holds the
 * individual decoders that chain uses. Decode walks the filter names in order, reading from one
 * PdfBlockStream and writing into another, then swapping the two so each filter's output feeds the
 * next. The DecodeParms entry for a filter is taken at the same index. Each helper reads a Stream
 * and writes into a PdfBlockStream, which it mostly rewinds for reading. Flate data with predictor
 * parameters passes through DecodePredictor to the TIFF or PNG row predictors, and
 * DeinterlaceAdam7 reuses the PNG row filters and PaethPredictor.
 */
using System;
using System.IO;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.NetStandard
{
    internal class StreamFilters //filteredstream
    {
        /// <summary>
        /// Runs the whole chain without extract-only handling and returns the final buffer.
        /// </summary>
        internal static PdfBlockStream Decode(Stream input, PdfCosArray filters, PdfCosArray decodeParameters)
        {
            PdfBlockStream result = new PdfBlockStream();
            Decode(input, filters, decodeParameters, false, ref result);
            return result;
        }

        /// <summary>
        /// Applies filters[0], filters[1] and so on in order. extractOnly changes how Flate data is
        /// read: InflateToStreamEnd stops at the end of the deflate data and moves the source back
        /// over unused bytes. The flag is also set on DctDecodeFilter. The result is the last
        /// buffer written, rewound to 0. With no filters, it is the input itself as a
        /// PdfBlockStream, left at its current position.
        /// </summary>
        internal static void Decode(Stream input, PdfCosArray filters, PdfCosArray decodeParameters, bool extractOnly, ref PdfBlockStream result)
        {
            Stream output = input;
            if (filters != null)
            {
                if (filters.Length > 0)
                {
                    PdfBlockStream source, target;
                    source = input as PdfBlockStream;
                    target = new PdfBlockStream();
                    bool swap = true;
                    bool decoded = false;
                    // Example with /ASCII85Decode then /FlateDecode and a predictor dictionary at
                    // index 1. A85 writes target T. At index 1 the input is replaced by a fresh
                    // buffer N and swapped in, so Flate reads T into N. The predictor swap then
                    // reads N and writes into the cleared T, which becomes the result.
                    for (int index = 0; index < filters.Length; index++)
                    {
                        // free the old memory to avoid high memory usage
                        if (index > 0)
                        {
                            // swap is false only after an unrecognised filter name, which wrote
                            // nothing. The buffers then stay put, so the next filter reads the
                            // same source and writes over the still empty target.
                            if (swap)
                            {
                                // The caller's input never becomes a target: a new buffer takes
                                // its place before the swap, so clearing target below never
                                // truncates the caller's stream.
                                if (source == input)
                                {
                                    source = new PdfBlockStream();
                                }
                                PdfBlockStream temp = source;
                                source = target;
                                target = temp;
                                target.SetLength(0, false);
                            }
                        }

                        swap = true;
                        // Each filter is matched by its full name or its abbreviation, both with
                        // the leading slash.
                        string filterName = filters[index].ToString();
                        if (filterName == "/ASCIIHexDecode" || filterName == "/AHx")
                        {
                            DecodeAsciiHex(source, target);
                            decoded = true;
                        }
                        else if (filterName == "/ASCII85Decode" || filterName == "/A85")
                        {
                            DecodeAscii85(source, target);
                            decoded = true;
                        }
                        else if (filterName == "/RunLengthDecode" || filterName == "/RL")
                        {
                            DecodeRunLength(source, target);
                            decoded = true;
                        }
                        else if (filterName == "/FlateDecode" || filterName == "/Fl")
                        {
                            // In extract-only mode inflation stops at the end of the deflate data
                            // instead of going through RunFlate, which would also swallow codec
                            // errors.
                            if (extractOnly)
                            {
                                InflateToStreamEnd(source, target);
                            }
                            else
                            {
                                FlateDecode(source, target);
                            }

                            // A dictionary at this index means the inflated bytes still carry
                            // predictor encoding. The buffers are therefore swapped once more
                            // inside this step, and DecodePredictor writes the final data into the
                            // freshly cleared target.
                            PdfCosDictionary parameters = decodeParameters[index] as PdfCosDictionary;
                            if (parameters != null)
                            {
                                if (source == input)
                                {
                                    source = new PdfBlockStream();
                                }

                                PdfBlockStream temp = source;
                                source = target;
                                target = temp;
                                target.SetLength(0, false);

                                DecodePredictor(source, parameters, target);
                            }

                            decoded = true;
                        }
                        else if (filterName == "/CCITTFaxDecode" || filterName == "/CCF")
                        {
                            CcittDecoder faxDecoder = new CcittDecoder(decodeParameters[index] as PdfCosDictionary);
                            faxDecoder.Decode(source, target);
                            decoded = true;
                        }
                        else if (filterName == "/JBIG2Decode" || filterName == "/JBIG2")
                        {
                            // A JBIG2 failure is not reported: the target is emptied, so later
                            // filters and the caller see zero bytes.
                            try
                            {
                                Jbig2Decoder jbig2Decoder = new Jbig2Decoder(decodeParameters[index] as PdfCosDictionary);
                                jbig2Decoder.Decode(source, target);
                            }
                            catch
                            {
                                target.SetLength(0, false);
                            }
                            decoded = true;
                        }
                        else if (filterName == "/DCTDecode" || filterName == "/DCT")
                        {
                            new DctDecodeFilter(decodeParameters[index] as PdfCosDictionary) { ExtractOnly = extractOnly }.Decode(source, target, false);
                            decoded = true;
                        }
                        else if (filterName == "/JPXDecode" || filterName == "/JPX")
                        {
                            // As with JBIG2, a JPX failure leaves an empty target instead of
                            // propagating.
                            try
                            {
                                JpxDecoder jpxDecoder = new JpxDecoder();
                                jpxDecoder.Decode(source, target);
                            }
                            catch (Exception) 
                            {
                                target.SetLength(0, false);
                            }
                            decoded = true;
                        }
                        else if (filterName == "/LZWDecode" || filterName == "/LZW")
                        {
                            // Reset runs before decoding. An LZW error is swallowed without
                            // clearing target, so any bytes written before the error stay as this
                            // step's output.
                            LzwDecoder lzwDecoder = new LzwDecoder(decodeParameters[index] as PdfCosDictionary);
                            lzwDecoder.Reset();
                            try
                            {
                                lzwDecoder.Decode(source, target);
                            }
                            catch
                            {
                            }
                            decoded = true;
                        }
                        else
                        {
                            swap = false;
                        }
                    } // end for

                    // The input comes back unchanged only when no filter name was recognised.
                    // Otherwise target holds the last filter's output.
                    if (source == input && !decoded)
                    {
                        output = source;
                    }
                    else
                    {
                        output = target;
                    }
                }
                else
                {
                    // no filters to apply
                    output = input as PdfBlockStream;
                }
            }
            else
            {
                // no filters to apply
                output = input as PdfBlockStream;
            }

            // Only a filtered result is rewound; the no-filter path hands back the input at its
            // current position.
            if (output != null && filters != null)
            {
                if (filters.Length > 0)
                {
                    output.Position = 0;
                }
            }

            result = output as PdfBlockStream;
        }

        #region Helper Functions

        /// <summary>
        /// Reads run-length data. A length byte of 0 to 127 is followed by length + 1 literal
        /// bytes, 129 to 255 by one byte repeated 257 - length times, and 128 or end of input
        /// stops. Example: 0x02 'a' 'b' 'c' 0xFE 'x' 0x80 gives abcxxx.
        /// </summary>
        internal static void DecodeRunLength(Stream input, PdfBlockStream output)
        {
            byte[] buffer = new byte[128];
            int length = 0;
            int count = 0;
            while (true)
            {
                length = input.ReadByte();
                if (length == 128 || length == -1)
                {
                    break;
                }
                else if (length < 128)
                {
                    // A short literal run still writes the bytes that were read, then decoding
                    // stops.
                    count = input.Read(buffer, 0, length + 1);
                    output.Write(buffer, 0, count);
                    if (count != length + 1)
                    {
                        break;
                    }
                }
                else
                {
                    count = input.ReadByte();
                    if (count == -1)
                    {
                        break;
                    }
                    for (int i = 0; i < 257 - length; i++)
                    {
                        output.WriteByte((byte)count);
                    }
                }
            }

            output.Position = 0;
        }

        /// <summary>
        /// Turns pairs of hex digits into bytes, high nibble first, skipping white space. A '&gt;'
        /// ends the data, and a dangling odd digit becomes the high nibble of a last byte with a
        /// zero low nibble, so "A1B&gt;" gives 0xA1 0xB0. Any other character ends decoding without
        /// an error, keeping the bytes so far.
        /// </summary>
        internal static void DecodeAsciiHex(Stream input, PdfBlockStream output)
        {
            int high = 0;
            int value = 0;
            int ch;
            bool hasHigh = false;
            while (true)
            {
                ch = input.ReadByte();
                if (ch < 0)
                {
                    break;
                }

                if (PdfLexer.IsHexDigit(ch))
                {
                    if (!hasHigh)
                    {
                        high = PdfLexer.HexDigitValue(ch);
                        hasHigh = true;
                    }
                    else
                    {
                        value = PdfLexer.HexDigitValue(ch);
                        value = (high << 4) | value;
                        output.WriteByte((byte)value);
                        hasHigh = false;
                    }
                }
                else if (ch == '>')
                {
                    if (!hasHigh)
                    {
                        break;
                    }
                    value = high << 4;
                    output.WriteByte((byte)value);
                    break;
                }
                else if (!PdfSyntax.IsWhiteSpace(ch))
                {
                    break;
                }
            }
            output.Position = 0;
        }

        /// <summary>
        /// Decodes base-85 text. Each group of five characters from '!' to 'u' is a base-85 number
        /// with digit value ch - '!', written as four bytes, highest first. tuple accumulates the
        /// digits and count tracks how many are held before the fifth. 'z' stands for four zero
        /// bytes but only between groups, since mid-group it falls through and ends decoding. White
        /// space is skipped and any other character stops.
        /// </summary>
        internal static void DecodeAscii85(Stream input, PdfBlockStream output)
        {
            int count = 0;
            int tuple = 0;
            while (true)
            {
                int ch = input.ReadByte();

                if (ch < 0)
                {
                    break;
                }

                if (ch >= '!' && ch <= 'u')
                {
                    // The fifth digit completes the group, so tuple now holds the 32-bit value
                    // that is split into bytes.
                    if (count == 4)
                    {
                        tuple = (tuple * 85) + (ch - '!');
                        output.WriteByte((byte)((tuple >> 24) & 0xFF));
                        output.WriteByte((byte)((tuple >> 16) & 0xFF));
                        output.WriteByte((byte)((tuple >> 8) & 0xFF));
                        output.WriteByte((byte)(tuple & 0xFF));
                        tuple = 0;
                        count = 0;
                    }
                    else
                    {
                        tuple = (tuple * 85) + (ch - '!');
                        count++;
                    }
                }
                else if (ch == 'z' && count == 0)
                {
                    output.WriteByte(0);
                    output.WriteByte(0);
                    output.WriteByte(0);
                    output.WriteByte(0);
                }
                else if (ch == '~')
                {
                    // stream ends
                    ch = input.ReadByte();

                    // After '~', the next character is consumed without checking it. A partial
                    // last group of n digits stands for n - 1 bytes, so 0 or 1 leftover digits add
                    // nothing.
                    switch (count)
                    {
                        case 0:
                            {
                                break;
                            }
                        case 1:
                            {
                                break;
                            }
                        case 2:
                            {
                                // The missing digits are filled by scaling up and setting every
                                // bit below the kept bytes. Since 85^3 = 614125 is below 0xFFFFFF,
                                // this rounds the truncated value up into the range the encoder
                                // started from, giving the right top byte. Cases 3 and 4 rely on
                                // 85^2 = 7225 < 0xFFFF and 85 < 0xFF.
                                tuple = (tuple * 85 * 85 * 85) + 0xFFFFFF;
                                output.WriteByte((byte)((tuple >> 24) & 0xFF));
                                break;
                            }
                        case 3:
                            {
                                tuple = (tuple * 85 * 85) + 0xFFFF;
                                output.WriteByte((byte)((tuple >> 24) & 0xFF));
                                output.WriteByte((byte)((tuple >> 16) & 0xFF));
                                break;
                            }
                        case 4:
                            {
                                tuple = (tuple * 85) + 0xFF;
                                output.WriteByte((byte)((tuple >> 24) & 0xFF));
                                output.WriteByte((byte)((tuple >> 16) & 0xFF));
                                output.WriteByte((byte)((tuple >> 8) & 0xFF));
                                break;
                            }
                    }
                    break;
                }
                else if (!PdfSyntax.IsWhiteSpace(ch))
                {
                    break;
                }
            }

            output.Position = 0;
        }

        /// <summary>
        /// Pushes the input through a ZlibStreamCodec in 4096-byte reads, and the codec writes
        /// straight into output. Any exception is swallowed, skipping Finish and End, so bad or
        /// cut-off data yields the bytes produced before the failure. The output is rewound either
        /// way.
        /// </summary>
        private static void RunFlate(Stream input, PdfBlockStream output, FlateMode mode)
        {
            int bufferSize = 4096;
            byte[] buffer = new byte[bufferSize];

            ZlibStreamCodec inflater = new ZlibStreamCodec(output, mode, FlateCompressionLevel.Default);
            try
            {
                int count = input.Read(buffer, 0, bufferSize);
                while (count > 0)
                {
                    inflater.Write(buffer, 0, count);

                    count = input.Read(buffer, 0, bufferSize);
                }
                inflater.Finish();
                inflater.End();
            }
            catch
            { }

            output.Position = 0;
        }

        /// <summary>
        /// Inflates only up to the end of the compressed data. A positive return from Write is
        /// treated as the count of unused chunk bytes, so the input is moved back by that amount
        /// and left just after the deflate data; this needs a seekable input. Unlike RunFlate,
        /// errors propagate to the caller.
        /// </summary>
        private static void InflateToStreamEnd(Stream input, PdfBlockStream output) // extract flate only
        {
            int bufferSize = 4096;
            int remaining = 0;
            byte[] buffer = new byte[bufferSize];

            ZlibStreamCodec inflater = new ZlibStreamCodec(output, FlateMode.Inflate, FlateCompressionLevel.Default);
            {
                int count = input.Read(buffer, 0, bufferSize);
                while (count > 0)
                {
                    remaining = inflater.Write(buffer, 0, count);
                    if (remaining > 0)
                    {
                        input.Position = input.Position - remaining;

                        break;
                    }

                    count = input.Read(buffer, 0, bufferSize);
                }
            }

            inflater.Finish();
            inflater.End();

            output.Position = 0;
        }

        /// <summary>
        /// Both FlateDecode overloads inflate from the input's current position: this one returns a
        /// new buffer, the next fills the caller's.
        /// </summary>
        internal static PdfBlockStream FlateDecode(Stream input)
        {
            PdfBlockStream output = new PdfBlockStream();
            RunFlate(input, output, FlateMode.Inflate);
            return output;
        }

        internal static void FlateDecode(Stream input, PdfBlockStream output)
        {
            RunFlate(input, output, FlateMode.Inflate);
        }

        /// <summary>
        /// Both FlateEncode overloads rewind the input first, so encoding always covers the whole
        /// stream.
        /// </summary>
        internal static PdfBlockStream FlateEncode(Stream input)
        {
            input.Position = 0;
            PdfBlockStream output = new PdfBlockStream();
            RunFlate(input, output, FlateMode.Deflate);
            return output;
        }

        internal static void FlateEncode(Stream input, PdfBlockStream output)
        {
            input.Position = 0;
            RunFlate(input, output, FlateMode.Deflate);
        }

        /// <summary>
        /// Undoes a predictor described by a DecodeParms dictionary, reading each value through
        /// EditMenu with the listed second argument. rowLength is the packed bytes per row rounded
        /// up: 8 bits, 3 colors and 100 columns give (2400 + 7) / 8 = 300. bytesPerPixel rounds up
        /// the same way, so 1 bit and 1 color give (1 + 7) / 8 = 1, the left distance the PNG
        /// filters use.
        /// </summary>
        internal static void DecodePredictor(Stream input, PdfCosDictionary parameters, PdfBlockStream output)
        {
            int predictor = parameters.EditMenu("/Predictor", 0);
            int bitsPerComponent = parameters.EditMenu("/BitsPerComponent", 8);
            int colors = parameters.EditMenu("/Colors", 1);
            int columns = parameters.EditMenu("/Columns", 1);

            int rowLength = (bitsPerComponent * colors * columns + 7) / 8;
            int bytesPerPixel = (bitsPerComponent * colors + 7) / 8;
            switch (predictor)
            {
                // Predictor 0 copies through WriteTo, which needs the input to be a
                // PdfBlockStream; predictor 1 copies in 64 KB reads.
                case 0:
                    (input as PdfBlockStream).WriteTo(output);
                    break;

                case 1:
                    {
                        byte[] buffer = new byte[65536];
                        int count = 0;

                        while (true)
                        {
                            count = input.Read(buffer, 0, buffer.Length);
                            if (count <= 0) break;
                            output.Write(buffer, 0, count);
                        }

                        break;
                    }

                case 2:
                    ApplyTiffPredictor(input, rowLength, columns, colors, bitsPerComponent, output);
                    break;

                // Values 10 to 15 all take the PNG path, because PNG-predicted data carries its
                // own filter-type byte on each row. Any other predictor value writes nothing into
                // output.
                case 10:
                case 11:
                case 12:
                case 13:
                case 14:
                case 15:
                    ApplyPngPredictor(input, rowLength, bytesPerPixel, output);
                    break;

            }

            output.Position = 0;
        }

        /// <summary>
        /// Reverses TIFF horizontal differencing. Each sample is stored as its difference from the
        /// previous sample of the same component in the row, so decoding adds the running value
        /// modulo 2^bitsPerComponent. Example with 8 bits and one color: stored 10, 5, 250 become
        /// 10, 15 and (15 + 250) % 256 = 9. Rows are handled whole, and a final partial row is
        /// dropped.
        /// </summary>
        private static void ApplyTiffPredictor(Stream input, int rowLength, int columns, int colors, int bitsPerComponent, PdfBlockStream output)
        {
            byte[] row = new byte[rowLength];
            byte[] decodedRow = new byte[rowLength];
            // previous keeps one running value per color component, with room for 16.
            int[] previous = new int[16];
            int column;
            int component;

            for (column = 0; column < colors; column++)
            {
                previous[column] = 0;
            }

            while (true)
            {
                if (input.Read(row, 0, row.Length) < row.Length)
                {
                    break;
                }

                // decodedRow is cleared because sub-byte samples are OR-ed into place.
                Array.Clear(decodedRow, 0, decodedRow.Length);
                for (column = 0; column < columns; column++)
                {
                    for (component = 0; component < colors; component++)
                    {
                        int sample = 0;
                        int sum = 0;
                        int value = 0;
                        int sampleIndex = column * colors + component;

                        // Samples are unpacked most significant bits first; only widths 1, 2, 4
                        // and 8 are unpacked and packed back. Example for 2 bits: sampleIndex 5
                        // lies in byte 5 >> 2 = 1 at shift (3 - 1) << 1 = 4.
                        switch (bitsPerComponent)
                        {
                            case 1:
                                sample = (row[sampleIndex >> 3] >> (7 - (sampleIndex & 7))) & 1;
                                break;

                            case 2:
                                sample = (row[sampleIndex >> 2] >> ((3 - (sampleIndex & 3)) << 1)) & 3;
                                break;

                            case 4:
                                sample = (row[sampleIndex >> 1] >> ((1 - (sampleIndex & 1)) << 2)) & 15;
                                break;

                            case 8:
                                sample = row[sampleIndex];
                                break;
                            case 3:
                                break;
                        }

                        sum = sample + previous[component];
                        value = sum % (1 << bitsPerComponent);

                        switch (bitsPerComponent)
                        {
                            case 1:
                                decodedRow[sampleIndex >> 3] = (byte)(decodedRow[sampleIndex >> 3] | (value << (7 - (sampleIndex & 7))));
                                break;

                            case 2:
                                decodedRow[sampleIndex >> 2] = (byte)(decodedRow[sampleIndex >> 2] | (value << ((3 - (sampleIndex & 3)) << 1)));
                                break;

                            case 4:
                                decodedRow[sampleIndex >> 1] = (byte)(decodedRow[sampleIndex >> 1] | (value << ((1 - (sampleIndex & 1)) << 2)));
                                break;

                            case 8:
                                decodedRow[sampleIndex] = (byte)value;
                                break;
                            case 3:
                                break;
                        }

                        previous[component] = value;
                    }
                }

                output.Write(decodedRow, 0, decodedRow.Length);
                // Clearing previous at each row end makes the first pixel of every row a literal
                // value.
                Array.Clear(previous, 0, previous.Length);
            }
        }

        /// <summary>
        /// Reverses PNG row filters. Each row is a filter-type byte followed by rowLength filtered
        /// bytes. It is undone against the previous decoded row in prior, all zeros for the first
        /// row, and against the byte bytesPerPixel to the left in current. Sums wrap modulo 256
        /// through the byte casts. Types 0 to 4 are None, Sub, Up, Average and Paeth.
        /// </summary>
        private static void ApplyPngPredictor(Stream input, int rowLength, int bytesPerPixel, PdfBlockStream output)
        {
            byte[] row = new byte[rowLength];
            byte[] current = new byte[rowLength];
            byte[] prior = new byte[rowLength];
            // Reading starts from the beginning of the input, whatever its current position.
            input.Position = 0;

            int filterType = 0;
            bool more = true;

            while (more)
            {
                filterType = input.ReadByte();

                int count = input.Read(row, 0, rowLength);

                switch (filterType)
                {
                    case 0:
                        Buffer.BlockCopy(row, 0, current, 0, rowLength);
                        Buffer.BlockCopy(current, 0, prior, 0, rowLength);

                        break;

                    case 1:
                        for (int i = 0; i < bytesPerPixel; i++)
                        {
                            current[i] = row[i];
                        }

                        for (int i = bytesPerPixel; i < rowLength; i++)
                        {
                            current[i] = (byte)(row[i] + current[i - bytesPerPixel]);
                        }

                        Array.Copy(current, prior, rowLength);
                        break;

                    case 2:
                        for (int i = 0; i < rowLength; i++)
                        {
                            current[i] = (byte)(row[i] + prior[i]);
                        }

                        Array.Copy(current, prior, rowLength);
                        break;

                    // Average adds the floor of the mean of left and above, with left taken as 0
                    // for the first pixel. For example, left 100 and above 51 add (100 + 51) / 2 =
                    // 75.
                    case 3:
                        for (int i = 0; i < bytesPerPixel; i++)
                        {
                            current[i] = (byte)(row[i] + (prior[i] / 2));
                        }

                        for (int i = bytesPerPixel; i < rowLength; i++)
                        {
                            current[i] = (byte)(row[i] + ((current[i - bytesPerPixel] + prior[i]) / 2));
                        }

                        Array.Copy(current, prior, rowLength);
                        break;

                    // With no pixel to the left, 0 is passed for left and upper-left, which makes
                    // PaethPredictor return above.
                    case 4:
                        for (int i = 0; i < bytesPerPixel; i++)
                        {
                            current[i] = (byte)(row[i] + PaethPredictor(0, prior[i], 0));
                        }

                        for (int i = bytesPerPixel; i < rowLength; i++)
                        {
                            current[i] = (byte)(row[i] + PaethPredictor(current[i - bytesPerPixel], prior[i], prior[i - bytesPerPixel]));
                        }

                        Array.Copy(current, prior, rowLength);
                        break;

                    default:
                        more = false;
                        break;
                }

                // The end of the data (or an unknown row filter) adds no row.
                if (more)
                {
                    output.Write(current, 0, rowLength);
                }

                // A short final row with a known filter type has already been written at full
                // rowLength; the loop stops after it.
                if (count < rowLength)
                {
                    more = false;
                }
            }
        }

        #endregion Helper Functions

        /// <summary>
        /// Rebuilds an Adam7-interlaced image of whole-byte pixels in two stages. First the seven
        /// passes are read in order, each row unfiltered with the PNG filters and appended to
        /// passData. Then every pixel of passData is placed at its grid position in output, which
        /// is sized to width * height * bytesPerPixel and returned.
        /// </summary>
        internal static PdfBlockStream DeinterlaceAdam7(Stream input, int width, int height, int bytesPerPixel, PdfBlockStream output)
        {
            int[] passColumns = new int[7];
            int[] passRows = new int[7];

            // Each pass takes every step-th column or row from a start offset, and the count is
            // ((size - offset - 1) / step) + 1. Example with width 10: pass 0 (offset 0, step 8)
            // has (9 / 8) + 1 = 2 columns, 0 and 8, while pass 1 (offset 4, step 8) has (5 / 8) +
            // 1 = 1 column, 4.
            passColumns[0] = ((width - 1) / 8) + 1;
            passRows[0] = ((height - 1) / 8) + 1;
            passColumns[1] = ((width - 5) / 8) + 1;
            passRows[1] = ((height - 1) / 8) + 1;
            passColumns[2] = ((width - 1) / 4) + 1;
            passRows[2] = ((height - 5) / 8) + 1;
            passColumns[3] = ((width - 3) / 4) + 1;
            passRows[3] = ((height - 1) / 4) + 1;
            passColumns[4] = ((width - 1) / 2) + 1;
            passRows[4] = ((height - 3) / 4) + 1;
            passColumns[5] = ((width - 2) / 2) + 1;
            passRows[5] = ((height - 1) / 2) + 1;
            passColumns[6] = width;
            passRows[6] = ((height - 2) / 2) + 1;

            int x, y, pass, passRow;
            PdfBlockStream passData = new PdfBlockStream();
            for (int passIndex = 0; passIndex < 7; passIndex++)
            {
                int rowLength = passColumns[passIndex] * bytesPerPixel;
                byte[] line = new byte[rowLength];
                byte[] current = new byte[rowLength];
                // Fresh arrays per pass give each pass its own all-zero prior row, so Up, Average
                // and Paeth never reach into another pass's rows.
                byte[] prior = new byte[rowLength];
                int rowCount = 0;
                int filterType = 0;
                while (rowCount < passRows[passIndex])
                {
                    filterType = input.ReadByte();
                    {
                        int count = input.Read(line, 0, rowLength);
                        rowCount++;
                    }
                    // These are the same row filters as ApplyPngPredictor. An unknown filter type
                    // leaves current holding the previous row's result, which is still appended.
                    switch (filterType)
                    {
                        case 0:
                            Buffer.BlockCopy(line, 0, current, 0, rowLength);
                            Buffer.BlockCopy(current, 0, prior, 0, rowLength);
                            break;

                        case 1:
                            for (int i = 0; i < bytesPerPixel; i++)
                            {
                                current[i] = line[i];
                            }

                            for (int i = bytesPerPixel; i < rowLength; i++)
                            {
                                current[i] = (byte)(line[i] + current[i - bytesPerPixel]);
                            }

                            Array.Copy(current, prior, rowLength);
                            break;

                        case 2:
                            for (int i = 0; i < rowLength; i++)
                            {
                                current[i] = (byte)(line[i] + prior[i]);
                            }

                            Array.Copy(current, prior, rowLength);
                            break;

                        case 3:
                            for (int i = 0; i < bytesPerPixel; i++)
                            {
                                current[i] = (byte)(line[i] + prior[i] / 2);
                            }

                            for (int i = bytesPerPixel; i < rowLength; i++)
                            {
                                current[i] = (byte)(line[i] + ((current[i - bytesPerPixel] + prior[i]) / 2));
                            }

                            Array.Copy(current, prior, rowLength);
                            break;

                        case 4:
                            for (int i = 0; i < bytesPerPixel; i++)
                            {
                                current[i] = (byte)(line[i] + PaethPredictor(0, prior[i], 0));
                            }

                            for (int i = bytesPerPixel; i < rowLength; i++)
                            {
                                current[i] = (byte)(line[i] + PaethPredictor(current[i - bytesPerPixel], prior[i], prior[i - bytesPerPixel]));
                            }

                            Array.Copy(current, prior, rowLength);
                            break;
                    }

                    passData.Write(current, 0, rowLength);
                }
            }

            passData.Position = 0;
            output.SetLength((long)(width * height * bytesPerPixel));

            byte[] pixel = new byte[bytesPerPixel];
            x = 0;
            y = 0;
            for (pass = 0; pass < 7; pass++)
            {
                for (passRow = 0; passRow < passRows[pass]; passRow++)
                {
                    for (int passColumn = 0; passColumn < passColumns[pass]; passColumn++)
                    {
                        int read = passData.Read(pixel, 0, pixel.Length);
                        // Each pass position maps back to image coordinates through the pass's
                        // start offset and step. Example for pass 3: passColumn 1 and passRow 2
                        // give x = 4 + 2 = 6 and y = 8.
                        switch (pass)
                        {
                            case 0:
                                x = 8 * passColumn;
                                y = 8 * passRow;
                                break;

                            case 1:
                                x = 8 * passColumn + 4;
                                y = 8 * passRow;
                                break;

                            case 2:
                                x = 4 * passColumn;
                                y = 8 * passRow + 4;
                                break;

                            case 3:
                                x = 4 * passColumn + 2;
                                y = 4 * passRow;
                                break;

                            case 4:
                                x = 2 * passColumn;
                                y = 4 * passRow + 2;
                                break;

                            case 5:
                                x = 2 * passColumn + 1;
                                y = 2 * passRow;
                                break;

                            case 6:
                                x = passColumn;
                                y = 2 * passRow + 1;
                                break;
                        }

                        // Pixels are placed by seeking, so the passes can fill output in any
                        // order.
                        output.Position = ((y * width) + x) * bytesPerPixel;
                        output.Write(pixel, 0, pixel.Length);
                    }
                }
            }

            return output;
        }

        /// <summary>
        /// Returns whichever of left, above and upperLeft is closest to the estimate left + above -
        /// upperLeft; a, b and c are that estimate minus left, above and upperLeft. Ties go to
        /// left, then above. Example: left 10, above 20, upperLeft 15 give estimate 15 and
        /// distances 5, 5 and 0, so 15 is returned.
        /// </summary>
        private static int PaethPredictor(int left, int above, int upperLeft)
        {
            int a = above - upperLeft;
            int b = left - upperLeft;
            int c = a + b;
            int pa = (a < 0) ? -a : a;
            int pb = (b < 0) ? -b : b;
            int pc = (c < 0) ? -c : c;
            if (pa > pb || pa > pc)
            {
                if (pb > pc)
                {
                    return upperLeft;
                }
                else
                {
                    return above;
                }
            }
            else
            {
                return left;
            }
        }
    }
}
