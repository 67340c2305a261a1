/*
 * COS object kinds numbered 0 to 10; IndirectReference is 0, so it, not Null, is the default
 * value.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Core.Cos
{
    public enum PdfCosObjectType
    {
        IndirectReference,
        CosContainer,
        Cos,
        Dictionary,
        Array,
        Number,
        String,
        Name,
        Bool,
        Stream,
        Null
    }
}
