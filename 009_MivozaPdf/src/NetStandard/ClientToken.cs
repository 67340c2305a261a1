namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// State of the TIFF strip reader.
    /// </summary>
    internal enum ClientToken
    {
        firstWindow,
        variableMap,
        idInitialized,
        propStoreSet,
        sessionHeader,
    }
}
