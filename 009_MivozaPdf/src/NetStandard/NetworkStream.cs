namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// The full compatibility decompositions that QueueLoader.firstWindow points into.
    /// </summary>
    internal static class NetworkStream
    {
        internal static readonly string[] firstWindow = QueueLoader.decompositions;
    }
}
