// Stand-in for Dropbox.Api's Files.CreateFolderResult (not served here): the created folder.
namespace Dropbox.Api.Files
{
    public class CreateFolderResult
    {
        public CreateFolderResult(FolderMetadata metadata)
        {
            Metadata = metadata;
        }

        public FolderMetadata Metadata { get; }
    }
}
