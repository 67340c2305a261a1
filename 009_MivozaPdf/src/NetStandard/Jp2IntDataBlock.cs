// Stand-in: part of the JPEG 2000 (JPXDecode) decoder engine, which this library does not hold.
// It keeps the members JpxDecoder calls; decoding JPEG 2000 data is refused (see Jp2StreamReader).
namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// A block of integer samples: position (rootCancel, currentQuery), size (sessionHeader,
    /// windowDisposed), the samples and the offset of the first one.
    /// </summary>
    internal class Jp2IntDataBlock : Jp2DataBlock
    {
        internal int rootCancel;

        internal int currentQuery;

        internal int sessionHeader;

        internal int windowDisposed;

        internal int nameCollection;

        internal int[] managerDisposed;
    }
}
