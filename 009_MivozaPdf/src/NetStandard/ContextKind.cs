/*
 * Internal enum naming five consecutive integer values, 0 through 4.
 */
namespace Mivoza.Pdf.NetStandard
{
    internal enum ContextKind : int
    {
        Value0 = 0,
        Value1 = 1,
        Value2 = 2,
        Value3 = 3,
        Value4 = 4,
    }
}
