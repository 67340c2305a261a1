using System.IO;
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Core
{
    /// <summary>
    /// Compresses data for the /FlateDecode filter.
    /// </summary>
    internal static class FlateEncoder
    {
        /// <summary>
        /// Returns the zlib-compressed content of the stream (read from its start).
        /// </summary>
        internal static PdfBlockStream Encode(Stream data)
        {
            return StreamFilters.FlateEncode(data);
        }
    }
}
