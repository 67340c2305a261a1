/*
 * Defines a ridge record that is drawn as an editable path in the Grundriss view and whose corners
 * can be dragged one at a time. Initialize attaches an SCCDachfirst path container once, and
 * SetPath hands new points to that container. A click first tries to grab a corner: GetsClicked
 * stores the nearest corner index in SelectedCorner when the click lies within a zoom-scaled
 * radius. Move and MouseMoveWithActiveMenu then reposition that corner while the record stays the
 * clicked selection. Deselecting clears the markers and the stored corner.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using BraneRa;
using Newtonsoft.Json;
using SketchChim.Menus;
using SketchChim.SCDrawables;
using SketchChim.SCDrawables.Paths;
using SketchChim.SCDrawables.Paths.Container;
using SketchChim.SCDrawables.Text;
using SketchChim.SCProperties;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;

using Xamarin.Forms;
using static SketchChim.SCViewModel.VMViewBase;
using Color = Xamarin.Forms.Color;


using SKPath = SkiaSharp.SKPath;

namespace SketchChim.Records
{
    public class SCDachfirstRecord : SCBaseDrawRecord
    {
        /// <summary>
        /// Index of the path point grabbed by the last click, or null when no corner lies within
        /// range. It is set in GetsClicked, read in MoveCorner and cleared in OnDeselect.
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public int? SelectedCorner { get; set; }

        /// <summary>
        /// Casts the Grundriss view's container to SCCDachfirst on each access. It yields null when
        /// there is no Grundriss view property, and SetPath depends on it being set.
        /// </summary>
        private SCCDachfirst container
        {
            get
            {
                return (SCCDachfirst)GrundrissVP?.GetContainer();
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public SCCClickmarker Markers { get; set; }

        /// <summary>
        /// Returns true only when this record is the clicked record in the shared selection and a
        /// corner was grabbed. The screen point is mapped back through GetInversePoint, and every
        /// SCPath drawable in the Grundriss view moves its point at SelectedCorner to that
        /// position.
        /// </summary>
        private bool MoveCorner(SCDrawables.SCPoint point)
        {
            if (SCViewModel.VMViewBase.Selection.ClickedRecord == this)
            {
                if (SelectedCorner != null)
                {

                    var p = GrundrissVP.GetInversePoint(point);
                    if (p == null)
                        return false;

                    FindDrawables<SCPath>(ViewType.Grundriss)
                        ?.ForEach(x => x.SwapPoint(p, SelectedCorner.Value));

                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Builds the path container only when a Grundriss view property exists and has no
        /// container yet, so a record that already carries one keeps it. Any exception is logged
        /// and swallowed rather than passed on.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            try
            {

                if (GrundrissVP != null && GrundrissVP.GetContainer() == null)
                {
                    SCPathDrawableData pathdrawhandler = new SCPathDrawableData(
                         ViewType.Grundriss,
                        PAINT.RIDGE_BORDER_GRUNDRISS,
                          CLICKTYPE.Border);


                    GrundrissVP.SetContainer(new SCCDachfirst(ViewType.Grundriss, pathdrawhandler) { ClickMarkerContainer = true }, this);

                }


            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error, null);
            }


        }

        /// <summary>
        /// Looks for an ISCMAddRecordPath in the selected menu first, then in its parent, and calls
        /// GetLastCreatedRecord on the first match. Exceptions are logged, not rethrown.
        /// </summary>
        protected override void ReconstructGrundriss(ISCVisibleMenu selectedMenu)
        {
            try
            {
                ISCMAddRecordPath addre = null;

                if (selectedMenu is ISCMAddRecordPath)
                    addre = (ISCMAddRecordPath)selectedMenu;
                else if (selectedMenu?.Parent is ISCMAddRecordPath)
                    addre = (ISCMAddRecordPath)selectedMenu.Parent;

                if (addre != null)
                {
                    addre.GetLastCreatedRecord();
                }

            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error, null);
            }
        }

        [Newtonsoft.Json.JsonConstructor()]
        public SCDachfirstRecord() : base()
        {

        }
        /// <summary>
        /// The flag is not read. It only selects the constructor that seeds the view properties
        /// from SCDummyDachfirstRecord.
        /// </summary>
        public SCDachfirstRecord(bool fromFile) : base(SCDummyDachfirstRecord.VIEWPROPERTIES)
        {

        }

        public override List<string> GetParentOrderGrundriss()
        {
            return new List<string>() { "Gebäude"};
        }

        /// <summary>
        /// The hit radius is the click marker's outer circle plus half its border stroke, divided
        /// by the Grundriss zoom as a fraction. For example, if that sum is 20 at a ZoomFactor of
        /// 200, the radius is 10 in unzoomed units, so markers keep the same size on screen. A
        /// corner hit wins over the base hit test.
        /// </summary>
        public override bool GetsClicked(SCDrawables.SCPoint point, SELECTIONTYPE sel = SELECTIONTYPE.Click)
        {
            this.SelectedCorner = this.GetCorner(this, point, ((SCDummyClickMarker.OUTERCIRCLE + Xamarin.Forms.DependencyService.Get<ISCPlatformAdapter>().GetPaint(PAINT.CLICKMARKER_BORDER_GRUNDRISS).StrokeWidth / 2) / (SCViewModel.SketchDataObjekt.Dbrh.Views.FirstOrDefault(x => x.ViewType == ViewType.Grundriss).Zoom.ZoomFactor / 100f)));

            if (SelectedCorner != null)
                return true;

            return base.GetsClicked(point, sel);

        }

        public override bool Move(SCDrawables.SCPoint point)
        {
            return this.MoveCorner(point);
        }

        public override bool MouseMoveWithActiveMenu(SCDrawables.SCPoint point)
        {
            return this.MoveCorner(point);
        }

        /// <summary>
        /// Removes the corner marker drawables but keeps SelectedCorner and the selection state.
        /// OnDeselect does the same cleanup and additionally resets those.
        /// </summary>
        public void DisableCorners()
        {
            CurrentViewProperty()?.ClearDrawables<SCMarkerCircle>();
            CurrentViewProperty()?.ClearDrawables<SCCClickmarker>();
            Markers = null;
        }

        public override void OnDeselect()
        {
            CurrentViewProperty()?.ClearDrawables<SCMarkerCircle>();

            CurrentViewProperty()?.ClearDrawables<SCCClickmarker>();
            Markers = null;

            SelectedCorner = null;

            base.OnDeselect();
        }

        public override string GetMeaningfulArtikel()
        {
            return ("den");
        }

        /// <summary>
        /// Finds the path point nearest to the inverse-mapped point and returns its index. The
        /// index is dropped when that distance exceeds the range. It returns null when the record
        /// is null or the point cannot be mapped. If no distance comes back, the index from the
        /// helper is returned unchanged.
        /// </summary>
        public int? GetCorner(ISCDrawRecord rec, SCDrawables.SCPoint point, double range)
        {
            int? i;
            SCDrawables.SCPoint p = rec?.GetInversePoint(point);

            if (p == null)
                return null;

            var path = rec.GetPath(ViewType.Grundriss, out ISCPathTraceable dummy);

            var dist = GeometryHelper.GetNearestPointDistance(p, path, out i);

            if (dist != null && dist.Value > range)
                i = null;

           
            return i;
        }

        public void SetPath(List<SCPoint> points)
        {
            container.SetPath(points);
        }

        public override SCProperties.StaticPropInfo GetPropInfoType()
        {
            return StaticPropInfo.REC_RIDGE;
        }

        public override SCProperties.StaticPropInfo GetMenuPropInfoType()
        {
            return SCDummyDachfirstRecord.MENUID;
        }

        public override StaticPropInfo GetDummyPropInfoType()
        {
            return StaticPropInfo.DUMMY_RIDGE;
        }

        public override string GetMeaningfulName()
        {
            return SCDummyDachfirstRecord.MEANINGFULNAME;
        }


    }
}
