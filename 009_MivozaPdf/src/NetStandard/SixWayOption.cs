/*
 * Six-member internal enum like SixWayChoice, values 0 to 5.
 */
namespace Mivoza.Pdf.NetStandard
{
    internal enum SixWayOption
    {
        First,
        Second,
        Third,
        Fourth,
        Fifth,
        Sixth
    }
}
