/*
 * Lets the user redraw an existing building's ground plan by tapping new corners on the
 * background. On select, it passes the building and its linked Dachfirst and Tuer records to
 * JsonRecordSaver. It then clears the building's markers, path, click markers and local
 * transformation, and stores the current Rotation before setting it to 0. Each click maps the
 * tapped point into ground-plan coordinates, runs the angle helpers against the last two corners
 * and adds a marker circle. Finish re-centres the path on its corner average, cancel restores the
 * stored rotation, and ResetMenu stops painting, removes markers and leaves the menu.
 */
using SketchChim.FileSync;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using SkiaSharp;
using SketchChim.Records;
using SketchChim.SCViewData;
using SketchChim.SCDrawables;
using SketchChim.SCDrawables.Paths;
using SketchChim.SCViewModel;
using SketchChim.Transformations;
using SketchChim.SCEngine;
using SketchChim.PlatformAdapter;
using MDPlattformAdapter;
using BraneRa;
using System.Runtime.CompilerServices;

namespace SketchChim.Menus
{
    /// <summary>
    /// Menu for redrawing existing building
    /// </summary>
    public class SCMGGebaeudeRedraw : SCMAddRecordsWithPath
    {
        /// <summary>
        /// Holds the building's Rotation captured in DoOnSelect just before it is set to 0. Only
        /// DoOnCancel writes it back; finishing keeps rotation 0.
        /// </summary>
        private float savedRotation = 0;

        /// <summary>
        /// Paint Records "by hand", if clicked on background
        /// </summary>
        /// <param name="clicked"></param>
        /// <param name="menuParams"></param>
        /// <returns></returns>
        private bool RepaintBuilding(SCPoint clicked, SCMenuEventParams menuParams)
        {
            // Returns false when there is no owner. Otherwise it returns CreateGroundplan's
            // result, or true if an exception was logged.
            try
            {
                if (Owner == null)
                {
                    return false;
                }

                return CreateGroundplan(clicked, menuParams);
                
             }
             catch (Exception ex)
             {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error, null);
             }
             return true;
        }

