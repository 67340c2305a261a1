using System;
using Mivoza.Pdf.Core;
using System.ComponentModel;
using System.IO;

namespace Mivoza.Pdf.Imaging.Tiff
{
    /// <summary>
    /// Represents TIFF image encoder.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class TiffEncoder : ImageEncoder
    {
        private int m_dpiX;

        private int m_dpiY;

        private byte[] m_pallete;

        private bool m_includeAlpha;

        private short m_photometricInterpretation;

        /// <summary>
        /// Initializes a new instance of the <see cref="TiffEncoder"/> class with specified size and <see cref="Core.PdfStream"/> as a data source.
        /// </summary>
        /// <param name="width">A <see cref="System.Int32"/> image width in pixels</param>
        /// <param name="height">A <see cref="System.Int32"/> image height in pixels</param>
        /// <param name="input">A <see cref="Mivoza.Pdf.Core.PdfStream"/> that represent image data source.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public TiffEncoder(int width, int height, PdfStream input) : base(width, height, input)
        {
            this.m_dpiX = 96;
            this.m_dpiY = 96;
            this.m_photometricInterpretation = 0;
        }

        /// <summary> 
        /// Gets or sets the image horizontal resolution in dots per inch.
        /// </summary>
        /// <returns>A <see cref="System.Int32"/> that represents the horizontal resolution, in dots per inch, of this image.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int DpiX { get { return this.m_dpiX; } set { this.m_dpiX = value; } }

        /// <summary>
        /// Gets or sets the image vertical resolution in dots per inch.
        /// </summary>
        /// <returns>A <see cref="System.Int32"/> that represents the vertical resolution, in dots per inch, of this image.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public int DpiY { get { return this.m_dpiY; } set { this.m_dpiY = value; } }

        /// <summary>
        /// Gets or sets TIFF palette -- required for <see cref="ColorSpace.Indexed"/>.
        /// </summary>
        /// <returns>An array of <see cref="System.Byte"/> in RGB format that contains image pallete.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public byte[] Palette { get { return this.m_pallete; } set { this.m_pallete = value; } }

        ///<summary>
        /// Gets or sets value of the <see cref="Mivoza.Pdf.Imaging.PdfImage.IncludeAlphaChannel"/> property.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IncludeAlphaChannel { get { return this.m_includeAlpha; } set { this.m_includeAlpha = value; } }

        /// <summary> 
        /// Gets or sets a numerical value giving a photometric interpretation.
        /// </summary>
        /// <returns>A <see cref="System.Int16"/> that represents the photometic interpretation.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public short PhotometricInterpretation { get { return this.m_photometricInterpretation; } set { this.m_photometricInterpretation = value; } }

        /// <summary>
        /// Encodes image as a single frame TIFF file and writes the data to the specified outputStream.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Encode(Stream outputStream)
        {
            EncodeFrame(outputStream, 3);
        }

        /// <summary>
        /// Encodes image and writes the data to the specified outputStream.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void EncodeFrame(Stream outputStream, int frameType)
        {
            BinaryWriter writerLittleEndian = new BinaryWriter(outputStream);

            if ((frameType & 2 /*PdfImageTiffFrameFlags.FileHeader*/) == 2)
            {
                // File header
                writerLittleEndian.Write((short)(('I' << 8) | 'I')); // ByteOrder
                writerLittleEndian.Write((short)42); // Value42
                writerLittleEndian.Write((int)8); // Directory Offset
            }

            long ifStart = outputStream.Position;
            short entryCount = (this.m_pallete != null ? (short)16 : (short)15);
            if (this.m_includeAlpha)
                entryCount++;
            writerLittleEndian.Write((short)entryCount); // number of directory entries
            this.WriteTag(writerLittleEndian, 0x100 /*Tag.ImageWidth*/, 4 /*Types.Long*/, this.width);
            this.WriteTag(writerLittleEndian, 0x101 /*Tag.ImageLength*/, 4 /*Types.Long*/, this.height);
            this.WriteTag(writerLittleEndian, 0x102 /*Tag.BitsPerSample*/, 3 /*Types.Short*/, this.bitsPerComponent);

            if ((this.m_photometricInterpretation != 0) && (this.m_photometricInterpretation != 1))
                this.WriteTag(writerLittleEndian, 0x103 /*Tag.Compression*/, 3 /*Types.Short*/, 1); // Compression
            else if (this.bitsPerComponent == 1)
                this.WriteTag(writerLittleEndian, 0x103 /*Tag.Compression*/, 3 /*Types.Short*/, 4); // CCITTFault4
            else
                this.WriteTag(writerLittleEndian, 0x103 /*Tag.Compression*/, 3 /*Types.Short*/, 1);

            this.WriteTag(writerLittleEndian, 0x106 /*Tag.Photometric Interpretation*/, 3 /*Types.Short*/, (short)m_photometricInterpretation); // Photometric Interpretation
            this.WriteTag(writerLittleEndian, 0x10A /*Tag.FillOrder*/, 3 /*Types.Short*/, 1); // FillOrder

            int paletteLength = (this.m_pallete != null ? this.m_pallete.Length * 2 : 0);
            long tag9AddressFirst = (ifStart + sizeof(short) + (entryCount * 12) + 4);
            long tag9Address = tag9AddressFirst + 8 + 8 + paletteLength;
            this.WriteTag(writerLittleEndian, 0x111 /*Tag.StripOffsets*/, 4 /*Types.Long*/, (int)tag9Address); // StripOffsets

            int samples = 1;
            switch (this.PhotometricInterpretation)
            {
                case 0: // WhiteIsZero
                case 1: // BlackIsZero
                case 3: // PaletteColor
                    {
                        samples = 1;
                        break;
                    }
                case 2: // Rgb
                    {
                        samples = 3;
                        if (this.m_includeAlpha) samples++;
                        break;
                    }
                case 5: // CMYK
                    {
                        samples = 4;
                        break;
                    }
            }
            this.WriteTag(writerLittleEndian, 0x115 /*Tag.SamplesPerPixel*/, 3 /*Types.Short*/, samples); // samples per pixel

            this.WriteTag(writerLittleEndian, 0x116 /*Tag.RowsPerStrip*/, 4 /*Types.Long*/, this.height); // RowsPerStrip
            this.WriteTag(writerLittleEndian, 0x117 /*Tag.StripByteCounts*/, 4 /*Types.Long*/, (int)this.input.Length); // StripByteCounts
            this.WriteTag(writerLittleEndian, 0x11A /*Tag.XResolution*/, 5 /*Types.Rational*/, (int)tag9Address - paletteLength - 4 * 4); // XResolution
            this.WriteTag(writerLittleEndian, 0x11B /*Tag.YResolution*/, 5 /*Types.Rational*/, (int)tag9Address - paletteLength - 4 * 2); // YResolution

            this.WriteTag(writerLittleEndian, 0x124 /*Tag.T4Options*/, 4 /*Types.Long*/, 0); // T4Options
            this.WriteTag(writerLittleEndian, 0x125 /*Tag.T6Options*/, 4 /*Types.Long*/, 0); // T6Options
            this.WriteTag(writerLittleEndian, 0x128 /*Tag.ResolutionUnit*/, 3 /*Types.Short*/, 2); // ResolutionUnit

            if (m_pallete != null)
                this.WriteTag(writerLittleEndian, 0x140 /*Tag.ColorMap*/, 3 /*Types.Short*/, (int)tag9Address - paletteLength, m_pallete.Length);

            if (this.m_includeAlpha)
                this.WriteTag(writerLittleEndian, 0x152 /*Tag.ExtraSamples*/, 3 /*Types.Short*/, 1); // PDF always expects there is premultiplied alpha channel

            if ((frameType & 1 /*PdfImageTiffFrameFlags.NextFrameStub*/) == 1)
            {
                outputStream.Write(new byte[] { 0, 0, 0, 0 }, 0, 4); // End of directories
            }
            else
            {
                writerLittleEndian.Write((int)(tag9Address + input.Length));
            }

            writerLittleEndian.Write((int)m_dpiX);
            writerLittleEndian.Write((int)1);

            writerLittleEndian.Write((int)m_dpiY);
            writerLittleEndian.Write((int)1);

            if (m_pallete != null)
            {
                // In TIFF each colors placed in separate block consists of Red + Green + Blue. So we need to reorder them.
                byte[] merged = new byte[paletteLength];

                int length = m_pallete.Length / 3; // PDF = RGB by 3 bytes
                for (int i = 0; i < length; i++)
                {
                    merged[(i * 2)] = m_pallete[i * 3];
                    merged[(i * 2) + 1] = m_pallete[i * 3];
                    merged[(i + length) * 2] = m_pallete[(i * 3) + 1];
                    merged[((i + length) * 2) + 1] = m_pallete[(i * 3) + 1];
                    merged[(i + (length * 2)) * 2] = m_pallete[(i * 3) + 2];
                    merged[((i + (length * 2)) * 2) + 1] = m_pallete[(i * 3) + 2];
                }
                outputStream.Write(merged, 0, paletteLength);
            }

            input.WriteTo(outputStream);
        }

        private void WriteTag(BinaryWriter writer, short tagId, short type, int singleValue)
        {
            this.WriteTag(writer, tagId, type, singleValue, 1);
        }

        private void WriteTag(BinaryWriter writer, short tagId, short type, int valueOrOffset, int valueCount)
        {
            writer.Write(tagId);
            writer.Write(type);
            writer.Write(valueCount); // ValueCount
            writer.Write(valueOrOffset); // ValueOrOffset
        }
    }
}
