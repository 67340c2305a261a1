// Stand-in for Google.Apis.Drive.v3's DriveService (not served here): the Files and Drives calls
// of the libraries on the local drive (LocalDrive). Sign-in stays the served Google.Apis.Auth; the
// local drive asks no credential, so the initializer's credential is not attached to its requests.
using System.Collections.Generic;
using Google.Apis.Services;

namespace Google.Apis.Drive.v3
{
    public class DriveService : BaseClientService
    {
        public DriveService(Initializer initializer) : base(new Initializer
        {
            ApplicationName = initializer.ApplicationName,
            GZipEnabled = false,
            HttpClientFactory = new LocalDriveHttpClientFactory()
        })
        {
            Files = new FilesResource(this);
            Drives = new DrivesResource();
        }

        public FilesResource Files { get; }

        public DrivesResource Drives { get; }

        public override string Name => "drive";

        public override string BaseUri => "http://localhost/drive/v3/";

        public override string BasePath => "drive/v3/";

        public override IList<string> Features => new string[0];

        public static class Scope
        {
            public const string Drive = "https://www.googleapis.com/auth/drive";

            public const string DriveFile = "https://www.googleapis.com/auth/drive.file";
        }
    }
}
