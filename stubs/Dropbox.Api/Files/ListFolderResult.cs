// Stand-in for Dropbox.Api's Files.ListFolderResult (not served here): one page of a listing.
using System.Collections.Generic;

namespace Dropbox.Api.Files
{
    public class ListFolderResult
    {
        public ListFolderResult(IList<Metadata> entries, string cursor, bool hasMore)
        {
            Entries = entries;
            Cursor = cursor;
            HasMore = hasMore;
        }

        public IList<Metadata> Entries { get; }

        public string Cursor { get; }

        public bool HasMore { get; }
    }
}
