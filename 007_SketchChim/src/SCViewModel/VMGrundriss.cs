using System;
using System.Linq;
using System.Threading.Tasks;

using SketchChim.SCDrawables;
using SketchChim.Records;
using SketchChim.SCViewData;
using SketchChim.SCProperties;
using static SketchChim.SCProperties.StaticPropInfo;
using System.Diagnostics;
using SketchChim.Menus;

namespace SketchChim.SCViewModel
{
    /// <summary>
    /// A class for the Grundriss View. This class defines for all actions that the user
    /// can do in this view what happens. It also handles Button functions. 
    /// </summary>
    public class VMGrundriss : VMViewBase
    {
        protected JsonRecordSaver jrs;

        /// <summary>
        /// A reference to the Data of this view
        /// </summary>
        private SCGrundrissViewData GView
        {
            get
            {
                // First Grundriss view data in the list, or null when none exists, which is why
                // callers use null-conditional access.
                return SketchDataObjekt.Dbrh.Views.FirstOrDefault(x => x is SCGrundrissViewData) as SCGrundrissViewData;
            }
        }
        /// <summary>
        /// A reference to the current (main) controller
        /// </summary>
        private ControllerSketchChim csc;
        /// <summary>
        /// The selected menu (could be null)
        /// </summary>
        protected ISCActionMenu selectedMenu
        {
            // Returns null when there is no Selection.
            get { return Selection?.SelectedMenu; }
            set { Selection.SelectedMenu = value; }
        }
        /// <summary>
        /// only for backwards compatibility
        /// </summary>
        protected ISCDrawRecord selectedRecord
        {
            get { return Selection?.SelectedRecord; }
            set {Selection.SelectedRecord = value; }
        }
        /// <summary>
        /// Constructor of the class. 
        /// </summary>
        /// <param name="csc">A reference to the main controller</param>
        /// <param name="jrs">The JSONRecordSaver for this</param>
        public VMGrundriss(ControllerSketchChim csc, ref JsonRecordSaver jrs)
        {
            this.jrs = jrs;
            this.csc = csc;
            InitDrawnPaths();
        }
        /// <summary>
        /// Initializes the Paths (does currently nothing, but is here to remind that the paths have to be refreshed here)
        /// </summary>
        private void InitDrawnPaths()
        {
            
        }

        /// <summary>
        /// Defines what happens when a button is clicked
        /// </summary>
        /// <param name="dataContext">the attributes of the button with the dataContext</param>
        /// <returns>always false in this view</returns>
        public override async Task<bool> ButtonFunction(SCProperty dataContext)
        {
            // This view handles no buttons, so the caller always gets false.
            return await Task.FromResult(false);
        }
        /// <summary>
        /// Turns up the north
        /// </summary>
        /// <param name="alpha">Turns the north up</param>
        /// <param name="total">if false the north turns with the rotation</param>
        public void GlobalRotation(float alpha, bool total = false)
        {
            // Only the first north record is rotated; if there is none, or it has no Rotation
            // property, nothing changes.
            SCProperty prop = SketchDataObjekt.GetRecordsOfType(REC_NORD).FirstOrDefault()?.GetProperty("Rotation");
            if (prop != null)
            {
                // With total the rotation is set to alpha, otherwise alpha is added, e.g. 30 plus
                // 15 gives 45, while total with 15 gives 15.
                prop.Value = total ? alpha : (float)prop.Value + alpha;
            }
        }
        /// <summary>
        /// Whether painting stops; always true in this view
        /// </summary>
        /// <param name="switcher">the menu switcher</param>
        public override bool StopPaint(MENUSWITCHER switcher)
        {
            return true;
        }
        /// <summary>
        /// Does nothing in this view
        /// </summary>
        /// <param name="switcher"></param>
        public override void SelectNextMenu(MENUSWITCHER switcher)
        {
        }
        /// <summary>
        /// This method takes care what happens when clicked while a the menu is set
        /// </summary>
        /// <param name="point">the point where the user clicked</param>
        /// <param name="menuParams">additional Information</param>
        /// <returns>true if succeeded</returns>
        public override bool ClickWithActiveMenu(SCPoint point, SCMenuEventParams menuParams)
        {
            // Clicks with an active menu are accepted without any action.
            return true;
        }
        public override ISCDrawRecord GetNearestRecord<T>(SCPoint point)
        {
            // Returns null when no Grundriss view data exists.
            return this.GView?.GetNearestRecord<T>(point);
        }
        /// <summary>
        /// If it's close to the border a corner is returned (recommended to use a setting that includes areas instead of lines)
        /// </summary>
        /// <param name="rec">The record</param>
        /// <param name="point">The point</param>
        /// <param name="range">the range in which it's close</param>
        /// <returns>the index of the corner</returns>
        public int? GetCorner(ISCDrawRecord rec, SCPoint point, double range)
        {
            // The touch point is converted by the record before measuring, so it is compared
            // against the record's own path; a null record or a failed conversion yields null.
            SCPoint p = rec?.GetInversePoint(point);
            if (p == null)
            {
                return null;
            }
            Debug.WriteLine("\npoint="+ p.X +"|"+p.Y);
            int? ind;
            double? dist;
            // The corner index comes back through the out value and is returned only when the
            // distance passes the range check.
            dist = GeometryHelper.GetNearestPointDistance(p, rec.GetPath(ViewType.Grundriss, out _), out ind);
            Debug.WriteLine(dist);

            // A distance equal to the range still counts as a hit, e.g. range 5 and distance 5
            // returns the index, while 5.1 returns null; a null distance also gives null.
            if(dist.HasValue && !(dist > range))
            {
                return ind;
            }
            return null;
        }

