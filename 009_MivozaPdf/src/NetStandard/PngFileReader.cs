/*
 * Parses a PNG stream into decoded pixel rows, then builds a PDF image XObject from them. Read
 * walks the chunks, keeping header fields, the palette and transparency bytes, and joining all
 * IDAT payloads in imageData, then inflates that data and undoes row filtering or Adam7
 * interlacing back into imageData. CreateImageStream must run after Read: it maps the color type
 * to a PDF color space, splits alpha or palette transparency into an 8-bit soft mask, and deflates
 * both. The input must support Seek, since unknown chunks and CRCs are skipped.
 */
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

using System;
using System.IO;
namespace Mivoza.Pdf.NetStandard
{
    internal class PngFileReader
    {
        private int width;
        private int height;
        private int bitsPerComponent;
        /// <summary>
        /// PNG color type from IHDR; selects the color space and alpha handling in
        /// CreateImageStream.
        /// </summary>
        private int colorType;
        private PdfBlockStream paletteData;
        /// <summary>
        /// Raw tRNS bytes, used only for indexed images as one alpha per palette index; null when
        /// absent.
        /// </summary>
        private PdfBlockStream transparencyData;
        /// <summary>
        /// Holds the joined compressed IDAT data during Read and the decoded rows after it.
        /// </summary>
        private PdfBlockStream imageData;

        internal PngFileReader()
        {
            imageData = new PdfBlockStream();
        }

        internal void Read(Stream reader)
        {
            byte[] buffer = new byte[1024];

            int read = reader.Read(buffer, 0, 8);

            if (buffer[0] != 0x89)
            {
                if (buffer[1] != 0x50 && buffer[2] != 0x4e && buffer[3] != 0x51 && buffer[4] != 0x0d && buffer[5] != 0x0a && buffer[6] != 0x1a && buffer[7] != 0x0a)
                {
                    throw new Imaging.Png.PngDecodeException("Invalid PNG image, unknown PNG signature.");
                }
            }

            // Predictor 15 tells DecodePredictor to undo per-row PNG filters; Colors, Columns and
            // BitsPerComponent are filled in from IHDR.
            PdfCosDictionary decodeParameters = new PdfCosDictionary();
            decodeParameters[PdfNames.Predictor] = new PdfCosNumber(15);

            // Kept as a reference so the IHDR case can update the value already stored in the
            // dictionary; it stays 3 if the color type is unrecognized.
            PdfCosNumber colors = new PdfCosNumber(3);
            decodeParameters[PdfNames.Colors] = colors;

            BigEndianDataReader simpleTextReader = new BigEndianDataReader(reader);

            int chunkSize = buffer.Length;
            int readChunkSize = 0;
            int interlace = 0;

            bool end = true;

            while (end)
            {
                // Each chunk starts with a big-endian length and type; the loop stays on chunk
                // boundaries by skipping the four CRC bytes after each handled chunk.
                int datSize = simpleTextReader.ReadInt32();
                int datType = simpleTextReader.ReadInt32();

                if (datType == 0)
                {
                    throw new Imaging.Png.PngDecodeException("Invalid PNG image, missing IEND chunk.");
                }

                if (datType == PngChunkType.Iend)
                {
                    end = false;
                    continue;
                }

                switch (datType)
                {
                    // IHDR is read field by field, so its declared length is not used here.
                    case PngChunkType.Ihdr:
                        width = simpleTextReader.ReadInt32();
                        decodeParameters[PdfNames.Columns] = new PdfCosNumber(width);
                        height = simpleTextReader.ReadInt32();
                        bitsPerComponent = simpleTextReader.ReadByte();
                        decodeParameters[PdfNames.BitsPerComponent] = new PdfCosNumber(bitsPerComponent);
                        colorType = simpleTextReader.ReadByte();
                        switch (colorType)
                        {
                            case 0: // gray
                            case 3: // indexed
                                colors.Value = 1;
                                break;
                            case 2: // rgb
                                colors.Value = 3;
                                break;
                            case 4: // gray with alpha
                                colors.Value = 2;
                                break;
                            case 6: // rgb with alpha
                                colors.Value = 4;
                                break;
                        }
                        int compression = simpleTextReader.ReadByte();
                        int filter = simpleTextReader.ReadByte();
                        interlace = simpleTextReader.ReadByte();

                        break;
                    case PngChunkType.Plte:
                        paletteData = new PdfBlockStream();
                        ReadChunkData(reader, buffer, datSize, paletteData);
                        break;
                    // IDAT data is copied in slices of at most 1024 bytes and a short read throws.
                    // Appending each chunk to imageData joins several IDAT chunks into one zlib
                    // stream.
                    case PngChunkType.Idat:
                        PdfBlockStream b = new PdfBlockStream();
                        while (datSize > 0)
                        {
                            chunkSize = Math.Min(datSize, buffer.Length);

                            readChunkSize = reader.Read(buffer, 0, chunkSize);

                            if (readChunkSize != chunkSize)
                            {
                                throw new Imaging.Png.PngDecodeException("Invalid PNG image, missing chunk data.");
                            }

                            b.Write(buffer, 0, chunkSize);

                            datSize -= chunkSize;
                        }
                        b.WriteTo(imageData);
                        break;
                    case PngChunkType.Trns:
                        transparencyData = new PdfBlockStream();
                        ReadChunkData(reader, buffer, datSize, transparencyData);
                        break;
                    default:
                        // Unknown chunks are skipped together with their CRC, and continue
                        // bypasses the shared CRC skip below.
                        long result2 = reader.Seek(datSize + 4, SeekOrigin.Current);
                        continue;
                }

                long result = reader.Seek(4, SeekOrigin.Current);
            }

            imageData.Position = 0;

            // Inflates the joined IDAT data; imageData is then emptied and reused as the output of
            // row decoding.
            PdfBlockStream compressedStream = StreamFilters.FlateDecode(imageData);
            imageData.SetLength(0, false);

            // Interlace 0 means sequential rows, undone with the predictor settings; any other
            // value goes through Adam7 deinterlacing.
            if (interlace == 0)
            {
                StreamFilters.DecodePredictor(compressedStream, decodeParameters, imageData);
            }
            else
            {
                // Bytes per pixel rounded up, e.g. 8-bit RGB gives (8 * 3 + 7) / 8 = 3 and 16-bit
                // RGBA gives 8.
                int bytesPerRow = (bitsPerComponent * (int)colors.Value + 7) / 8;
                StreamFilters.DeinterlaceAdam7(compressedStream, width, height, bytesPerRow, imageData);
            }
        }

