namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// Header of a TrueType file or collection: its tag, version and the offsets of its faces.
    /// </summary>
    internal class CollectionHeader
    {
        internal long Tag;
        internal long Version;
        internal long[] FaceOffsets;
    }
}
