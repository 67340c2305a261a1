/*
 * Internal kinds 0 to 8 with no member for 7, so casting 7 yields an unnamed value.
 */
namespace Mivoza.Pdf.NetStandard
{
    internal enum ExtendedKind
    {
        Kind0 = 0,
        Kind1 = 1,
        Kind2 = 2,
        Kind3 = 3,
        Kind4 = 4,
        Kind5 = 5,
        Kind6 = 6,
        Kind8 = 8
    }
}
