namespace LorleVel
{
    /// <summary>
    /// Folders of the PDF forms: templates, protocols and errors.
    /// </summary>
    public interface IPdfConfiguration : IConfiguration
    {
        string PdfProtokolle { get; }
        string PdfErr { get; }
    }
}
