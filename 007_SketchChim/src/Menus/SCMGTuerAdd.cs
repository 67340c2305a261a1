using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MDPlattformAdapter;
using SketchChim.Records;
using SketchChim.FileSync;
using SketchChim.SCDrawables;
using SketchChim.SCDrawables.Paths;
using SketchChim.SCEngine;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;
using SkiaSharp;
using BraneRa;
using System.Runtime.CompilerServices;

namespace SketchChim.Menus
{
    /// <summary>
    /// Special Menu for adding a house entrance to a building
    /// </summary>
    public class SCMGTuerAdd : SCMAddRecordsWithPath
    {
        public override bool IsExecutable()
        {
            // Enabled as soon as at least one building exists in the sketch.
            IsEnabled = SketchDataObjekt.GetRecordsAsList().OfType<SCGebaeudeRecord>()?.Count() > 0;
            return (bool)IsEnabled;
        }

        public SCMGTuerAdd(ISCActionMenu parent) : base(MENUACTIONID.ADD_TUER, parent, "Hauseingang", new SCFileInfo(FILETYPE.FROMRESOURCES, "Entry.png"), new SCDummyTuerRecord())
        {
            InnerMenus = new List<ISCVisibleMenu>()
            {
                // info
                new SCMInfoText(this, "Wählen Sie einen Punkt, wo sich die Tür befinden soll.", new SCFileInfo(FILETYPE.FROMRESOURCES, "Info.png")),
                // abort
                new SCMCancel(this),
                // back
                new SCMAddRecordBack(this),
                // finished
                new SCMDachfirstAddFinish(this)
            };
        }

        /// <summary>
        /// To cancel walldistance at editing
        /// </summary>
        /// <param name="iar"></param>
        /// <param name="menuParams"></param>
        /// <returns></returns>
        public override async Task<bool> DoOnSelect( IAlertReceiver iar, SCMenuEventParams menuParams)
        {
            // New record oscilliert, hier muß enable aufgerufen werden
            menuParams.InSeriousAction = true;
            menuParams.goTo = MENUSWITCHER.SHOW_SUBMENUS;
            PaintActive = true;
            menuParams.Handled = true;
            return await base.DoOnSelect(iar, menuParams);
        }

        /// <summary>
        /// Create the entrance at the clicked point
        /// </summary>
        /// <param name="point"></param>
        /// <param name="selection"></param>
        /// <param name="paintedView"></param>
        /// <param name="vb"></param>
        public override bool  DoOnClick(SCPoint point, SCSelection selection, ISCPaintedViewData paintedView, IVMViewBase vb, SCMenuEventParams menuParams)
        {
            // CreateEntry's result is dropped; a click here always reports false.
            _= CreateEntry(point, selection, vb, menuParams);
            return false;
        }       

        public bool CreateEntry(SCPoint point, SCSelection selection, IVMViewBase vb, SCMenuEventParams menuParams)
        {
            try
            {
                ISCDrawRecord gebaeude =  Owner;
                var shown = SketchDataObjekt.Dbrh.GrundrissView.GetShownRecordOfType<SCGrundrissHintergrund>();

                // FROMDB is in effect only while the constructor runs; InitRecord runs after the
                // pop.
                SketchDataObjekt.Dbrh.PushLoadType(DataBaseRecordHolder.LoadingType.FROMDB);

                // Make new record
                var newRecord = new SCTuerRecord(false);
                SketchDataObjekt.Dbrh.PopLoadType();
                newRecord.InitRecord();
                newRecord.DuringRefresh = true;
                newRecord.GetPicker("Gebäude").Value = gebaeude.GetProperty("Bezeichnung").Value;
                newRecord.DuringRefresh = false;
                selection.SelectedRecord = newRecord; 

                // we set values according to editing foreground view so we create "edit paths" and load these values to 
                // final paths later
                var grundriss = gebaeude.GrundrissVP;
                // The tap is mapped back through the building's final matrix into the same
                // coordinates as its ground-plan path.
                var realpoint = gebaeude.GetInversePoint(point, null, MATRIXTYPE.FINAL);
                if (realpoint == null)
                {
                    return false;
                }
                if (grundriss == null)
                {
                    return false;
                }
                var path = gebaeude.GetPath(ViewType.Grundriss, out _);

                // The door goes on the nearest wall of the building's path. Each pair of
                // neighbouring corners is one wall, and the edge from the last corner back to the
                // first is tested as well.
                if (path == null) return false;
                double? distance = null;
                SCPoint ap1 = null;
                SCPoint ap2 = null;
                // walk through connections step by step
                for (int i = 0; i < path.Count; i++)
                {
                    SCPoint p1 = path[i];
                    SCPoint p2 = path[(i + 1) % path.Count];

                    double? distnew = GeometryHelper.PointToSegmentDistance(realpoint, p1, p2);

                    // The first wall is always taken. A later wall wins only when strictly closer,
                    // so among equal distances the earlier wall is kept, and a null distance never
                    // replaces one.
                    if (distance != null && !(distnew < distance))
                    {
                        continue;
                    }
                    else
                    {
                        distance = distnew;
                        ap1 = p1; ap2 = p2;
                    }
                }
                // found nearest ap1 -> ap2
                GeometryHelper.ClosestPointToSegment(realpoint, ap1, ap2, out float? relPosition);
                newRecord.SetPoints(ap1, ap2, (float)relPosition);

                // The new door, now the selected record, is what goes into the template.
                AddRecordToTemplate(selection.SelectedRecord);

                if (!menuParams.Handled)
                {
                    menuParams.goTo = MENUSWITCHER.DO_NOTHING;
                    menuParams.Handled = true;
                }

                return true;
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error, null);
                // On failure the event is marked unhandled again, even if an earlier handler had
                // claimed it.
                menuParams.Handled = false;
            }
            return false;
        }
    }
}
