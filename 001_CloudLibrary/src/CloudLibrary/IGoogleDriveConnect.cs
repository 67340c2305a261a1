namespace CloudLibrary
{
    /// <summary>
    /// The Google Drive connection, as the app fetches it from the DependencyService.
    /// </summary>
    public interface IGoogleDriveConnect : ICloudConnect
    {
    }
}
