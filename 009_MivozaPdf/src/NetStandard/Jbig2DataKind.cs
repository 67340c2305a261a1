// Stand-in: part of the JBIG2 (JBIG2Decode) decoder engine, which this library does not hold.
// It keeps the members Jbig2Decoder calls; decoding JBIG2 data is refused (see Jbig2Engine).
namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Kind of JBIG2 data: Embedded is the embedded stream form PDF uses.
    /// </summary>
    internal enum Jbig2DataKind
    {
        Embedded,
    }
}
