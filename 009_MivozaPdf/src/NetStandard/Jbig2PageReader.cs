// Stand-in: part of the JBIG2 (JBIG2Decode) decoder engine, which this library does not hold.
// It keeps the members Jbig2Decoder calls; decoding JBIG2 data is refused (see Jbig2Engine).
namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Reads the decoded page of a JBIG2 context.
    /// </summary>
    internal static class Jbig2PageReader
    {
        internal static int ReplaceEditor(Jbig2Context context)
        {
            return -1;
        }

        internal static Jbig2Page GetPageImage(Jbig2Context context)
        {
            return new Jbig2Page();
        }
    }
}
