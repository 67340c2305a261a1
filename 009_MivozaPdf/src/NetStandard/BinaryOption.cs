/*
 * Internal two-member enum; First is 0 and the default.
 */
namespace Mivoza.Pdf.NetStandard
{
    internal enum BinaryOption
    {
        First,
        Second
    }
}
