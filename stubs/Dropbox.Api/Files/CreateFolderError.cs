// Stand-in for Dropbox.Api's Files.CreateFolderError (not served here): why a folder could not be
// created, as its tag path ("path/conflict/folder/" when something stands there already).
namespace Dropbox.Api.Files
{
    public class CreateFolderError
    {
        public CreateFolderError(string tag)
        {
            Tag = tag;
        }

        public string Tag { get; }

        public override string ToString()
        {
            return Tag;
        }
    }
}
