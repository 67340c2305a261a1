/*
 * Internal two-member enum whose only named values are 0 and 1.
 */
namespace Mivoza.Pdf.NetStandard
{
    internal enum BinaryChoice : int
    {
        Value0 = 0,
        Value1 = 1,
    }
}
