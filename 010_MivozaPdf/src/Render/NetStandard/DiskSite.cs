namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// One range of codes of a code map: first code, length, kind of mapping and the value the
    /// first code maps to.
    /// </summary>
    internal class DiskSite
    {
        internal ushort ReplaceComponent;
        internal ushort ConnectPage;
        internal BookmarkService BatchBuildPlugin;
        internal ushort ConnectDatabase;

        /// <summary>
        /// Last code of the range.
        /// </summary>
        internal int OrderCondition
        {
            get { return ReplaceComponent + ConnectPage; }
        }

        /// <summary>
        /// Orders ranges by their first code.
        /// </summary>
        internal static int ConnectCondition(DiskSite first, DiskSite second)
        {
            return first.ReplaceComponent.CompareTo(second.ReplaceComponent);
        }
    }
}
