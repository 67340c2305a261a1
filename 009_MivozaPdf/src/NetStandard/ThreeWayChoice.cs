/*
 * Three-member internal enum, First = 0 being the default.
 */
namespace Mivoza.Pdf.NetStandard
{
    internal enum ThreeWayChoice
    {
        First,
        Second,
        Third
    }
}
