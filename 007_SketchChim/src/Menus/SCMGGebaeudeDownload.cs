/*
 * Downloads building corner data from OpenStreetMap for the selected building and shows it in the
 * sketch. Selecting the menu on an SCGebaeudeRecord adds the record to the template, turns
 * painting on, and starts a background thread. That thread fills Markers, shows a busy circle and
 * then a toast for found, not found or error. The finish submenu reads Markers to decide whether
 * it is enabled. While the menu is open, clicks on the sketch are consumed and do nothing.
 * Finishing sets the owner's Rotation to 0. Resetting stops ground-plan painting, deletes click
 * markers and clears marker circles from every record.
 */
using MDPlattformAdapter;
using SketchChim.PlatformAdapter;
using SketchChim.Records;
using SketchChim.SCDrawables;
using SketchChim.SCDrawables.Paths;
using SketchChim.SCEngine;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;
using BraneRa;
using SketchChim.FileSync;
using Newtonsoft.Json;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace SketchChim.Menus
{
    /// <summary>
    /// Menu for downloading OSM building data and building points into sketch
    /// </summary>
    public class SCMGGebaeudeDownload : SCMAddRecordsWithPath
    {
        public float SavedRotation = 0;
        /// <summary>
        /// Load Geb from OSM, replace coordinates of gebäude and redraw building
        /// </summary>
        /// <param name="geb"></param>
        private void LadeGebaeude(SCGebaeudeRecord geb, IAlertReceiver iar)
        {
            // The lookup runs on its own thread, so DoOnSelect returns before any data arrives.
            // IsBackground keeps this thread from holding the process open.
            new Thread(() => LadeGebaeudeThread(geb, iar)) { IsBackground = true, Name = "LadeGebaeudeThread"}.Start();
        }

        private void LadeGebaeudeThread(SCGebaeudeRecord geb, IAlertReceiver iar)
        {
            try
            {
                // show big busy circle (...wird geladen....)
                DependencyService.Get<IViewDependency>().StartBusyCircle(null, BUSYCIRCLEID.LOAD_CORNERS, "...Suche im Web nach Gebäudedaten...", 40);
                // Markers is assigned from the worker thread. A null result is what selects the
                // "not found" toast below, and an exception skips straight to the catch.
                Markers = geb.GetOpenStreetMapData();
                // redraw
                DispatchRefresh();
                // The refresh above runs before this check, so the view is redrawn whether or not
                // data was found.
                if(Markers == null)
                {
                    DependencyService.Get<IViewDependency>().ToastMessage(null, "Es konnten leider keine Daten gefunden werden.", ToastDuration.Long);
                }
                else
                {
                    DependencyService.Get<IViewDependency>().ToastMessage(null, "Gebäudedaten erfolgreich geladen.", ToastDuration.Long);
                }
            }
            catch (Exception)
            {
                // Any failure in the lookup or the refresh only shows a generic error toast; the
                // exception itself is not logged here.
                DependencyService.Get<IViewDependency>().ToastMessage(null, "Es ist leider ein Fehler aufgetreten!", ToastDuration.Long);
            }
            finally
            {
                // hide big busy circle
                DependencyService.Get<IViewDependency>().StopBusyCircle(BUSYCIRCLEID.LOAD_CORNERS, false);
                // The finally block always hides the busy circle and flags a redraw, so the
                // indicator disappears even after an error.
                SketchDataObjekt.Dbrh.Redraw = true;
            }
        }

        protected override void DetermineSeriousAction()
        {
            VMMain.SeriousAction.SetValue(true);
        }
       
        /// <summary>
        /// Dropping Markers also disables the finish submenu, because its IsExecutable checks for a
        /// non-empty Markers path.
        /// </summary>
        protected override void DeleteAll()
        {
            Markers = null;
            PaintActive = false;
        }

        /// <summary>
        /// Gebaeudegrundrisspath should be building corners
        /// </summary>
        /// <param name="parent"></param>
        public SCMGGebaeudeDownload(ISCActionMenu parent) : base(MENUACTIONID.DOWNLOAD_GEBAEUDE, parent, "Gebäude Eckpunkte herunterladen", new SCFileInfo(FILETYPE.FROMRESOURCES, "Web-Download.png"), null)
        {
            // Submenus in order are info, cancel and finish. Finish stays disabled until Markers
            // holds at least one point.
            InnerMenus = new List<ISCVisibleMenu>()
            {
                // info
                new SCMInfoText(this, "Bitte warten Sie bis die Eckdaten geladen wurden und klicken/tippen Sie dann 'Fertigstellen', wenn die Eck-Daten korrekt sind.", new SCFileInfo(FILETYPE.FROMRESOURCES, "Info.png")),
                // abort
                new SCMGebaeudeCancel(this),
                // finished
                new SCMGGebaeudeFinish(this)
            };
        }

        public override void Init(ISCDrawRecord owner)
        {
            base.Init(owner);
        }


        /// <summary>
        /// nothing, do nothing
        /// </summary>
        /// <param name="point"></param>
        /// <param name="selection"></param>
        /// <param name="paintedView"></param>
        /// <param name="vb"></param>
        /// <param name="menuParams"></param>
        /// <returns></returns>
        public override bool DoOnClick(SCPoint point, SCSelection selection, ISCPaintedViewData paintedView, IVMViewBase vb, SCMenuEventParams menuParams)
        {
            // The click is marked handled with DO_NOTHING, so tapping the sketch during the
            // download has no effect.
            menuParams.goTo = MENUSWITCHER.DO_NOTHING;
            menuParams.Handled = true;
            return true;
        }
        /// <summary>
        /// Repaint Datapoints OnFinish
        /// </summary>
        /// <param name="menuParams"></param>
        public override void DoOnFinish(SCMenuEventParams menuParams)
        {
            Owner?.GetPath(ViewType.Current, out ISCPathTraceable _);

            // reset rotation to zero
            if (Owner != null)           
            {
                // The rotation is zeroed before ResetPaths and the base finish run, so the
                // downloaded corners are kept without any rotation applied.
                Owner.GetProperty("Rotation").Value = 0;
            }

            ResetPaths();
            base.DoOnFinish(menuParams);
        }

        /// <summary>
        /// Download the OSM Data and show it in map if activ
        /// </summary>
        /// <param name="iar"></param>
        /// <param name="menuParams"></param>
        /// <returns></returns>
        public override async Task<bool> DoOnSelect(IAlertReceiver iar, SCMenuEventParams menuParams)
        {
            // Only an SCGebaeudeRecord owner starts a download; for any other owner, or no owner,
            // only the base selection runs.
            if (Owner != null)
            {
                // Template Gebaeude eintragen
                if (Owner is SCGebaeudeRecord geb)
                {
                    // in Template eintragen
                    AddRecordToTemplate(Owner);
                    PaintActive = true;
                    // Submenus are shown at once while the download thread is still running;
                    // nothing here waits for it to finish.
                    LadeGebaeude(geb, iar);
                    // Navigation is set only if no earlier handler has already claimed the event.
                    if (!menuParams.Handled)
                    {
                        menuParams.goTo = MENUSWITCHER.SHOW_SUBMENUS;
                        menuParams.Handled = true;
                    }
                }
            }
            return await base.DoOnSelect(iar, menuParams);
        }
        /// <summary>
        /// Clear MarkerCircles/Paint Active 
        /// </summary>
        public override void ResetMenu()
        {
            try
            {

                // If the last created record is null, the method returns here. That return skips
                // the marker cleanup and base.ResetMenu. A record of another type makes the cast
                // throw, which is caught and logged below.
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

                foreach (var v in SketchDataObjekt.GetRecordsAsList())
                {
                    v?.CurrentViewProperty()?.ClearDrawables<SCMarkerCircle>();

                }
            }
            catch (Exception ex)
            {
                // Errors are logged, and base.ResetMenu still runs afterwards.
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error, null);
            }
            base.ResetMenu();
        }
    }
}
