// Stand-in for Dropbox.Api's Files.FolderMetadata (not served here): a folder of the local Dropbox.
namespace Dropbox.Api.Files
{
    public class FolderMetadata : Metadata
    {
        public FolderMetadata(string name, string id, string pathLower) : base(name, id, pathLower)
        {
        }
    }
}
