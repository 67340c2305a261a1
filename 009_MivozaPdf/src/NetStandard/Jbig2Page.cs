// Stand-in: part of the JBIG2 (JBIG2Decode) decoder engine, which this library does not hold.
// It keeps the members Jbig2Decoder calls; decoding JBIG2 data is refused (see Jbig2Engine).
namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// A decoded JBIG2 page: one bit per pixel, rows padded to whole bytes.
    /// </summary>
    internal class Jbig2Page
    {
        internal byte[] Data = new byte[0];
    }
}
