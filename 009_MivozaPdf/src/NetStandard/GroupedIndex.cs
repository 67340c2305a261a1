/*
 * Indexes 0 to 9 where each A and B pair shares one value, so the two names compare equal and a
 * switch cannot list both as case labels.
 */
namespace Mivoza.Pdf.NetStandard
{
    internal enum GroupedIndex
    {
        Index0A = 0,
        Index0B = 0,
        Index1A = 1,
        Index1B = 1,
        Index2 = 2,
        Index3 = 3,
        Index4 = 4,
        Index5 = 5,
        Index6A = 6,
        Index6B = 6,
        Index7 = 7,
        Index8 = 8,
        Index9A = 9,
        Index9B = 9
    }
}
