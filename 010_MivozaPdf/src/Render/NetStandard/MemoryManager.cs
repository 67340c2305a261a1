namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// Header of a TrueType file or collection: its tag, version and the offsets of its faces.
    /// </summary>
    internal class MemoryManager
    {
        internal long DeployAspect;
        internal long ReplaceComponent;
        internal long[] ConnectPage;
    }
}
