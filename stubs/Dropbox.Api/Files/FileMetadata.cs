// Stand-in for Dropbox.Api's Files.FileMetadata (not served here): a file of the local Dropbox.
namespace Dropbox.Api.Files
{
    public class FileMetadata : Metadata
    {
        public FileMetadata(string name, string id, string pathLower, ulong size, string contentHash) : base(name, id, pathLower)
        {
            Size = size;
            ContentHash = contentHash;
        }

        public ulong Size { get; }

        public string ContentHash { get; }
    }
}
