/*
 * Color space kinds numbered 0 to 11 with Unknown as 0 and the default; SA1648 is silenced for the
 * member list.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics
{
    public enum PdfColorSpaceType
    {
#pragma warning disable SA1648 // inheritdoc should be used with inheriting class
        Unknown,
        Rgb,
        Cmyk,
        Gray,
        CalGray,
        CalRgb,
        Lab,
        IccBased,
        Indexed,
        Separation,
        DeviceN,
        Pattern
#pragma warning restore SA1648 // inheritdoc should be used with inheriting class
    }
}
