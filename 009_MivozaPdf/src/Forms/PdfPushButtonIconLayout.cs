/*
 * Icon placements for push buttons, NoIcon through IconOverlay as 0 to 6; NoIcon is the default,
 * and SA1648 is suppressed across the list.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Forms
{
    public enum PdfPushButtonIconLayout
    {
#pragma warning disable SA1648 // inheritdoc should be used with inheriting class
        NoIcon,
        IconOnly,
        IconTop,
        IconBottom,
        IconLeft,
        IconRight,
        IconOverlay
#pragma warning restore SA1648 // inheritdoc should be used with inheriting class
    }
}
