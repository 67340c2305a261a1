/*
 * LZW parameters: codes grow from 9 to 12 bits, 2^12 = 4096 entries, and 256 and 257 are reserved,
 * so new codes start at 258.
 */
namespace Mivoza.Pdf.NetStandard
{
    internal enum LzwConstants
    {
        InitialCodeLength = 9,
        MaxCodeLength = 12,
        TableSize = 4096,
        ClearCode = 256,
        EndOfData = 257,
        FirstFreeCode = 258,
        TableCapacity = 4097
    }
}
