/*
 * Five single-bit flags that combine bitwise; All is 1 + 2 + 4 + 8 + 16 = 31, which sets every
 * flag.
 */
namespace Mivoza.Pdf.NetStandard
{
    [System.Flags]
    internal enum ComponentFlags : int
    {
        None = 0,
        Flag1 = 1,
        Flag2 = 2,
        Flag3 = 4,
        Flag4 = 8,
        Flag5 = 16,
        All = 31,
    }
}
