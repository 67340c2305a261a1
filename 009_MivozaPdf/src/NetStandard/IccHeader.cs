/*
 * Holds the fixed 128-byte header of an ICC profile, read from and written to fixed offsets. The
 * static offsets are chained from s_sizeOffset, and Size, computed last, marks where the header
 * ends. The byte-array constructor reads each field through IccByteConverter. WriteTo seeks to
 * each absolute offset before writing, so the stream must be seekable, and the header lands at
 * positions 0 to 127 wherever the stream was.
 */
using System.IO;
using System.Text;

namespace Mivoza.Pdf.NetStandard
{
    internal class IccHeader
    {
        private static int s_sizeOffset;
        /// <summary>
        /// Each static offset is computed from the one declared above it, and static fields are
        /// initialized in textual order. Moving a declaration above the one it uses would make it
        /// read 0. With IccVersion.Size = 4, the offsets run 0, 4, 8 and then 12.
        /// </summary>
        private static readonly int s_cmmTypeOffset = s_sizeOffset + 4;
        private static readonly int s_versionOffset = s_cmmTypeOffset + 4;
        /// <summary>
        /// The block read at s_firstUrlOffset is IccVersion.Size bytes wide, so the next
        /// 4-byte field starts after it.
        /// </summary>
        private static readonly int s_deviceClassOffset = s_versionOffset + IccVersion.Size;
        private static readonly int s_colorSpaceOffset = s_deviceClassOffset + 4;
        private static readonly int s_pcsOffset = s_colorSpaceOffset + 4;
        /// <summary>
        /// The date-time block is IccDateTime.Size, 12 bytes, so with it at 24 the signature starts
        /// at 36, then platform 40, flags 44, manufacturer 48, model 52 and the two attribute words
        /// at 56 and 60.
        /// </summary>
        private static readonly int s_dateTimeOffset = s_pcsOffset + 4;
        private static readonly int s_signatureOffset = s_dateTimeOffset + IccDateTime.Size;
        private static readonly int s_platformOffset = s_signatureOffset + 4;
        private static readonly int s_flagsOffset = s_platformOffset + 4;
        private static readonly int s_manufacturerOffset = s_flagsOffset + 4;
        private static readonly int s_modelOffset = s_manufacturerOffset + 4;
        private static readonly int s_attributesHighOffset = s_modelOffset + 4;
        private static readonly int s_attributesLowOffset = s_attributesHighOffset + 4;
        private static readonly int s_renderingIntentOffset = s_attributesLowOffset + 4;
        /// <summary>
        /// The rendering intent at 64 puts the illuminant at 68; it is IccXyzNumber.Size, 12 bytes,
        /// wide, so creator follows at 80.
        /// </summary>
        private static readonly int s_illuminantOffset = s_renderingIntentOffset + 4;
        private static readonly int s_creatorOffset = s_illuminantOffset + IccXyzNumber.Size;
        /// <summary>
        /// The profile ID begins at 84, and the 44 bytes kept from there end the header at 128.
        /// </summary>
        private static readonly int s_profileIdOffset = s_creatorOffset + 4;

        internal IccDateTime dateTime;
        /// <summary>
        /// Holds the 44 bytes from the profile ID offset to the end of the header, copied in and
        /// written back as they are.
        /// </summary>
        internal byte[] profileIdAndReserved = new byte[44];
        internal int flags;
        internal int cmmType;
        internal int colorSpace;
        internal int creator;
        internal int attributesHigh;
        internal int attributesLow;
        internal int manufacturer;
        internal int model;
        internal int pcs;
        internal int platform;
        internal int deviceClass;
        internal int signature;
        internal int size;
        internal int renderingIntent;
        internal IccXyzNumber illuminant;
        internal IccVersion version;

        /// <summary>
        /// version, dateTime and illuminant stay null here, so they must be set before WriteTo is
        /// called.
        /// </summary>
        internal IccHeader()
        {
        }

