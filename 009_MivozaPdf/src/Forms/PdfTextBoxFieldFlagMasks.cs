namespace Mivoza.Pdf.Forms
{
    /// <summary>
    /// Bits of the /Ff entry of a text field.
    /// </summary>
    internal enum PdfTextBoxFieldFlagMasks
    {
        Multiline = 1 << 12,
        Password = 1 << 13,
        FileSelect = 1 << 20,
        DoNotSpellCheck = 1 << 22,
        DoNotScroll = 1 << 23,
        Comb = 1 << 24,
        RichText = 1 << 25,
    }
}
