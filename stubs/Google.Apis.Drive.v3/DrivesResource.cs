// Stand-in for Google.Apis.Drive.v3's Drives resource (not served here): the shared drives. The
// local drive is one user's own drive and has none.
using Google.Apis.Drive.v3.Data;

namespace Google.Apis.Drive.v3
{
    public class DrivesResource
    {
        public ListRequest List()
        {
            return new ListRequest();
        }

        public class ListRequest
        {
            public DriveList Execute()
            {
                return new DriveList();
            }
        }
    }
}
