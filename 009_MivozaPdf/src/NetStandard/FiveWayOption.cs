/*
 * Same five-member layout again, First = 0 through Fifth = 4.
 */
namespace Mivoza.Pdf.NetStandard
{
    internal enum FiveWayOption
    {
        First,
        Second,
        Third,
        Fourth,
        Fifth
    }
}
