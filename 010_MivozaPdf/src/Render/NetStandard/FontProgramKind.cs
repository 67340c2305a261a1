namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// Kind of font program a loader reads; each loader sets its own kind.
    /// </summary>
    internal enum FontProgramKind
    {
        TrueType,
        Type1,
        idInitialized,
        Type3
    }
}
