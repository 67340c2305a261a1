namespace SketchChim.Settings
{
    /// <summary>
    /// The cloud settings kept in CloudSettings.json: which cloud connects on its own at start,
    /// and whether the Dropbox data has been migrated to Google Drive.
    /// </summary>
    public class CloudSettings
    {
        public bool AutoDropboxConnect { get; set; }

        public bool AutoDriveConnect { get; set; }

        public bool DropboxDriveMigrated { get; set; }
    }
}
