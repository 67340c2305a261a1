/*
 * Path segment kinds numbered 0 to 6; they share names with PdfContentStreamOperatorType members
 * but not values, so map between them by name, never by cast.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Content
{
    public enum PdfPathItemType
    {
        MoveTo,
        LineTo,
        Rectangle,
        CCurveTo,
        VCurveTo,
        YCurveTo,
        CloseSubpath
    }
}
