using Xamarin.Forms;

namespace SketchChim
{
    /// <summary>
    /// A platform's view generator for SketchChim: its navigation page holds the Xamarin pages,
    /// and PopPage closes the page on top.
    /// </summary>
    public interface ISCViewGenerator
    {
        NavigationPage NavPage { get; set; }

        ISCMainWindow GetMainWindow();

        void PopPage();

        void CloseWindow();
    }
}
