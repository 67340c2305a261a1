/*
 * Adds roof ridge records to the floor plan, one ridge per pair of clicks, while a building
 * exists. Selecting the menu with its dummy template arms painting and opens the submenus. Each
 * DoOnClick goes through CreateRidge. The first click of a pair creates, selects and marks a new
 * ridge record. The second click copies the collected path into that record, adds it to the
 * template and clears the path for the next ridge. On finish, the click markers of the created
 * records are removed and the view is reloaded.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using MDPlattformAdapter;
using BraneRa;
using Newtonsoft.Json;
using SketchChim.FileSync;
using SketchChim.PlatformAdapter;
using SketchChim.Records;
using SketchChim.SCDrawables;
using SketchChim.SCDrawables.Paths;
using SketchChim.SCEngine;
using SketchChim.SCProperties;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;
using SkiaSharp;
using Xamarin.Forms;

namespace SketchChim.Menus
{
    public class SCMDachfirstAdd : SCMAddRecordsWithPath
    {


        #region Constructor
        public SCMDachfirstAdd(ISCActionMenu parent) : base(MENUACTIONID.ADD_DACHFIRST, parent, "Dachfirst", new FileSync.SCFileInfo(FILETYPE.FROMRESOURCES, "Ridge.png"), new SCDummyDachfirstRecord())
        {
            // The submenus shown while adding are an info text that CreateRidge rewrites after
            // each click, Cancel, a Back step that also counts created records, and Finish.
            InnerMenus = new List<ISCVisibleMenu>() { new SCMInfoText(this, "Wählen Sie einen Punkt, wo der Dachfirst starten soll.", new FileSync.SCFileInfo(FILETYPE.FROMRESOURCES, "Info.png")), new SCMCancel(this),
                                                    new SCMDachfirstAddBack(this), new SCMDachfirstAddFinish(this)};

        }
        #endregion

        #region Inherited from SCMAddRecordsWithPath

        public override bool IsExecutable()
        {
            var records = SketchDataObjekt.GetRecordsAsList().OfType<SCGebaeudeRecord>();
            // Ridges need a building, so the menu is enabled only when at least one building
            // record is present.
            IsEnabled = records != null && records.Count() > 0;
            return (bool)IsEnabled;
        }

        public override void DoOnFinish(SCMenuEventParams menuParams)
        {
            foreach (var rec in CreatedRecords)
            {
                // The markers from the two-click flow sit on each record's floor plan view, so
                // they are cleared before the paths are reset and the view is repainted.
                rec?.GrundrissVP.ClearDrawables<SCCClickmarker>();
            }

            ResetPaths();

            SCViewModel.VMMain.TemplView.ReloadAndRepaint();
            base.DoOnFinish(menuParams);
        }

        /// <summary> DoOnSelect
        /// This function is called when this menu item is selected.
        /// </summary>
        /// <returns> this is a task that returns when completed.
        ///</returns>
        public async override Task<bool> DoOnSelect(IAlertReceiver iar, SCMenuEventParams menuParams)
        {
            // Only the dummy template arms painting, and PaintActive gates CreateRidge, so without
            // it clicks create nothing.
            if (Template is SCDummyDachfirstRecord)
            {
                menuParams.InSeriousAction = true;
                menuParams.goTo = MENUSWITCHER.SHOW_SUBMENUS;
                PaintActive = true;
                menuParams.Handled = true;
            }
            return await base.DoOnSelect(iar, menuParams);
        }

        protected override void DetermineSeriousAction()
        {
            SCViewModel.VMMain.SeriousAction.SetValue(true);
        }

        public override bool DoOnClick(SCPoint point, SCSelection selection, ISCPaintedViewData paintedView, IVMViewBase vb, SCMenuEventParams menuParams)
        {
            // CreateRidge returns the record only on the first click of a pair; it returns null on
            // the second click or when painting is off. So the building picker is set once per
            // ridge, to the parent menu's owner.
            SCDachfirstRecord rec = CreateRidge(point, selection, paintedView, vb, menuParams);
            if (rec != null)
            {
                rec.GetPicker("Gebäude")?.SetChosenRec(Parent?.Owner, "Bezeichnung");
            }
            return false;
        }


        #endregion

        #region Outsourced functionalities

        private SCDachfirstRecord CreateRidge(SCPoint point, SCSelection selection, ISCPaintedViewData paintedView, IVMViewBase vb, SCMenuEventParams menuParams)
        {
            if (PaintActive)
            {
                // Try to get the main reference for the creation of records
                if (Reference == null)
                {
                    // A floor plan background record is preferred as the reference; the record
                    // under the clicked point is asked for only when no such record exists.
                    Reference = (SCGrundrissHintergrund)SketchDataObjekt.GetRecordsAsList().FirstOrDefault(x => x is SCGrundrissHintergrund);
                }
                if(Reference == null)
                {
                    Reference = vb.GetReference(point);
                }

                // Reset DatabaseHolder to store new record in DB (if persistent Data is needed)
                SketchDataObjekt.Dbrh.PopLoadType();

                // Bring point into relative position without graphic zoom
                paintedView.InitialMatrix.TryInvert(out SKMatrix inverse);

                SCPoint absolute = null;
                // The inverted initial matrix maps the screen point back to unzoomed sketch
                // coordinates, so marker positions do not depend on the current zoom.
                absolute = new SCPoint(inverse.MapPoint(point.GetSKP()));

                // Create final record
                SCDachfirstRecord rec = null;
                List<SCPoint> path = GetCreatedPath();
                // An empty or missing path means this is the first click of a pair.
                if (path == null || path.Count() <= 0)
                {
                    // The FROMDB load type is pushed only around the constructor and popped right
                    // after, so InitRecord runs under the previous load type.
                    SketchDataObjekt.Dbrh.PushLoadType(DataBaseRecordHolder.LoadingType.FROMDB);
                    rec = new SCDachfirstRecord(false);
                    SketchDataObjekt.Dbrh.PopLoadType();
                    rec.InitRecord();
                    selection.SelectedRecord = rec;
                    CreateMarkerCircle(absolute, rec, ViewType.Grundriss);
                    var ibox = GetInfo();
                    if (ibox != null)
                    {
                        ibox.ChangeText("Wählen Sie einen zweiten Punkt, wo der Dachfirst enden soll.", SCViewModel.VMMain.TemplView);
                        SCViewModel.VMMain.TemplView.ReloadAndRepaint();
                    }
                }
                else
                {
                    // On the second click, the end marker is placed on the record selected at the
                    // first click. ToList gives the record its own copy of the path before
                    // ResetPaths empties the collected points for the next ridge.
                    CreateMarkerCircle(absolute, selection.SelectedRecord, ViewType.Grundriss);
                    ((SCDachfirstRecord)selection.SelectedRecord).SetPath(GetCreatedPath().ToList());
                    ResetPaths();
                    var ibox = GetInfo();
                    if (ibox != null)
                    {
                        ibox.ChangeText("Wählen Sie einen Punkt, wo der nächste Dachfirst starten soll.", SCViewModel.VMMain.TemplView);
                        SCViewModel.VMMain.TemplView.ReloadAndRepaint();
                    }
                    AddRecordToTemplate(selection.SelectedRecord);
                    // Clearing Reference makes the next ridge look up its reference again.
                    Reference = null;
                }
                

                SketchDataObjekt.Dbrh.Redraw = true;

                // Navigation is set here only if nothing earlier claimed the event, which keeps
                // the user in this menu for further clicks.
                if (!menuParams.Handled)
                {
                    menuParams.goTo = MENUSWITCHER.DO_NOTHING;
                    menuParams.Handled = true;
                }

                return rec;
            }
            return null;
        }
        #endregion

    }
}
