/*
 * Sound sample encodings numbered 0 to 3, with Raw as the default.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Annotations
{
    public enum PdfSoundAnnotationDataEncoding
    {
        Raw,
        Signed,
        MuLaw,
        ALaw
    }
}
