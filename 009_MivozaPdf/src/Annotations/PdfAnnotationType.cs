/*
 * Classifies annotations into nineteen kinds numbered 0 upward in declared order; Unknown comes
 * first, so an unset field of this type reads as Unknown.
 */
using Mivoza.Pdf.NetStandard;

namespace Mivoza.Pdf.Annotations
{
    public enum PdfAnnotationType
    {
        Unknown,
        Text,
        FreeText,
        RubberStamp,
        FileAttachment,
        Square,
        Circle,
        Line,
        Link,
        Ink,
        TextMarkup,
        Widget,
        _3D,
        Screen,
        RichMedia,
        Polyline,
        Polygon,
        Sound,
        Redaction
    }
}
