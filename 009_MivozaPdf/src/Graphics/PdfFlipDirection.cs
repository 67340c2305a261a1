/*
 * Flip flags combined with |: VerticalFlip | HorizontalFlip is 3 and flips both ways, and NoFlip
 * is 0, so HasFlag(NoFlip) is true for every value.
 */
using Mivoza.Pdf.NetStandard;
using System;

namespace Mivoza.Pdf.Graphics
{
    [Flags]
    public enum PdfFlipDirection
    {
#pragma warning disable SA1648 // inheritdoc should be used with inheriting class
        NoFlip = 0,
        VerticalFlip = 1,
        HorizontalFlip = 2
#pragma warning restore SA1648 // inheritdoc should be used with inheriting class
    }
}
