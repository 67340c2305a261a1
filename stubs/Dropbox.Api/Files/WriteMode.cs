// Stand-in for Dropbox.Api's Files.WriteMode (not served here): what an upload does with a file
// that stands at its path already. Overwrite replaces it; Add refuses the upload.
namespace Dropbox.Api.Files
{
    public abstract class WriteMode
    {
        public sealed class Overwrite : WriteMode
        {
            public static readonly Overwrite Instance = new Overwrite();
        }

        public sealed class Add : WriteMode
        {
            public static readonly Add Instance = new Add();
        }
    }
}
