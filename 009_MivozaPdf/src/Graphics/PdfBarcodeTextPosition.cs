/*
 * Barcode text placements, None being 0 and the default.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics
{
    public enum PdfBarcodeTextPosition
    {
        None,
        Top,
        TopEmbedded,
        Bottom,
        BottomEmbedded
    }
}
