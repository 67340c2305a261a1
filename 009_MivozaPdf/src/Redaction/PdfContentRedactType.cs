namespace Mivoza.Pdf.Redaction
{
    /// <summary>
    /// Defines the content types that can be redacted.
    /// </summary>
    [System.Flags]
    public enum PdfContentRedactType : int
    {
        /// <summary>
        /// Flags: Text | Image gives 3 and selects both kinds, while 0 has no named member.
        /// </summary>
        Text = 1,
        Image = 2,
    }
}
