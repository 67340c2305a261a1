/*
 * Five-member internal enum with values 0 to 4; First is the default.
 */
namespace Mivoza.Pdf.NetStandard
{
    internal enum FiveWayChoice
    {
        First,
        Second,
        Third,
        Fourth,
        Fifth
    }
}
