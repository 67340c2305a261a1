// Stand-in for Xam.Plugin.FilePicker's IFilePicker: picks one file.
using System.Threading.Tasks;

namespace Plugin.FilePicker.Abstractions
{
    public interface IFilePicker
    {
        Task<FileData> PickFile();
    }
}
