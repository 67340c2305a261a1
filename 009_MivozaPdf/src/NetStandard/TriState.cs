/*
 * Three internal states, First = 0 through Third = 2.
 */
namespace Mivoza.Pdf.NetStandard
{
    internal enum TriState
    {
        First,
        Second,
        Third
    }
}
