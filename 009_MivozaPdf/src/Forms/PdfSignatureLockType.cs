/*
 * Signature field lock scopes, All being 0 and the default.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Forms
{
    public enum PdfSignatureLockType
    {
        All,
        Include,
        Exclude
    }
}
