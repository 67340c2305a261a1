// Stand-in for Xam.Plugin.FilePicker's FileData: the picked file's path.
namespace Plugin.FilePicker.Abstractions
{
    public class FileData
    {
        public FileData(string filePath)
        {
            FilePath = filePath;
        }

        public string FilePath { get; }
    }
}
