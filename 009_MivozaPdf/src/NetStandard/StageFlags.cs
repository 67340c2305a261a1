/*
 * Marked as flags, yet Value3, Value5 and Value6 equal the unions Value1|Value2, Value1|Value4 and
 * Value2|Value4.
 */
namespace Mivoza.Pdf.NetStandard
{
    [System.Flags]
    internal enum StageFlags : int
    {
        Value0 = 0,
        Value1 = 1,
        Value2 = 2,
        Value3 = 3,
        Value4 = 4,
        Value5 = 5,
        Value6 = 6,
    }
}
