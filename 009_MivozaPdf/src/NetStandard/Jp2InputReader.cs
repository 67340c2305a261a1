// Stand-in: part of the JPEG 2000 (JPXDecode) decoder engine, which this library does not hold.
// It keeps the members JpxDecoder calls; decoding JPEG 2000 data is refused (see Jp2StreamReader).
using System.IO;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Reader of a JPEG 2000 file or codestream.
    /// </summary>
    internal abstract class Jp2InputReader
    {
        /// <summary>
        /// Moves to the given byte position.
        /// </summary>
        internal abstract void QuotePlugin(int position);
    }
}
