// Stand-in for Dropbox.Api's Files.CreateFolderError (not served here): the error type of a folder
// that could not be created; the exception's message is its tag path ("path/conflict/folder/" when
// something stands there already).
namespace Dropbox.Api.Files
{
    public class CreateFolderError
    {
    }
}
