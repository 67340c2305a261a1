using MDPlattformAdapter;
using BraneRa;
using Newtonsoft.Json;
using SketchChim.FileSync;
using SketchChim.Interfaces;
using SketchChim.Interfaces.ISCRecords;
using SketchChim.PlatformAdapter;
using SketchChim.Records;
using SketchChim.Records.Dummies;
using SketchChim.SCDrawables;
using SketchChim.SCDrawables.Paths;
using SketchChim.SCEngine;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;

//Add different data objects into the sketch.
namespace SketchChim.Menus
{
	/// <summary>
	/// Builds records from Template and tracks them in CreatedRecords, so back, cancel and finish
	/// act only on records made in this flow.
	/// </summary>
	public class SCMAddRecord : SCMAction, ISCRecordTemplate
	{

		[JsonIgnore]
		public ISCDummyRecord Template { get; set; }

		//generalized Drawind data: Start and endpoints are droppable and affect shapes
		[JsonIgnore]
		public bool PaintActive { get; set; }

		//collect the created records of this type. This tells us what created, what to erase while some records can automatically record
		//other records and these are not part of this list.
		[JsonIgnore]
		public List<ISCDrawRecord> CreatedRecords { get; set; }

		// delete all records that were created along the way so far.
		protected virtual void DeleteAll()
		{
			Markers = null;
			// Walks from the newest record to the oldest.
			for (int i = CreatedRecords.Count - 1; i >= 0; i--)
			{
				SketchChim.SCViewModel.SketchDataObjekt.Dbrh.DeleteRecord(CreatedRecords[i]);
			}
			PaintActive = false;
		}

		public virtual void AddRecordToTemplate(ISCDrawRecord rec)
		{
			CreatedRecords.Add(rec);
			DispatchRefresh();
		}

		//activated when a menu entry is pressed and this entry makes sure that all previously created data is removed and the data is deleted.
		public override bool DoOnCancel()
		{
			DeleteAll();
			// Drawables saved before the flow are put back into the owner's current-view container
			// after the created records are gone.
			if(SavedForCancel is List<ISCDrawable> list && list.Count>0)
            {
				((List<ISCDrawable>)SavedForCancel).ForEach(x => Owner?.CurrentViewProperty()?.GetContainer()?.AddToDrawables(x));
            }
			SavedForCancel = null;
			// Drops saved JSON records so a later cancel does not recover them.
			JsonRecordSaver.SavedRecords = null;
			return base.DoOnCancel();
		}

		public override bool DoOnClick(SCPoint point, SCSelection selection, ISCPaintedViewData paintedView, IVMViewBase vb, SCMenuEventParams menuParams)
		{
            bool ret = false;
            // Only placeable templates respond to clicks. The return value is false either way.
            if (Template is ISCPlaceableDummyRecord)
            {
                this.AddFromTemplate(point, paintedView, vb, menuParams);
				SketchChim.SCViewModel.SketchDataObjekt.Dbrh.MovingNecessary = true;
			}
			return ret;
		}

		public virtual ISCDrawRecord AddFromTemplate(SCPoint point, ISCPaintedViewData paintedView, IVMViewBase vb, SCMenuEventParams menuParams)
		{
			try
			{
				// The load type is FROMDB only around creating the record and InitRecord.
				// CreateFromTemplate runs after the pop.
				SketchChim.SCViewModel.SketchDataObjekt.Dbrh.PushLoadType(DataBaseRecordHolder.LoadingType.FROMDB);
				// The first click fixes Reference for the rest of the flow. Later clicks reuse it
				// until JumpOutOfMenu or DoOnFinish clears it.
				if (Reference == null) Reference = vb.GetReference(point);
				var rec = SCBaseDrawRecord.GetNewRecord(Template.GetType(), paintedView.ViewType);
				rec.InitRecord();
				SketchChim.SCViewModel.SketchDataObjekt.Dbrh.PopLoadType();
				rec.CreateFromTemplate(point, Reference, paintedView, Template.PropertyList());
				SketchChim.SCViewModel.SketchDataObjekt.Dbrh.Redraw = true;
				if (!menuParams.Handled)
				{
					menuParams.Stay = true;
					menuParams.goTo = SCViewData.MENUSWITCHER.DO_NOTHING;
					menuParams.Handled = true;
				}
				return rec;
			}
			catch (Exception e)
			{
				// Errors are logged and null is returned, so the caller gets no record.
				SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.Error);
				SketchChim.SCViewModel.SketchDataObjekt.Dbrh.PopLoadType();
				return null;
			}
		}

		/// <summary>
		/// Ends edit state on the newest record and starts a fresh list before the base clears
		/// Reference and Markers.
		/// </summary>
		public override void ResetMenu()
		{
			var rec = GetLastCreatedRecord();
			if (rec != null) rec.InBearbeitung = false;
			CreatedRecords = new List<ISCDrawRecord>();
			base.ResetMenu();
		}
		public virtual void ClearCreated()
		{
			CreatedRecords?.Clear();
			DispatchRefresh();
			return;
		}

		public SCMAddRecord(MENUACTIONID actionId, ISCActionMenu parent, string Name, SCFileInfo File, ISCDummyRecord rec) : base(actionId, parent, Name, File)
		{
			Template = rec;
			CreatedRecords = new List<ISCDrawRecord>();
		}

		/// <summary>
		/// No-op when nothing was created. Otherwise removes the newest record from the sketch and
		/// from the list.
		/// </summary>
		public virtual void DeleteLatest()
		{
			var rec = CreatedRecords.LastOrDefault();
			if (rec == null) return;
            SketchChim.SCViewModel.SketchDataObjekt.Dbrh.DeleteRecord(rec);
            CreatedRecords.Remove(rec);
        }

        /// <summary>
        /// Null when the list is empty.
        /// </summary>
        public ISCDrawRecord GetLastCreatedRecord()
		{
			if (CreatedRecords.Count <= 0) return null;
			return CreatedRecords[CreatedRecords.Count - 1];
		}

		public override void DoOnFinish(SCMenuEventParams menuParams)
		{
			foreach (var rec in this.CreatedRecords)
			{
				rec.InBearbeitung = false;
			}
			base.DoOnFinish(menuParams);
		}
	}
}
