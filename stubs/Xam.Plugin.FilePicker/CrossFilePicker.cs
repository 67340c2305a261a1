// Stand-in for Xam.Plugin.FilePicker's CrossFilePicker (the package is not served here): the
// platform's file picker.
namespace Plugin.FilePicker
{
    public static class CrossFilePicker
    {
        public static Abstractions.IFilePicker Current { get; } = new FilePickerImplementation();
    }
}
