using MDPlattformAdapter;
using Newtonsoft.Json;
using SketchChim.FileSync;
using SketchChim.Interfaces;
using SketchChim.Interfaces.ISCRecords;
using SketchChim.Records;
using SketchChim.Records.Dummies;
using SketchChim.SCDrawables;
using SketchChim.SCDrawables.Paths;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;
using SkiaSharp;
using System.Collections.Generic;

//Add a record while gettings a path as a mandatory argument.
namespace SketchChim.Menus
{
	public class SCMAddRecordsWithPath : SCMAddRecord, ISCMAddRecordPath
	{
		protected override void DeleteAll()
		{
			base.DeleteAll();
			Markers = null;
		}
		public override void AddRecordToTemplate(ISCDrawRecord rec)
		{
			base.AddRecordToTemplate(rec);
			// Markers are dropped after each added record, so the next path starts empty.
			this.ResetPaths();
		}

		//Vitally important: This function makes sure that we CAN use this menu again and again. In order to do this we must reset all information we stored along the way.
		//In this case this only affects the markers for the path we have drawn so far
		public virtual void ResetPaths()
		{
			Markers = null;
		}

		/// <summary>
		/// Back removes markers one at a time. Going from two markers to one also clears the lone
		/// start marker, leaving none. Only when no markers remain is the newest created record
		/// deleted.
		/// </summary>
		public override void DeleteLatest()
		{
			//if Markers==null then we have already used up all the markers and then we delete the last shape following the path
			if(Markers?.GetDrawables()?.Count>0)
			{
				Markers.RemoveDrawable(Markers.GetDrawables().Count - 1);
				if (Markers.GetDrawables().Count == 1) Markers.ClearDrawables(); //only markers to the end...
			}
			else
			{
				base.DeleteLatest();
			}
		}

		public List<SCPoint> GetCreatedPath()
        {
			// Null while no marker container exists. SCMAddZeichnung treats null as "no stroke
			// started yet".
			return Markers?.GetPath(out ISCPathTraceable _);
		}

		public SCMAddRecordsWithPath(MENUACTIONID actionID, ISCActionMenu parent, string Name, SCFileInfo File, ISCDummyRecord rec) : base(actionID, parent, Name, File, rec)
		{
		}
	}
}
