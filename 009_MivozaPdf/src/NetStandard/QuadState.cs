/*
 * Four-member internal enum laid out like QuadOption, values 0 to 3.
 */
namespace Mivoza.Pdf.NetStandard
{
    internal enum QuadState
    {
        First,
        Second,
        Third,
        Fourth
    }
}