        public override async Task<bool> SelectMenu(SCMenuEventParams menuParams)
        {
            // Menu selection is always reported as successful without any change.
            return await Task.FromResult(true);
        }
        /// <summary>
        /// Resets the View (aka reinits the paths) (bit currently this does nothing else)
        /// </summary>
        public void Reset()
        {
            InitDrawnPaths();
        }

        /// <summary>
        /// This method returns the closest reference. Here a building, otherwise the background of the Grundriss.
        /// </summary>
        /// <param name="point">the point of question</param>
        /// <returns>the nearest reference</returns>
        public override ISCDrawRecord GetReference(SCPoint point)
        {
            ISCDrawRecord cR = null;
            var v = this.GView?.ViewType;
            // Buildings are only searched when the view data exists and its type is Grundriss;
            // otherwise the background is used directly.
            if (v != null && v == ViewType.Grundriss)
            {
                cR = this.GetNearestRecord<SCGebaeudeRecord>(point);
            }

            if (cR == null)
            {

                // Fallback is the first plan background in the record list, or null if there is
                // none.
                cR = (SCGrundrissHintergrund) SketchDataObjekt.GetRecordsAsList().FirstOrDefault(x => x is SCGrundrissHintergrund);
            }
            return cR;
        }


        /// <summary>
        /// Tries to move the element 
        /// </summary>
        /// <param name="record">the element</param>
        /// <param name="point">the point the user touched</param>
        /// <returns>always null in this view</returns>
        public override ISCDrawRecord MoveSelectedRecord(ISCDrawRecord record, SCPoint point)
        {
            return null;
        }
        /// <summary>
        /// This method takes care of everything that happens when MouseUp is called in one of the PointerHandle methods with an additional active menu.
        /// </summary>
        /// <param name="point">The point where the user touched</param>
        /// <param name="menuParams">Additional info like the StartPoint</param>
        public override bool MouseUpWithActiveMenu(SCPoint point, SCMenuEventParams menuParams)
        {
            _ = GView?.GetShownRecords().FirstOrDefault(x => x.Selected);

            return true;
        }
        public override bool MouseMoveWithActiveMenu(SCPoint point)
        {
            return true;
        }

        public override void MouseUp(SCPoint point, ISCDrawRecord cR = null, bool leave = false)
        {
        }

    }
}
