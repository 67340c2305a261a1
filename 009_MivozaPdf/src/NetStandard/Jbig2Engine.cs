// Stand-in: part of the JBIG2 (JBIG2Decode) decoder engine, which this library does not hold.
// It keeps the members Jbig2Decoder calls; decoding JBIG2 data is refused (see Jbig2Engine).
using Mivoza.Pdf.Core.Exceptions;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Creates JBIG2 decoding contexts and feeds them data.
    /// </summary>
    internal static class Jbig2Engine
    {
        internal static Jbig2Context CreateContext(Jbig2DataKind kind, Jbig2Context globals)
        {
            throw new PdfUnsupportedDataException("JBIG2 decoding is not supported.");
        }

        internal static int Decode(Jbig2Context context, byte[] data)
        {
            return -1;
        }
    }
}
