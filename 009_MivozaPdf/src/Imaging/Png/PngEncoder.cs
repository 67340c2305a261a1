/*
 * Writes raw pixel rows from the inherited input stream as a complete PNG file: signature, IHDR,
 * an optional PLTE, a single IDAT and an empty IEND. GetHeaderChunkData infers the color type and
 * the bytes per pixel, and WriteIDAT sizes each row from that count, so the header is built before
 * the image data. Palette and ColorSpaceType must be set before Encode to take effect.
 */
#pragma warning disable 1591
using System.ComponentModel;
using System.IO;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Graphics;
using Mivoza.Pdf.NetStandard;
using static Mivoza.Pdf.NetStandard.WinAnsiEncoding;

namespace Mivoza.Pdf.Imaging.Png
{
    /// <summary>
    /// Represents PNG encoder.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PngEncoder : ImageEncoder
    {
        /// <summary>
        /// When non-null, forces color type 3 and is written unchanged as the PLTE chunk.
        /// </summary>
        private byte[] m_palette;
        private PdfColorSpaceType m_colorSpaceType;
        private static byte[] s_pngSignature = { 137, 80, 78, 71, (byte)'\r', (byte)'\n', 26, (byte)'\n' };

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PngEncoder(int width, int height, PdfStream input) : base(width, height, input)
        {
            // Default bit depth, used in the IHDR header and in the IDAT row size.
            bitsPerComponent = 8;
        }

        internal byte[] Palette
        {
            get { return m_palette; }
            set { m_palette = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfColorSpaceType ColorSpaceType
        {
            get { return m_colorSpaceType; }
            set { m_colorSpaceType = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Encode(Stream outputStream)
        {
            outputStream.Write(s_pngSignature, 0, s_pngSignature.Length);
            int colorCount = 1;
            // The out parameter replaces the initial 1 with the bytes per pixel.
            byte[] headerData = GetHeaderChunkData(out colorCount);
            Write(outputStream, "IHDR", headerData);

            if (m_palette != null)
            {
                Write(outputStream, "PLTE", m_palette);
            }
            WriteIDAT(outputStream, colorCount);
            Write(outputStream, "IEND", null);
        }

        /// <summary>
        /// Writes one chunk: the big-endian data length, the type name, the data, then a big-endian
        /// Crc32 value over type and data only. Null data gives a zero-length chunk, as IEND uses.
        /// </summary>
        private void Write(Stream outputStream, string block, byte[] data)
        {
            int dataLength = data != null ? data.Length : 0;

            outputStream.WriteByte((byte)((dataLength >> 24) & 0xff));
            outputStream.WriteByte((byte)((dataLength >> 16) & 0xff));
            outputStream.WriteByte((byte)((dataLength >> 8) & 0xff));
            outputStream.WriteByte((byte)(dataLength & 0xff));

            byte[] type = Instance.GetBytes(block);
            outputStream.Write(type, 0, type.Length);

            if (data != null)
            {
                outputStream.Write(data, 0, data.Length);
            }

            Crc32 crc = new Crc32();

            crc.Update(type, 0, type.Length);

            if (data != null)
            {
                crc.Update(data, 0, data.Length);
            }

            int crcValue = crc.Value;

            outputStream.WriteByte((byte)((crcValue >> 24) & 0xff));
            outputStream.WriteByte((byte)((crcValue >> 16) & 0xff));
            outputStream.WriteByte((byte)((crcValue >> 8) & 0xff));
            outputStream.WriteByte((byte)(crcValue & 0xff));
        }

        private void WriteIDAT(Stream outputStream, int bytesPerPixel)
        {
            byte[] buffer = new byte[65536];

            PdfBlockStream pngData = new PdfBlockStream();

            // Rounds bits up to whole bytes, e.g. width 10 at 1 bit and one byte per pixel gives
            // (10 + 7) / 8 = 2.
            byte[] row = new byte[(width * bytesPerPixel * bitsPerComponent + 7) / 8];

            //PNG is always top to bottom (happen to match PDF requirement) 
            for (int y = 0; y < height; y++)
            {
                // Each scanline starts with a filter-type byte; 0 stores the row as read.
                pngData.WriteByte(0); // filter type 0 (none)
                input.Read(row, 0, row.Length);
                pngData.Write(row, 0, row.Length);
            }

            // The length and CRC below describe the deflated bytes, which are what IDAT holds.
            pngData = StreamFilters.FlateEncode(pngData);

            long length = pngData.Length;

            outputStream.WriteByte((byte)((length >> 24) & 0xff));
            outputStream.WriteByte((byte)((length >> 16) & 0xff));
            outputStream.WriteByte((byte)((length >> 8) & 0xff));
            outputStream.WriteByte((byte)(length & 0xff));

            byte[] typeBytes = { (byte)'I', (byte)'D', (byte)'A', (byte)'T' };
            outputStream.Write(typeBytes, 0, typeBytes.Length);

            pngData.WriteTo(outputStream);

            Crc32 crc = new Crc32();
            crc.Update(typeBytes, 0, typeBytes.Length);

            // Rewinds so the CRC covers the compressed payload from its first byte.
            pngData.Position = 0;

            int readBytes = pngData.Read(buffer, 0, buffer.Length);

            while (readBytes > 0)
            {
                crc.Update(buffer, 0, readBytes);
                readBytes = pngData.Read(buffer, 0, buffer.Length);
            }

            int crcValue = crc.Value;

            outputStream.WriteByte((byte)((crcValue >> 24) & 0xff));
            outputStream.WriteByte((byte)((crcValue >> 16) & 0xff));
            outputStream.WriteByte((byte)((crcValue >> 8) & 0xff));
            outputStream.WriteByte((byte)(crcValue & 0xff));
        }

        /// <summary>
        /// Checks run in order: a palette wins, then gray (Gray color space, input length of width
        /// * height, or 1-bit depth), then RGBA when the input holds four bytes per pixel, else
        /// RGB. E.g. 10 x 10 with 400 input bytes and a non-Gray color space gives type 6 and 4
        /// bytes per pixel.
        /// </summary>
        private byte[] GetHeaderChunkData(out int bytesPerPixel)
        {
            bytesPerPixel = 1;

            byte colorType = 0;

            if (m_palette != null)
            {
                colorType = 3; // indexed
                bytesPerPixel = 1;
            }
            else if (m_colorSpaceType == PdfColorSpaceType.Gray || input.Length == (width * height) || bitsPerComponent == 1)
            {
                colorType = 0; // gray
                bytesPerPixel = 1;
            }
            else if (input.Length == width * height * 4)
            {
                colorType = 6; // rgb with alpha
                bytesPerPixel = 4;
            }
            else
            {
                colorType = 2; // rgb
                bytesPerPixel = 3;
            }

            // Big-endian width and height, bit depth, color type, then compression, filter and
            // interlace set to 0.
            return new byte[13]
            {
                (byte)((width >> 24) & 0xff),(byte)((width >> 16) & 0xff),(byte)((width >> 8) & 0xff),(byte)(width & 0xff),
                (byte)((height >> 24) & 0xff),(byte)((height >> 16) & 0xff),(byte)((height >> 8) & 0xff),(byte)(height & 0xff),
                (byte)bitsPerComponent, colorType, 0, 0, 0
            };
        }
    }
}
