// Stand-in for Google.Apis.Drive.v3's Data.File (not served here): an item of the local drive,
// a file or a folder.
using System.Collections.Generic;

namespace Google.Apis.Drive.v3.Data
{
    public class File
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string MimeType { get; set; }

        public IList<string> Parents { get; set; }

        public long? Size { get; set; }

        public bool? Shared { get; set; }

        public bool? Trashed { get; set; }

        public IDictionary<string, string> AppProperties { get; set; }
    }
}
