using Mivoza.Pdf.Core.Cos;
using Mivoza.Pdf.Graphics;

namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// A composite font of a read file whose descendant is not a TrueType font (CIDFontType0):
    /// widths come from the descendant's W and DW entries, text is encoded by the font's CMap.
    /// </summary>
    internal class PdfCidType0Font : PdfTrueTypeFont
    {
        internal PdfCidType0Font(PdfCosDictionary fontDictionary)
            : base(fontDictionary, false)
        {
        }
    }
}
