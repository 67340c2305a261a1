/*
 * Font encodings numbered 0 to 13 in declared order, with None as 0 and the default; inserting a
 * member mid-list shifts every later number.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Core.Encodings
{
    public enum PdfFontEncoding
    {
#pragma warning disable SA1648 // inheritdoc should be used with inheriting class
        None,
        MicrosoftSymbol,
        Unicode,
        ShiftJis,
        GB2312,
        Big5,
        Wansung,
        Johab,
        AdobeStandard,
        AdobeExpert,
        AdobeCustom,
        AdobeLatin1,
        AdobeLatin2,
        MacRoman
#pragma warning restore SA1648 // inheritdoc should be used with inheriting class
    }
}
