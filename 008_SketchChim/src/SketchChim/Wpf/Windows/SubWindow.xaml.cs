using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;

namespace SketchChim.Wpf.Windows
{
    /// <summary>
    /// Eine Bearbeitungsbenutzeroberfläche, die eine Unteroberfläche anzeigen kann
    /// </summary>
    public interface ISubWindow : ISCMainWindow
    {
        /// <summary>
        /// Shows the given Page as a sub-surface within this editing window.
        /// </summary>
        void ShowSubSurface(Page x);
    }
}
