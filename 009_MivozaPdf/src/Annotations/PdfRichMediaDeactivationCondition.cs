/*
 * Deactivation triggers laid out like the activation ones: ExplicitDeactivation is 0 and the
 * default.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Annotations
{
    public enum PdfRichMediaDeactivationCondition
    {
        ExplicitDeactivation,
        PageClose,
        PageInvisible
    }
}
