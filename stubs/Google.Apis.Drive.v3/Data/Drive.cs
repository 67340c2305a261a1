// Stand-in for Google.Apis.Drive.v3's Data.Drive (not served here): a shared drive.
namespace Google.Apis.Drive.v3.Data
{
    public class Drive
    {
        public string Id { get; set; }

        public string Name { get; set; }
    }
}
