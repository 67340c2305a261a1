/*
 * Rich media kinds; Unknown is last (4), so the default value is ThreeD rather than Unknown.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Annotations
{
    public enum PdfRichMediaType
    {
        ThreeD,
        Flash,
        Sound,
        Video,
        Unknown
    }
}
