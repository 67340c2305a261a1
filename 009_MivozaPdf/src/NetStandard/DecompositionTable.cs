namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// The full compatibility decompositions that DecompositionIndex.Pairs points into.
    /// </summary>
    internal static class DecompositionTable
    {
        internal static readonly string[] Texts = DecompositionIndex.decompositions;
    }
}
