namespace Mivoza.Pdf.Forms
{
    /// <summary>
    /// Bits of the /F entry of an annotation (a field widget).
    /// </summary>
    internal enum PdfAnnotationFlags
    {
        Print = 4,
    }
}
