// Stand-in: part of the JBIG2 (JBIG2Decode) decoder engine, which this library does not hold.
// It keeps the members Jbig2Decoder calls; decoding JBIG2 data is refused (see Jbig2Engine).
namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// JBIG2 decoding context (with the global segments it shares).
    /// </summary>
    internal class Jbig2Context
    {
    }
}
