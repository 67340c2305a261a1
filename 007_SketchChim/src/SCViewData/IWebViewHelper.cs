/*
 * Wraps a web view: it loads HTML from a string and reads results or HTML. It also asynchronously
 * pushes map center, status, data points, marker changes and map switches.
 */
using System.Threading.Tasks;

namespace SketchChim.SCViewData
{
    public interface IWebViewHelper
    {
        void NavigateToString(string file);
        string GetResult();
        object GetHtml(string file);
        Task ChangeCenter(string param);
        Task NewStatus(string status);
        Task NewDataPoints(string param);
        Task NewMarkers(string param);
        Task RemoveMarkers(string param);
        Task ChangeMap(string map);
    }
}
