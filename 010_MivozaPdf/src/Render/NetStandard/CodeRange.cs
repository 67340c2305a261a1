namespace Mivoza.Pdf.Render.NetStandard
{
    /// <summary>
    /// One range of codes of a code map: first code, length, kind of mapping and the value the
    /// first code maps to.
    /// </summary>
    internal class CodeRange
    {
        internal ushort First;
        internal ushort Length;
        internal CodeRangeKind Kind;
        internal ushort Value;

        /// <summary>
        /// Last code of the range.
        /// </summary>
        internal int Last
        {
            get { return First + Length; }
        }

        /// <summary>
        /// Orders ranges by their first code.
        /// </summary>
        internal static int CompareByFirst(CodeRange first, CodeRange second)
        {
            return first.First.CompareTo(second.First);
        }
    }
}
