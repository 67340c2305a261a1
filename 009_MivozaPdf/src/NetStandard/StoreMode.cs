/*
 * Internal enum naming six consecutive integer values, 0 through 5.
 */
namespace Mivoza.Pdf.NetStandard
{
    internal enum StoreMode : int
    {
        Value0 = 0,
        Value1 = 1,
        Value2 = 2,
        Value3 = 3,
        Value4 = 4,
        Value5 = 5,
    }
}
