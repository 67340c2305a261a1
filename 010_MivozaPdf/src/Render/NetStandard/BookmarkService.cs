namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// Kind of a segment in a code range table.
    /// </summary>
    internal enum BookmarkService
    {
        firstWindow,
        variableMap,
        idInitialized,
        propStoreSet
    }
}