        /// <summary>
        /// Copies up to datSize bytes into target; a negative length throws, while an early end of
        /// stream just stops copying.
        /// </summary>
        private static void ReadChunkData(Stream reader, byte[] buffer, int datSize, Stream target)
        {
            if (datSize < 0)
            {
                throw new Imaging.Png.PngDecodeException("Invalid PNG image, invalid chunk length.");
            }

            while (datSize > 0)
            {
                int readSize = reader.Read(buffer, 0, Math.Min(datSize, buffer.Length));
                if (readSize <= 0)
                {
                    break;
                }
                target.Write(buffer, 0, readSize);
                datSize -= readSize;
            }
        }

        internal Core.Cos.PdfCosStream CreateImageStream()
        {
            PdfCosStream imageStream = new PdfCosStream();
            imageStream[PdfNames.Subtype] = PdfNames.Image;
            imageStream[PdfNames.Width] = new PdfCosNumber(width);
            imageStream[PdfNames.Height] = new PdfCosNumber(height);
            imageStream[PdfNames.BitsPerComponent] = new PdfCosNumber(bitsPerComponent);

            // Rewinds the decoded rows so the transparency pass below starts at the first row.
            imageData.Position = 0;

            PdfBlockStream softMaskData = null;

            switch (colorType)
            {
                case 0: // gray
                    imageStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    break;
                case 2: // rgb
                    imageStream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
                    break;
                // Indexed images get an Indexed color space over DeviceRGB with the palette as a
                // deflated lookup stream.
                case 3: // indexed
                    Core.Cos.PdfCosStream colorTableStream = new PdfCosStream();
                    colorTableStream.InternalStream = StreamFilters.FlateEncode(paletteData);
                    colorTableStream[PdfNames.Filter] = PdfNames.FlateDecode;

                    Core.Cos.PdfCosArray colorSpaceArray = new PdfCosArray();
                    colorSpaceArray.Add(PdfNames.Indexed);
                    colorSpaceArray.Add(PdfNames.DeviceRGB);
                    // The highest valid index is entries minus one, e.g. a 48-byte palette gives
                    // 16 entries and 15.
                    colorSpaceArray.Add(new PdfCosNumber(paletteData.Length / 3 - 1));
                    colorSpaceArray.Add(colorTableStream);

                    imageStream[PdfNames.ColorSpace] = colorSpaceArray;

                    // tRNS alphas are expanded into one mask byte per pixel by looking up each
                    // pixel's palette index.
                    if (transparencyData != null)
                    {
                        softMaskData = new PdfBlockStream();
                        byte[] palette = transparencyData.ResolveDisk();
                        // Packed row length, e.g. width 5 at 2 bits gives (10 + 7) / 8 = 2 bytes.
                        int rowBytes = (width * bitsPerComponent + 7) / 8;
                        byte[] rowBuffer = new byte[rowBytes];
                        for (int y = 0; y < height; y++)
                        {
                            int rowRead = imageData.Read(rowBuffer, 0, rowBytes);
                            for (int x = 0; x < width; x++)
                            {
                                int bit = x * bitsPerComponent;
                                // Extracts the index from packed bits, most significant first: at
                                // 2 bits and x = 5, bit 10 lies in byte 1, shifted right by 8 - 2
                                // - 2 = 4 and masked with 3. A pixel past the bytes actually read
                                // gets -1.
                                int index = (bit >> 3) < rowRead ? (rowBuffer[bit >> 3] >> (8 - bitsPerComponent - (bit & 7))) & ((1 << bitsPerComponent) - 1) : -1;
                                // Indexes with no tRNS entry, and missing pixels, become fully
                                // opaque 255.
                                if (index >= 0 && index < palette.Length)
                                {
                                    softMaskData.WriteByte(palette[index]);
                                }
                                else
                                {
                                    softMaskData.WriteByte(255);
                                }
                            }
                        }
                        // Both streams are rewound so the mask and the image are deflated from
                        // their start.
                        softMaskData.Position = 0;
                        imageData.Position = 0;
                    }
                    break;
                // For alpha types imageData is replaced by color-only rows, and the alpha channel
                // goes to softMaskData.
                case 4: // gray with alpha
                    softMaskData = new PdfBlockStream();
                    imageData = PrepareRemoveAlpha(imageData, softMaskData);
                    imageStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                    break;
                case 6: // rgb with alpha
                    softMaskData = new PdfBlockStream();
                    imageData = PrepareRemoveAlpha(imageData, softMaskData);
                    imageStream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
                    break;
            }

            imageStream[PdfNames.Filter] = PdfNames.FlateDecode;
            imageStream.InternalStream = StreamFilters.FlateEncode(imageData);

            if (softMaskData != null)
            {
                // An empty mask means every pixel was opaque, so no SMask is attached.
                if (softMaskData.Length > 0)
                {
                    PdfCosStream maskStream = new PdfCosStream();

                    maskStream[PdfNames.Width] = new PdfCosNumber(width);
                    maskStream[PdfNames.Height] = new PdfCosNumber(height);
                    maskStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
                    maskStream[PdfNames.Filter] = PdfNames.FlateDecode;
                    maskStream[PdfNames.Subtype] = PdfNames.Image;
                    maskStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;

                    maskStream.InternalStream = StreamFilters.FlateEncode(softMaskData);
                    imageStream[PdfNames.SMask] = maskStream;
                }
            }

            return imageStream;
        }

