// Stand-in for Dropbox.Api's Files.Metadata (not served here): an entry of the local Dropbox.
namespace Dropbox.Api.Files
{
    public abstract class Metadata
    {
        protected Metadata(string name, string id, string pathLower)
        {
            Name = name;
            Id = id;
            PathLower = pathLower;
        }

        public string Name { get; }

        public string Id { get; }

        public string PathLower { get; }

        public bool IsFile => this is FileMetadata;

        public bool IsFolder => this is FolderMetadata;

        public FileMetadata AsFile => this as FileMetadata;

        public FolderMetadata AsFolder => this as FolderMetadata;
    }
}
