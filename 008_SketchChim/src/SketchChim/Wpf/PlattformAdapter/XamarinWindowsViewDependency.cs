/*
 * Takes all its behaviour from WindowsViewDependency and adds no members of its own.
 */
namespace SketchChim.Wpf.PlattformAdapter
{
    public class XamarinWindowsViewDependency : WindowsViewDependency
    {
    }
}
