/*
 * Thirteen hatch patterns numbered 0 to 12, with BackwardDiagonal as the default.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics
{
    public enum PdfHatchBrushStyle
    {
        BackwardDiagonal,
        ForwardDiagonal,
        Horizontal,
        Vertical,
        Cross,
        DiagonalCross,
        CheckerBoard,
        LargeDiamond,
        SmallDiamond,
        LargeDisc,
        SmallDisc,
        LargeCircle,
        SmallCircle
    }
}