        /// <summary>
        /// Create Polygon of selected datapoints on click
        /// </summary>
        private bool CreateGroundplan(SCPoint point, SCMenuEventParams menuParams)
        {
            try
            {
                // Corners are added only while PaintActive, which Clear sets during selection.
                // Otherwise the method returns false.
                if (PaintActive)
                {
                   
                    // If no created path exists yet, ResetPaths runs first so there is a path for
                    // the new corner.
                    if (GetCreatedPath() == null)
                    {
                        ResetPaths();
                    }
                    // Assumes the last created record is an SCGebaeudeRecord. Any other type
                    // throws here, which is logged, and the method returns false.
                    SCGebaeudeRecord owner = (SCGebaeudeRecord)GetLastCreatedRecord();
                    //  paint dot on hintergrund for each point
                    if (Reference == null)
                    {
                        // The background record is looked up only once and then reused on later
                        // clicks.
                        Reference = (SCGrundrissHintergrund)SketchDataObjekt.GetRecordsAsList().FirstOrDefault(x => x is SCGrundrissHintergrund);
                    }
                    // The click arrives in screen space. Mapping it through the inverse of the
                    // ground-plan view's initial matrix gives ground-plan coordinates for the
                    // corner.
                    SketchDataObjekt.Dbrh.GrundrissView.InitialMatrix.TryInvert(out SKMatrix invertedMatrix);
                    SCPoint asPoint = new SCPoint(invertedMatrix.MapPoint(point.GetSKP()));
                    if (asPoint != null)
                    {
                        List<SCPoint> gps = GetCreatedPath();
                        // With two or more corners, the new point is first tested by the
                        // right-angle helper with tolerance 15. Only if that returns false is the
                        // straight-line helper tried, with tolerance 5, and its result is ignored.
                        if (gps?.Count >= 2)
                        {
                            SCPoint actual = gps[gps.Count - 1];
                            SCPoint prevous = gps[gps.Count - 2];
                            if (!GeometryHelper.ShouldBeRightAngle(gps[gps.Count - 2], actual, asPoint, 15))
                            {
                                // Prüfe gerade Linie
                                GeometryHelper.ShouldBeStraightAngle(prevous, actual, asPoint, 5);
                            }
                        }
                        // ReconstructRequested makes the building rebuild its ground-plan polygon
                        // with the new marker.
                        CreateMarkerCircle(asPoint, owner, SketchDataObjekt.Dbrh.GrundrissView.ViewType);
                        owner.GrundrissVP.ReconstructRequested = true;                        
                        return true;
                    }           
                }
               
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error, null);
            }
            return false;
        }

        /// <summary>
        /// Order matters: marker drawables are cleared before the reference is dropped. The path is
        /// then replaced by an empty list, click markers are cleared and the local transformation
        /// is reset. Finally PaintActive and InBearbeitung are set so that clicks start adding
        /// corners. The path is cast to SCPath, and any other type throws and is logged.
        /// </summary>
        private void Clear(SCGebaeudeRecord geb)
        {
            try
            {
                // first delete corner markers
                geb.Markers?.ClearDrawables();
                geb.Markers = null;
                // And after that reset
                var lokalTrans = (ISCTransformationDictionary)geb.GetTransformation(ViewType.Grundriss);
                geb.GetPath(ViewType.Grundriss, out ISCPathTraceable actPath);
                ((SCPath)actPath).SetPath(new List<SCPoint>());
                // clear clickmarker
                SketchDataObjekt.Dbrh.ClearClickmarker();
                // The new local transformation has translation (0,0) and rotation 0, so the new
                // corners are placed without the building's previous offset.
                lokalTrans.SetLokalTransformation(new SCTransRotScale(new SCTranslation(0f, 0f, false, TRANSFORMATIONORDER.STANDARD), new SCRotation(0f, false, null, TRANSFORMATIONORDER.STANDARD), null, TRANSFORMATIONORDER.STANDARD), geb.GetDummyPropInfoType());
                PaintActive = true;
                geb.InBearbeitung = true;
                geb.GrundrissVP.ReconstructRequested = true;
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.Error, null);
            }
        }

        protected override void DetermineSeriousAction()
        {
            VMMain.SeriousAction.SetValue(true);
        }

        protected override void DeleteAll()
        {
            Markers = null;
            PaintActive = false;
        }

        /// <summary>
        /// Submenus in order are info, cancel, back and finish. Finish is enabled only while
        /// Markers holds a non-empty path.
        /// </summary>
        public SCMGGebaeudeRedraw(ISCActionMenu parent) : base(MENUACTIONID.REDRAW_GEBAUEDE, parent, "Grundriss neu zeichnen", new SCFileInfo(FILETYPE.FROMRESOURCES, "Groundplan.png"), null)
        {
            InnerMenus = new List<ISCVisibleMenu>()
            {
                // Info
                new SCMInfoText(this, "Machen Sie neue Eckpunkte für das Gebäude indem Sie auf den Hintergrund tippen.", new SCFileInfo(FILETYPE.FROMRESOURCES, "Info.png")),
                // abort
                new SCMGebaeudeCancel(this),               
                // Back
                new SCMGebaeudeBack(this),
                // finished
                new SCMGGebaeudeFinish(this)
            };
        }

        public override void Init(ISCDrawRecord owner)
        {
            base.Init(owner);
        }

        public override void DoOnFinish(SCMenuEventParams menuParams)
        {
            try
            {
                // A null or empty path skips the re-centring, but base.DoOnFinish still runs at
                // the end.
                var erpath = Owner.GetPath(ViewType.Current, out _);
                if (erpath != null && erpath.Count > 0)
                {
                    // The last corner is mapped forward through the initial matrix.
                    // CreateGroundplan maps it back through the inverse, so one more marker is
                    // created at that corner's position.
                    CreateGroundplan(new SCPoint(SketchDataObjekt.Dbrh.GrundrissView.InitialMatrix.MapPoint(erpath.Last<SCPoint>().GetSKP())), menuParams);
                    // center record to its marker centers average, corners belonging to this record stay
                    // on center average as well
                    var averageX = erpath.Sum<SCPoint>(x => x.X) / erpath.Count();
                    var averageY = erpath.Sum<SCPoint>(x => x.Y) / erpath.Count();
                    Owner.AddToLokalTranslation(new SCPoint(averageX, averageY));
                    foreach (var p in erpath) //Path
                    {
                        p.X -= averageX;
                        p.Y -= averageY;
                    }
                    // After the paths are reset, the container's fill is set from the
                    // "Transparente Füllung" property, replacing the transparent fill forced in
                    // DoOnSelect.
                    ResetPaths();
                 SCGebaeudeRecord owner = (SCGebaeudeRecord)GetLastCreatedRecord();
                    if(owner?.GetProperty("Transparente Füllung")!= null)
                    {
                        ((SCCGGebaeude)owner.GrundrissVP?.GetContainer()).SetTransparentColor((bool)owner.GetProperty("Transparente Füllung").Value);
                    }
                }
             }
             catch (Exception ex)
             {
                 // Errors are logged, and base.DoOnFinish still runs.
                 SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error, null);
             }
             base.DoOnFinish(menuParams);
        }

        /// <summary>
        /// Erase Polygon on cancel
        /// </summary>
        public override bool DoOnCancel()
        {
            if (Owner != null)
            {
                // Writes back the rotation stored in DoOnSelect, undoing the zeroing done there.
                Owner.GetProperty("Rotation").Value = savedRotation;
            }
            return base.DoOnCancel();
        }

        /// <summary>
        /// enable editing redraw, nothing scary is happening until finished
        /// </summary>
        /// <param name="iar"></param>
        /// <param name="menuParams"></param>
        /// <returns></returns>
        public override async Task<bool> DoOnSelect(IAlertReceiver iar, SCMenuEventParams menuParams)
        {
            try
            {
                // Gebäude suchen und hiden für diesen menuvorgang
                if (Owner != null)
                {
                    if (Owner is SCGebaeudeRecord geb)
                    {
                        // Template Gebaeude eintragen
                        AddRecordToTemplate(Owner);
                        // Hole alle geordneten Records von einem geeigneten Geschoss - dieses wird dann gebloggt
                        List<ISCDrawRecord> RecordsToSave = new List<ISCDrawRecord>()
                        {
                            geb
                        };
                        // Adds every Dachfirst and Tuer record whose "Gebäude" picker points to
                        // this owner. These are saved together with the building.
                        RecordsToSave.AddRange(SketchDataObjekt.GetRecordsAsList().Where(x => (x is SCDachfirstRecord || x is SCTuerRecord) && x.GetPicker("Gebäude").GetChosenRec(true) == Owner) );

                        // The records are saved before Clear empties the building's path and
                        // transformation, so the saved set holds the state from before the redraw.
                        JsonRecordSaver.SaveRecords(RecordsToSave);
                        
                        // Blocke Gebaeude zum parametrieren, sonst klappt nicht nachher die Gebaeude Darstellung  --> nur wenn boolean
                        Clear(geb);
                        // hide Dachfirst/Desozialten
                        foreach (var dr in RecordsToSave.Where(x => (x is SCDachfirstRecord|| x is SCTuerRecord)).ToList())
                        {
                            // Only the linked Dachfirst and Tuer records are passed to SetInView;
                            // the building itself is not.
                            dr.SetInView(ViewType.Grundriss, true, true);
                        }

                        if (!menuParams.Handled)
                        {
                            menuParams.goTo = MENUSWITCHER.SHOW_SUBMENUS;
                            menuParams.Handled = true;
                        }
                        ((SCCGGebaeude)geb.GrundrissVP?.GetContainer()).SetTransparentColor(true);
                        ((SCCGGebaeude)geb.GrundrissVP?.GetContainer()).ResetLokalTransformations();
                        // The rotation is read with Convert.ToSingle before it is zeroed, so
                        // cancel can restore it. Redrawing then happens in unrotated coordinates.
                        savedRotation = Convert.ToSingle(geb.GetProperty("Rotation").Value);
                        geb.GetProperty("Rotation").Value = 0f;
                    }
                }
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error, null);
            }
            return await base.DoOnSelect(iar, menuParams);
        }

        /// <summary>
        /// manage click of clickmarker
        /// </summary>
        /// <param name="point"></param>
        /// <param name="selection"></param>
        /// <param name="paintedView"></param>
        /// <param name="vb"></param>
        public override bool DoOnClick(SCPoint point, SCSelection selection, ISCPaintedViewData paintedView, IVMViewBase vb, SCMenuEventParams menuParams)
        {
            try
            {
                // Navigation defaults to DO_NOTHING only if nothing else has handled the event,
                // and RepaintBuilding's result is returned unchanged.
                var result = RepaintBuilding(point, menuParams);
                if (!menuParams.Handled)
                {
                    menuParams.goTo = MENUSWITCHER.DO_NOTHING;
                    menuParams.Handled = true;
                }
                return result;
                
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error, null);
                return false;
            }
        }
        /// <summary>
        /// Clear Menu
        /// </summary>
        public override void ResetMenu()
        {
            try
            {

                // As in the download menu, if the last created record is null, the method returns
                // here. That return also skips the InBearbeitung reset and JumpOutOfMenu below.
                if (PaintActive)
                {
                    // create the groundplan
                    var gom = SketchDataObjekt.GetRecordsAsList().OfType<SCObjektRecord>().FirstOrDefault();
                    SCGebaeudeRecord geb = (SCGebaeudeRecord)GetLastCreatedRecord();
                    if (geb == null)
                    {
                        return;
                    }
                    geb.StopPaintGroundplan();
                }
                // delete all MarkerCircles
                var mcs = SketchDataObjekt.GetRecordsAsList().OfType<SCClickMarker>().ToList();
                // The markers are snapshotted with ToList and deleted from the end, so removing
                // records does not disturb the loop.
                for (int i = mcs.Count() - 1; i >= 0; i--)
                {
                    SketchDataObjekt.Dbrh.DeleteRecord(mcs[i]);
                }

                foreach(var v in SketchDataObjekt.GetRecordsAsList())
                {
                    v?.CurrentViewProperty()?.ClearDrawables<SCMarkerCircle>();
                    
                }
           }
           catch (Exception ex)
           {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error, null);
           }
            // This runs after the try/catch, including after a logged error, and clears the
            // InBearbeitung flag that Clear set.
            var rec =GetLastCreatedRecord();
            if(rec != null)
            {
                rec.InBearbeitung = false;
            }
            
            // Unlike the download menu, this leaves the menu directly with JumpOutOfMenu rather
            // than calling base.ResetMenu.
            JumpOutOfMenu();
        }
    }
}
