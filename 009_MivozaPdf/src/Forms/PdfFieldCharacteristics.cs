namespace Mivoza.Pdf.Forms
{
    /// <summary>
    /// Bits of the /Ff entry of button and choice fields.
    /// </summary>
    internal enum PdfFieldCharacteristics
    {
        PushButton = 1 << 16,
        Edit = 1 << 18,
        Sort = 1 << 19,
        CommitOnSelChange = 1 << 26,
    }
}
