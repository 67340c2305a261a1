/*
 * Five-member internal enum, First to Fifth as 0 to 4.
 */
namespace Mivoza.Pdf.NetStandard
{
    internal enum FiveStateKind
    {
        First,
        Second,
        Third,
        Fourth,
        Fifth
    }
}
