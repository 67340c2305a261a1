// Stand-in for Google.Apis.Drive.v3's Data.FileList (not served here): one page of a listing.
using System.Collections.Generic;

namespace Google.Apis.Drive.v3.Data
{
    public class FileList
    {
        public IList<File> Files { get; set; }

        public string NextPageToken { get; set; }
    }
}
