/*
 * Plain holders for the two fixed-layout records of a PFM font metrics file, the main header and
 * its extension record. PfmReader fills every field in the order the bytes appear and then uses
 * only a few: the offsets to seek to other parts of the file, and the sizes, character range and
 * pitch for the metrics.
 */
namespace Mivoza.Pdf.NetStandard
{
    internal class PfmHeader
    {
        internal ushort internalLeading;
        internal ulong size;
        internal byte[] copyright;
        internal ushort type;
        internal ushort points;
        internal ushort vertRes;
        internal ushort horizRes;
        internal ushort ascent;
        internal ushort version;
        internal ushort externalLeading;
        internal byte italic;
        internal byte underline;
        internal byte strikeOut;
        internal ushort weight;
        internal byte charSet;
        internal ushort pixWidth;
        internal ushort pixHeight;
        /// <summary>
        /// Read keeps only bit 0: when it is set, the font is treated as fixed pitch.
        /// </summary>
        internal byte pitchAndFamily;
        internal ushort avgWidth;
        internal ushort maxWidth;
        /// <summary>
        /// firstChar and lastChar bound the width table at extentTable, with one entry per code
        /// from firstChar to lastChar inclusive.
        /// </summary>
        internal byte firstChar;
        internal byte lastChar;
        internal byte defaultChar;
        internal byte breakChar;
        internal ushort widthBytes;
        internal ulong device;
        internal ulong face;
        internal ulong bitsPointer;
        internal ulong bitsOffset;
        internal ushort sizeFields;
        /// <summary>
        /// Absolute file offset of the PfmExtension record; ReadExtension seeks there.
        /// </summary>
        internal ulong extMetricsOffset;
        internal ulong extentTable;
        internal ulong originTable;
        internal ulong pairKernTable;
        internal ulong trackKernTable;
        /// <summary>
        /// Read uses this as the absolute offset of the NUL-terminated face name, not as driver
        /// data.
        /// </summary>
        internal ulong driverInfo;
    }

    internal class PfmExtension
    {
        internal ushort size;
        internal byte[] scaleFields;
        internal ushort capHeight;
        internal ushort xHeight;
        internal ushort lowerCaseAscent;
        internal ushort lowerCaseDescent;
        internal short slant;
        internal short subScript;
        internal short superScript;
        internal short superScriptSize;
        internal short subScriptSize;
        internal short underlineOffset;
        internal short underlineWidth;
    }
}
