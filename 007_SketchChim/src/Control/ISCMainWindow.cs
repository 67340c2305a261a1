using SketchChim.SCDrawables;

namespace SketchChim
{
    /// <summary>
    /// The platform's main window, which takes the size and title of the view it shows.
    /// </summary>
    public interface ISCMainWindow
    {
        void ChangeSize(SCSize size);

        void ChangeTitle(string title);
    }
}
