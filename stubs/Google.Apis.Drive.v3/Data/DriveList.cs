// Stand-in for Google.Apis.Drive.v3's Data.DriveList (not served here): the shared drives.
namespace Google.Apis.Drive.v3.Data
{
    public class DriveList
    {
    }
}
