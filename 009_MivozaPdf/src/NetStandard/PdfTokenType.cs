namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Kind of a token read from a content stream.
    /// </summary>
    internal enum PdfTokenType
    {
        EndOfStream,
        Error,
        HexString,
        ArrayStart,
        ArrayEnd,
        Keyword,
    }
}
