/*
 * Six single-bit flags; All = 63 = 1 | 2 | 4 | 8 | 16 | 32, so it sets every named bit.
 */
using System;

namespace Mivoza.Pdf.NetStandard
{
    [Flags]
    internal enum ProcessingFlags
    {
        None = 0,
        First = 1,
        Second = 2,
        Third = 4,
        Fourth = 8,
        Fifth = 16,
        Sixth = 32,
        All = 63
    }
}
