/*
 * One flag, Enabled = 1; 0 is unnamed and means no flag set.
 */
using System;

namespace Mivoza.Pdf.NetStandard
{
    [Flags]
    internal enum SimpleFlags
    {
        Enabled = 1
    }
}
