namespace Mivoza.Pdf.Standards
{
    /// <summary>
    /// Defines the PDF/A formats.
    /// </summary>
    public enum PdfAFormat : int
    {
        /// <summary>
        /// default(PdfAFormat) is PdfA1b, the only part 1 level listed.
        /// </summary>
        PdfA1b = 0,
        PdfA2a = 1,
        PdfA2b = 2,
        PdfA2u = 3,
        PdfA3a = 4,
        PdfA3b = 5,
        PdfA3u = 6,
    }
}
