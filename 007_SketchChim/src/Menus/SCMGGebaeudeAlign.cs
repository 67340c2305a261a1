/*
 * Rotates the sketch so that a clicked building edge sets the direction, by writing the north
 * arrow record's Rotation property. Selecting the menu saves the current rotation for Cancel and
 * blocks use while the compass is fixed. It also places markers at the building's center path
 * points. Each click then runs Align through DoOnClick, and Finish fixes the compass. Repeated
 * clicks on the same edge add 180 each time, tracked through previousLine and additional.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MDPlattformAdapter;
using BraneRa;
using Newtonsoft.Json;
using SketchChim.FileSync;
using SketchChim.PlatformAdapter;
using SketchChim.Records;
using SketchChim.SCDrawables;
using SketchChim.SCDrawables.Paths;
using SketchChim.SCProperties;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;
using SkiaSharp;
using Xamarin.Forms;

namespace SketchChim.Menus
{
    public class SCMGGebaeudeAlign : SCMFanOut
    {
        /// <summary>
        /// Holds the painted view only while DoOnClick runs.
        /// </summary>
        ISCPaintedViewData pvd;

        /// <summary>
        /// Nearest edge point found on the previous click; the next click compares against it to
        /// detect a repeat on the same edge.
        /// </summary>
        SCPoint previousLine;
        /// <summary>
        /// Extra offset added to the edge angle: 0 on a new edge, and raised by 180 on each
        /// repeated click of the same edge.
        /// </summary>
        float additional = 0;

        #region Outsourced functionalities
        void Align(SCPoint skp, IVMViewBase vb, SCMenuEventParams menuParams)
        {
            try
            {

                // Raised before the edge is known; the checks below reset it to 0 unless the
                // nearest point equals previousLine. Example: a first click gives 0, so the
                // rotation is -result. Clicking the same edge again gives -result + 180, and a
                // third time gives -result + 360.
                additional += 180;

                // The menu's owner building is the reference; the record under the click is used
                // only when there is no owner.
                Reference = Owner;

                Reference = Reference ?? vb.GetReference(skp);

                List<SCPoint> path = Reference.GetPath(ViewType.Grundriss, out ISCPathTraceable marker1);
                // The click is mapped back through the path tracer's final matrix before the
                // nearest edge is searched.
                SCPoint inverse = marker1.GetInversePoint(skp, MATRIXTYPE.FINAL); 
  
                if (inverse == null)
                    return;

                if (path == null)
                    return;

                var result = GeometryHelper.CalcFocusAndRotation(inverse, path, 50, out SCPoint neary);
                if (neary != null && previousLine != null)
                {
                    if (previousLine.X != neary.X || previousLine.Y != neary.Y)
                    {
                        additional = 0;
                    }
                }
                else
                {
                    additional = 0;
                }
                if (result.HasValue)
                {
                    // The rotation is set as an absolute value, not added. previousLine is updated
                    // only when an angle was found.
                    GlobalRotation((float)-result + additional, true);
                    previousLine = neary;
                }

            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.ERROR);
            }
        }
        #endregion

        protected override void DetermineSeriousAction()
        {
            SCViewModel.VMMain.SeriousAction.SetValue(true);
        }

        public SCMGGebaeudeAlign(ISCActionMenu parent, string Name, FileSync.SCFileInfo File) : base(MENUACTIONID.ALIGN, parent, Name, File)
        {
            InnerMenus = new List<ISCVisibleMenu>() { new SCMInfoText(this, "Klicken/Tippen Sie auf eine Kante eines Gebäudes um die Ansicht an dieser Kante auszurichten.", new FileSync.SCFileInfo(FILETYPE.FROMRESOURCES, "Info.png")),
                                                    new SCMCancel(this), new SCMenuFinish(this) };
        }

        public override void DoOnFinish(SCMenuEventParams menuParams)
        {
            try
            {
                // Finishing marks the first compass record as Fixiert, which DoOnSelect then
                // checks to block further aligning.
                var record = SketchDataObjekt.Dbrh?.GetRecordsOfType(StaticPropInfo.REC_NORD)?.FirstOrDefault();
                if (record != null)
                {
                    record.GetProperty("Fixiert").Value = true;
                }
                base.DoOnFinish(menuParams);
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.ERROR);
            }
        }

        public override bool DoOnCancel()
        {
            try
            {
                if (SavedForCancel != null)
                {
                    // Only a float saved by DoOnSelect restores the rotation; anything else
                    // returns false.
                    if (SavedForCancel is float angle)
                    {
                        GlobalRotation(angle, true);
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.ERROR);
            }
            return false;
        }

        public override void ResetMenu()
        {
            try
            {
                if (Owner !=null)
                {
                    // Markers are turned off only for building owners. previousLine is cleared so
                    // the next session starts without a repeated-edge offset.
                    var owner = Owner as SCGebaeudeRecord;
                    if (owner != null)
                    {
                        owner.DisableAllMarkers();
                        Markers = null;
                    }
                }
                previousLine = null;
                base.ResetMenu();
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.ERROR);
            }
        }

        public async override Task<bool> DoOnSelect(IAlertReceiver iar, SCMenuEventParams menuParams)
        {
            try
            {
                var record = SketchDataObjekt.Dbrh?.GetRecordsOfType(StaticPropInfo.REC_NORD)?.FirstOrDefault();
                // A fixed compass ends the menu at once: a toast explains why, the saved rotation
                // is restored, the menu is reset, navigation goes up, and base.DoOnSelect is
                // skipped. A null Fixiert value makes the cast throw; that is logged and normal
                // selection continues.
                if(record !=null && (bool)record.GetProperty("Fixiert").Value)
                {
                    DependencyService.Get<IViewDependency>().ToastMessage(null, "Deaktivieren Sie zuerst 'Fixiert' bei den Eigenschaften des Kompasses um diese Funktion nutzen zu können.", ToastDuration.Long);
                    DoOnCancel();
                    ResetMenu();
                    menuParams.goTo = MENUSWITCHER.GO_UP;
                    return false;
                }

                if (Owner != null)
                {
                    // Do this menu's functions:
                    var owner = Owner as SCGebaeudeRecord;
                    if (owner != null)
                    {
                        // The rotation at entry is kept so that DoOnCancel can set it back.
                        SavedForCancel = GetGlobalRotation();
                        owner.DisableAllMarkers();
                        Markers = null;

                        // The corner markers are replaced by markers at the building outline's
                        // center path points, created in the floor plan view type.
                        foreach (SCPoint p in GeometryHelper.GetCenterPathPoints(owner.GetPath(out var marker1)))
                        {
                            CreateMarkerCircle(p, owner, SketchDataObjekt.Dbrh.GrundrissView.ViewType);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.ERROR);
            }

            return  await base.DoOnSelect(iar, menuParams);
        }

        public override bool DoOnClick(SCPoint point, SCSelection selection, ISCPaintedViewData paintedView, IVMViewBase vb, SCMenuEventParams menuParams)
        {
            pvd = paintedView;
            Align(point, vb, menuParams);
            if (pvd != null)
            {
                // Rotating moves everything, so bounding boxes are marked stale and a redraw is
                // requested.
                pvd.BoundingBoxesCorrect = false;
                pvd = null;
                SketchDataObjekt.Dbrh.Redraw = true;
            }

            menuParams.Handled = true;
            return false;
        }

        public void GlobalRotation(float alpha, bool total = false)
        {
            try
            {
                var record = SketchDataObjekt.GetRecordsAsList().FirstOrDefault(x => x is SCNorthArrowRecord)?.GetProperty("Rotation");
                if ( record != null)
                {
                    // With total the value is replaced; otherwise alpha is added. For example,
                    // with Rotation 30 and alpha 15 the result is 15 or 45.
                    record.Value = total? alpha: (float)record.Value + alpha;
                }


            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.ERROR);
            }
        }

        protected float GetGlobalRotation()
        {
            try
            {
                var record = SketchDataObjekt.GetRecordsAsList().FirstOrDefault(x => x is SCNorthArrowRecord)?.GetProperty("Rotation");
                if (record != null)
                {
                    return (float)record.Value;
                }

            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.ERROR);
            }
            // Returns 0 when there is no north arrow or reading the value fails.
            return 0;
        }

    }
}
