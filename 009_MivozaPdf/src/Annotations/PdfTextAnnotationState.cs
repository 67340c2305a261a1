/*
 * Text annotation states; NoState (0) and None (7) are separate values, so a check for one misses
 * the other.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Annotations
{
    public enum PdfTextAnnotationState
    {
        NoState,
        Marked,
        Unmarked,
        Accepted,
        Rejected,
        Cancelled,
        Completed,
        None
    }
}
