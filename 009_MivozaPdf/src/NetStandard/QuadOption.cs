/*
 * Four-member internal enum, First = 0 through Fourth = 3.
 */
namespace Mivoza.Pdf.NetStandard
{
    internal enum QuadOption
    {
        First,
        Second,
        Third,
        Fourth
    }
}
