// Stand-in for Xam.Plugin.FilePicker's platform picker: the headless platform has no file dialog.
// It picks the file named by the environment variable SKETCHCHIM_PICKFILE when that file exists,
// else answers as a cancelled dialog (null).
using System;
using System.IO;
using System.Threading.Tasks;
using Plugin.FilePicker.Abstractions;

namespace Plugin.FilePicker
{
    public class FilePickerImplementation : IFilePicker
    {
        public Task<FileData> PickFile()
        {
            string path = Environment.GetEnvironmentVariable("SKETCHCHIM_PICKFILE");
            return Task.FromResult(!string.IsNullOrEmpty(path) && File.Exists(path) ? new FileData(path) : null);
        }
    }
}
