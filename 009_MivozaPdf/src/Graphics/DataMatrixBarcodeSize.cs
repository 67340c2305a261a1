/*
 * Data Matrix symbol sizes. Auto is set to -1, so the first size gets 0: the square sizes run 0 to
 * 23 in ascending order, for example Rows10Columns10 = 0 and Rows144Columns144 = 23, and the six
 * rectangular sizes follow as 24 to 29. Since Auto is not 0, default(DataMatrixBarcodeSize) is
 * Rows10Columns10, not Auto.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics
{
    public enum DataMatrixBarcodeSize
    {
#pragma warning disable SA1648 // inheritdoc should be used with inheriting class
        Auto = -1,
        Rows10Columns10,
        Rows12Columns12,
        Rows14Columns14,
        Rows16Columns16,
        Rows18Columns18,
        Rows20Columns20,
        Rows22Columns22,
        Rows24Columns24,
        Rows26Columns26,
        Rows32Columns32,
        Rows36Columns36,
        Rows40Columns40,
        Rows44Columns44,
        Rows48Columns48,
        Rows52Columns52,
        Rows64Columns64,
        Rows72Columns72,
        Rows80Columns80,
        Rows88Columns88,
        Rows96Columns96,
        Rows104Columns104,
        Rows120Columns120,
        Rows132Columns132,
        Rows144Columns144,
        Rows8Columns18,
        Rows8Columns32,
        Rows12Columns26,
        Rows12Columns36,
        Rows16Columns36,
        Rows16Columns48
#pragma warning restore SA1648 // inheritdoc should be used with inheriting class
    }
}
