namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Flush mode of a flate codec call: firstWindow takes more input later, windowDisposed
    /// finishes the data.
    /// </summary>
    internal enum TextFileContext
    {
        firstWindow = 0,
        windowDisposed = 4,
    }
}
