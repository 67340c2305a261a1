/*
 * A property view with an optional id that refreshes or reloads a configuration.
 */
using SketchChim.SCProperties;

namespace SketchChim.SCViewData
{
    public interface ISCPropertyViewData
    {
        PropViewId? PropViewID { get; }
        void Refresh();
        void RefreshConfiguration(SCPropertiesConfiguration scpc);
    }
}
