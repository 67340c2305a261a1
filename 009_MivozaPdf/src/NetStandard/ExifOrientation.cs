namespace Mivoza.Pdf.NetStandard
{
    /// <summary>
    /// Orientation of an image as the EXIF orientation tag gives it (1 to 8): how the stored
    /// pixels are turned and mirrored for display. None, Mirror, Rotate180 and MirrorAndRotate180
    /// name the orientations that keep width and height.
    /// </summary>
    internal enum ExifOrientation
    {
        None = 1,
        Mirror = 2,
        Rotate180 = 3,
        MirrorAndRotate180 = 4,
        MirrorAndRotate270 = 5,
        Rotate90 = 6,
        MirrorAndRotate90 = 7,
        Rotate270 = 8,
    }
}
