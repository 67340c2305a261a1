/*
 * Adds records drawn along a path of click markers and refreshes the menu whenever markers or
 * paths change. Stepping back here removes markers only and never deletes a created record. Each
 * refresh marks the latest created record as InBearbeitung and then repaints the templates view.
 */
using MDPlattformAdapter;
using SketchChim.FileSync;
using SketchChim.Interfaces;
using SketchChim.Interfaces.ISCRecords;
using SketchChim.PlatformAdapter;
using SketchChim.Records;
using SketchChim.Records.Dummies;
using SketchChim.SCDrawables;
using SketchChim.SCDrawables.Paths;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;
using SkiaSharp;

//Add a record while gettings a path as a mandatory argument.
namespace SketchChim.Menus
{
    public class SCMAddRecordWithPaths : SCMAddRecordsWithPath
    {
		public override void ClearCreated()
		{
            Markers?.ClearDrawables();
            base.ClearCreated();
        }

		public override SCCircle CreateMarkerCircle(SCPoint np, ISCDrawRecord refrec, ViewType vt)
        {
            var ret = base.CreateMarkerCircle(np, refrec, vt);
            DispatchRefresh(); //Jetzt muessen wir Dispatchen den Rest erledigt manuell
            return ret;
        }

		public override void DeleteLatest()
		{
			//remove last marker...
			if (Markers?.GetDrawables()?.Count > 0)
			{
				Markers.RemoveDrawable(Markers.GetDrawables().Count - 1);
                // Example: with three markers, one step back leaves two. A second step leaves one,
                // and that marker is cleared at once, so the container never keeps a lone marker.
                if(Markers.GetDrawables().Count==1)Markers.ClearDrawables(); //only markers to the end...
            }
		}

		public override void ResetPaths()
		{
			base.ResetPaths();
			DispatchRefresh();
		}

		protected override void Refresh()
        {
			// With no created records, rec is null and only the repaint happens.
			if(Template !=null)
            {
				var rec = GetLastCreatedRecord();
				if (rec != null) rec.InBearbeitung = true;
			}
			this.tv.ReloadAndRepaint();
		}
		public SCMAddRecordWithPaths(MENUACTIONID actionId, ISCActionMenu parent, string Name, SCFileInfo File, ISCDummyRecord rec) : base(actionId, parent, Name, File, rec)
        {
        }
	}
}
