/*
 * Six-member internal enum, First = 0 through Sixth = 5.
 */
namespace Mivoza.Pdf.NetStandard
{
    internal enum SixWayChoice
    {
        First,
        Second,
        Third,
        Fourth,
        Fifth,
        Sixth
    }
}
