namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// The TIFF compression schemes, by their values. Normal, Interlaced and Triad name the CCITT
    /// schemes (modified Huffman, T.4, T.6) as the fax decoder tells them apart.
    /// </summary>
    internal enum TreeNodeManager
    {
        firstWindow = 1,
        idInitialized = 2,
        variableMap = 3,
        propStoreSet = 4,
        windowDisposed = 5,
        sessionHeader = 6,
        nameCollection = 7,
        propStoreHeader = 8,
        rootCancel = 32773,
        activeWrapper = 32946,
        Normal = idInitialized,
        Interlaced = variableMap,
        Triad = propStoreSet,
    }
}