        /// <summary>
        /// Splits interleaved color and alpha samples: color bytes go to the returned, rewound
        /// stream and one alpha byte per pixel goes to soft. If every alpha is 255, soft is
        /// truncated to empty.
        /// </summary>
        private PdfBlockStream PrepareRemoveAlpha(Stream input, Stream soft)
        {
            PdfBlockStream uncompressed = new PdfBlockStream();

            bool hasTransparent = false;

            int colorCount = colorType == 4 ? 1 : 3;

            // Row sizes with and without alpha, e.g. 8-bit RGBA at width 2 gives 8 and 6 bytes.
            int rowSizeWithAlpha = (colorCount + 1) * width * bitsPerComponent / 8;

            int rowColorSize = colorCount * width * bitsPerComponent / 8;

            byte[] row = new byte[rowSizeWithAlpha];

            byte[] alphaRow = new byte[rowColorSize];

            byte lsb = 0;
            byte alphaValue = 255;           

            while (input.Read(row, 0, row.Length) > 0)
            {
                for (int j = 0; j < width; j++)
                {
                    // Copies each pixel's color samples and drops its alpha; for 8-bit RGBA, pixel
                    // 1 copies 3 bytes from offset 4 to offset 3.
                    Array.Copy(row, (j * (colorCount + 1) * bitsPerComponent / 8), alphaRow, (j * colorCount * bitsPerComponent / 8), (colorCount * bitsPerComponent / 8));
                }

                if (soft != null)
                {
                    for (int j = 0; j < width; j++)
                    {
                        // At 8 bits alpha follows the color samples, e.g. RGBA pixel 1 has its
                        // alpha at byte 7.
                        if (bitsPerComponent == 8)
                        {
                            alphaValue = row[j * (colorCount + 1) + colorCount];
                        }
                        // At 16 bits only the high alpha byte is kept, so the mask stays 8-bit.
                        if (bitsPerComponent == 16)
                        {
                            byte msb = row[j * (colorCount + 1) * 16 / 8 + colorCount * 16 / 8];
                            lsb = row[j * (colorCount + 1) * 16 / 8 + colorCount * 16 / 8 + 1];
                            alphaValue = msb;
                        }
                        soft.WriteByte(alphaValue);
                        if (alphaValue != 255)
                        {
                            hasTransparent = true;
                        }
                    }
                }

                uncompressed.Write(alphaRow, 0, alphaRow.Length);
            }

            if (!hasTransparent)
            {
                soft.SetLength(0);
            }

            uncompressed.Position = 0;

            return uncompressed;
        }
    }
}
