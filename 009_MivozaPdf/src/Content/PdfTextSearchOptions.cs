/*
 * Search switches combined with |; CaseInsensitiveSearch is 0, so it is what remains when bit 1 is
 * clear, and HasFlag(CaseInsensitiveSearch) is true for every value.
 */
using Mivoza.Pdf.NetStandard;
using System;

namespace Mivoza.Pdf.Content
{
    [Flags]
    public enum PdfTextSearchOptions
    {
        CaseInsensitiveSearch = 0,
        CaseSensitiveSearch = 1,
        WholeWordSearch = 2,
        RegExSearch = 4,
        IgnoreNewLineSpace = 8
    }
}
