/*
 * Three rich media activation triggers; ExplicitActivation is 0 and so the default.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Annotations
{
    public enum PdfRichMediaActivationCondition
    {
        ExplicitActivation,
        PageOpen,
        PageVisible
    }
}
