namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Orientation of an image as the EXIF orientation tag gives it (1 to 8): how the stored
    /// pixels are turned and mirrored for display. None, Mirror, Rotate180 and MirrorAndRotate180
    /// name the orientations that keep width and height.
    /// </summary>
    internal enum WindowResolver
    {
        firstWindow = 1,
        variableMap = 2,
        idInitialized = 3,
        propStoreSet = 4,
        windowDisposed = 5,
        sessionHeader = 6,
        nameCollection = 7,
        propStoreHeader = 8,
        None = firstWindow,
        Mirror = variableMap,
        Rotate180 = idInitialized,
        MirrorAndRotate180 = propStoreSet,
    }
}
