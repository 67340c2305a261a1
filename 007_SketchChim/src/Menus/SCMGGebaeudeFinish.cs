using SketchChim.SCEngine;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;
using BraneRa;
using SketchChim.FileSync;
using SkiaSharp;

namespace SketchChim.Menus
{
    /// <summary>
    /// Copy Datacorners of selected building to template and TempOSMData
    /// </summary>

    public class SCMGGebaeudeFinish : SCMenuFinish
    {
        /// <summary>
        /// Gebaeudegrundrisspath should be building corners
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="differentName"></param>
        public SCMGGebaeudeFinish(ISCActionMenu parent, string differentName = null) : base(parent, differentName)
        {
            // Starts disabled; only IsExecutable turns it on.
            IsEnabled = false;
        }

        /// <summary>
        /// only enabled if building found on click
        /// </summary>
        /// <returns></returns>
        public override bool IsExecutable()
        {
            // Enabled only once Markers exists and its path has at least one point. While the
            // download runs, or when it found nothing, Markers is null.
            IsEnabled = (Parent.Markers != null && Parent.Markers.GetPath(out _).Count > 0);
            return (bool)IsEnabled;
        }
    }
}
