// Stand-in for Dropbox.Api's Files.CreateFolderArg (not served here): the folder to create.
namespace Dropbox.Api.Files
{
    public class CreateFolderArg
    {
        public CreateFolderArg(string path)
        {
            Path = path;
        }

        public string Path { get; }
    }
}
