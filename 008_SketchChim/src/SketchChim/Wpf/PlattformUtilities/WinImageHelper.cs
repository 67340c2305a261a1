using SketchChim.FileSync;

namespace SketchChim.Wpf.PlattformUtilities
{
    /// <summary>
    /// The file and image helper of the Windows host. The host shows the program's Xamarin pages,
    /// so it loads and scales images as the Xamarin helper does.
    /// </summary>
    public class WinImageHelper : XamarinImageHelper
    {
    }
}
