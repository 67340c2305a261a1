namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Kind of a token read by the PDF lexer.
    /// </summary>
    internal enum PdfTokenKind
    {
        Integer,
        Reference,
        Trailer,
        Obj,
        EndObj,
        DictionaryEnd,
        ProcedureStart,
        ProcedureEnd,
        ArrayEnd,
        ArrayStart,
        DictionaryStart,
        Real,
        String,
        True,
        False,
        Null,
        Keyword,
        Name,
        Stream,
        Invalid,
        EndOfFile,
        EndStream,
        StartXref,
        Xref,
    }
}
