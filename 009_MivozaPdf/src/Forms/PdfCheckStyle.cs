using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Forms
{
    /// <summary>
    /// Unknown is 0, so an unset style reads as Unknown.
    /// </summary>
    public enum PdfCheckStyle
    {
#pragma warning disable SA1648 // inheritdoc should be used with inheriting class
        Unknown,
        Check,
        Circle,
        Cross,
        Diamond,
        Square,
        Star
#pragma warning restore SA1648 // inheritdoc should be used with inheriting class
    }
}