        /// <summary>
        /// baseBuffer must hold at least the 128 header bytes. Fields are read in a different order
        /// from the layout, each at its own fixed offset.
        /// </summary>
        internal IccHeader(byte[] baseBuffer)
        {
            // This stores 0 again in the static field all instances share; the offsets derived
            // from it were fixed when the type was initialized.
            s_sizeOffset = 0;
            size = IccByteConverter.ReadInt32(baseBuffer, s_sizeOffset);
            cmmType = IccByteConverter.ReadInt32(baseBuffer, s_cmmTypeOffset);
            deviceClass = IccByteConverter.ReadInt32(baseBuffer, s_deviceClassOffset);
            colorSpace = IccByteConverter.ReadInt32(baseBuffer, s_colorSpaceOffset);
            pcs = IccByteConverter.ReadInt32(baseBuffer, s_pcsOffset);
            signature = IccByteConverter.ReadInt32(baseBuffer, s_signatureOffset);
            platform = IccByteConverter.ReadInt32(baseBuffer, s_platformOffset);
            flags = IccByteConverter.ReadInt32(baseBuffer, s_flagsOffset);
            manufacturer = IccByteConverter.ReadInt32(baseBuffer, s_manufacturerOffset);
            model = IccByteConverter.ReadInt32(baseBuffer, s_modelOffset);
            attributesHigh = IccByteConverter.ReadInt32(baseBuffer, s_attributesHighOffset);
            attributesLow = IccByteConverter.ReadInt32(baseBuffer, s_attributesLowOffset);
            renderingIntent = IccByteConverter.ReadInt32(baseBuffer, s_renderingIntentOffset);
            creator = IccByteConverter.ReadInt32(baseBuffer, s_creatorOffset);
            version = IccByteConverter.ReadVersion(baseBuffer, s_versionOffset);
            dateTime = IccByteConverter.ReadDateTime(baseBuffer, s_dateTimeOffset);
            illuminant = IccByteConverter.ReadXyzNumber(baseBuffer, s_illuminantOffset);

            // Copies bytes 84 to 127 one by one.
            for (int idx = 0; idx < profileIdAndReserved.Length; idx++) profileIdAndReserved[idx] = baseBuffer[s_profileIdOffset + idx];
        }

        internal virtual void WriteTo(Stream outputStream)
        {
            // Every field is written after an absolute Seek, so the order of these blocks does not
            // change the result, and together they cover each byte from 0 to 127.
            outputStream.Seek(s_sizeOffset, SeekOrigin.Begin);
            WriteField(outputStream, size);

            outputStream.Seek(s_cmmTypeOffset, SeekOrigin.Begin);
            WriteField(outputStream, cmmType);

            outputStream.Seek(s_versionOffset, SeekOrigin.Begin);
            version.WriteTo(outputStream);

            outputStream.Seek(s_deviceClassOffset, SeekOrigin.Begin);
            WriteField(outputStream, deviceClass);

            outputStream.Seek(s_colorSpaceOffset, SeekOrigin.Begin);
            WriteField(outputStream, colorSpace);

            outputStream.Seek(s_pcsOffset, SeekOrigin.Begin);
            WriteField(outputStream, pcs);

            outputStream.Seek(s_dateTimeOffset, SeekOrigin.Begin);
            dateTime.WriteTo(outputStream);

            outputStream.Seek(s_signatureOffset, SeekOrigin.Begin);
            WriteField(outputStream, signature);

            outputStream.Seek(s_platformOffset, SeekOrigin.Begin);
            WriteField(outputStream, platform);

            outputStream.Seek(s_flagsOffset, SeekOrigin.Begin);
            WriteField(outputStream, flags);

            outputStream.Seek(s_manufacturerOffset, SeekOrigin.Begin);
            WriteField(outputStream, manufacturer);

            outputStream.Seek(s_modelOffset, SeekOrigin.Begin);
            WriteField(outputStream, model);

            outputStream.Seek(s_attributesHighOffset, SeekOrigin.Begin);
            WriteField(outputStream, attributesHigh);

            outputStream.Seek(s_attributesLowOffset, SeekOrigin.Begin);
            WriteField(outputStream, attributesLow);

            outputStream.Seek(s_renderingIntentOffset, SeekOrigin.Begin);
            WriteField(outputStream, renderingIntent);

            outputStream.Seek(s_illuminantOffset, SeekOrigin.Begin);
            illuminant.WriteTo(outputStream);

            outputStream.Seek(s_creatorOffset, SeekOrigin.Begin);
            WriteField(outputStream, creator);

            outputStream.Seek(s_profileIdOffset, SeekOrigin.Begin);
            outputStream.Write(profileIdAndReserved, 0, profileIdAndReserved.Length);
        }

        private static void WriteField(Stream outputStream, int value)
        {
            // Big-endian, the byte order that IccByteConverter.ReadInt32 reads back.
            outputStream.Write(IccByteConverter.ToBigEndianBytes(value), 0, 4);
        }

        /// <summary>
        /// The four ASCII bytes of "psca" read big-endian, which gives 0x70736361.
        /// </summary>
        internal static int firstVersion = IccByteConverter.ReadInt32(Encoding.UTF8.GetBytes("psca"), 0);
        /// <summary>
        /// Static initializers run in textual order, so s_profileIdOffset is already 84 here and
        /// Size is 84 + 44 = 128. IccTagTable places its tag count at this offset.
        /// </summary>
        internal static int Size = s_profileIdOffset + 44;
    }
}
