namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// Kind of a segment in a code range table.
    /// </summary>
    internal enum CodeRangeKind
    {
        Single,
        Range,
        Indexed,
        MultiValue
    }
}
