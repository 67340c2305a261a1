/*
 * Five visual object kinds, Path being 0 and the default.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Content
{
    public enum PdfVisualObjectType
    {
        Path,
        Text,
        Image,
        FormXObject,
        Shading
    }
}
