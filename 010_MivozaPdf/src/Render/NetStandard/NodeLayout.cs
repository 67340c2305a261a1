namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// Kind of font program a loader reads; each loader sets its own kind.
    /// </summary>
    internal enum NodeLayout
    {
        firstWindow,
        variableMap,
        idInitialized,
        windowDisposed
    }
}
