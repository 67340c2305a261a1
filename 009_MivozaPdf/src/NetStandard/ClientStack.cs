namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Compression level of the flate encoder; activeWrapper is the default level.
    /// </summary>
    internal enum ClientStack
    {
        activeWrapper = -1,
    }
}
