/*
 * Optional content group default states; None is last (2), so the default is On.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Graphics.OptionalContent
{
    public enum PdfOptionalContentGroupDefaultState
    {
        On,
        Off,
        None
    }
}
