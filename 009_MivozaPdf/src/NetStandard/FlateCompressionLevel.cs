namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Compression level of the flate encoder; Default is the default level.
    /// </summary>
    internal enum FlateCompressionLevel
    {
        Default = -1,
    }
}
