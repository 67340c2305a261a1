/*
 * Offset kinds 2 to 5; no member is 0, so default(OffsetKind) names none.
 */
namespace Mivoza.Pdf.NetStandard
{
    internal enum OffsetKind
    {
        Two = 2,
        Three = 3,
        Four = 4,
        Five = 5
    }
}
