/*
 * Marker record tied to one view type and placed under a "Referenz" parent in both orderings.
 * Initialize gives the matching view property a click-marker container with circle drawable data
 * if it has none. AddMarker places circles through the Grundriss container. Hit-testing also
 * stores, on a referenced SCGebaeudeRecord, which path corner lies within the marker's radius of
 * the click.
 */
using BraneRa;
using Newtonsoft.Json;
using SharedChim;
using SketchChim.SCDrawables;
using SketchChim.SCDrawables.Circle;
using SketchChim.SCDrawables.Paths;
using SketchChim.SCProperties;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;
using SkiaSharp;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace SketchChim.Records
{
    public class SCClickMarker : SCBaseDrawRecord
    {
        [JsonConstructor]
        public SCClickMarker() : base() { }

        public SCClickMarker(ViewType vt) : base(SCDummyClickMarker.VIEWPROPERTIES)
        {
            actualVT = vt;
        }

        /// <summary>
        /// Serialized so the view type survives a JSON round trip.
        /// </summary>
        [JsonProperty]
        private ViewType actualVT { get; set; }

        private ViewProperty actualVP
        {
            get
            {
                return ViewProperties.FirstOrDefault(x => x.VType == actualVT);
            }
        }

        public override List<string> GetParentOrderGrundriss()
        {
            return new List<string>() { "Referenz" };
        }
        public override List<string> GetParentOrderAufriss()
        {
            return new List<string>() { "Referenz" };
        }
        protected override void Initialize()
        {
            // Set before base.Initialize so that call sees it. The container is created only when
            // missing, so a repeated Initialize keeps the existing one and its markers.
            DoesntSwitchParents = true;
            base.Initialize();
            if (actualVP != null)
                if (actualVP.GetContainer() == null)
                    actualVP.SetContainer(
                        new SCCClickmarker(actualVT,
                        new SCCircleDrawableData(actualVT, PAINT.CLICKMARKER_BORDER_GRUNDRISS, CLICKTYPE.All, PAINT.CLICKMARKER_BORDER_GRUNDRISS), true)
                        { ClickMarkerContainer = true }, this);

        }

        public override void Draw(SKCanvas canvas)
        {
            base.Draw(canvas);
        }
        public override StaticPropInfo GetPropInfoType()
        {
            return StaticPropInfo.REC_CLICKMARKER;
        }
        public override StaticPropInfo GetMenuPropInfoType()
        {
            return StaticPropInfo.MENU_CLICKMARKER;
        }
        public override StaticPropInfo GetDummyPropInfoType()
        {
            return StaticPropInfo.DUMMY_CLICKMARKER;
        }
        /// <summary>
        /// Casts the Grundriss view property's container to SCCClickmarker, so any other container
        /// type throws.
        /// </summary>
        public SCCircle AddMarker(SCPoint np)
        {

            return ((SCCClickmarker)GrundrissVP.GetContainer()).AddMarker(np);
        }
        public override string GetMeaningfulName()
        {
            return SCDummyClickMarker.MEANINGFULNAME;
        }
        /// <summary>
        /// The range turns the marker's on-screen radius into unzoomed units, reading ZoomFactor as
        /// a percent: outer radius plus half stroke of 12 at zoom 200 gives 6. SelectedCorner is
        /// overwritten, possibly with null, on every call.
        /// </summary>
        public override bool GetsClicked(SCPoint point, SELECTIONTYPE sel = SELECTIONTYPE.Click)
        {
            var rec = GetPicker("Referenz")?.GetChosenRec(true);
            if (rec != null)
            {
                if (rec is SCGebaeudeRecord gebrec)
                {
                    gebrec.SelectedCorner = GetCorner(gebrec, point, (SCDummyClickMarker.OUTERCIRCLE + DependencyService.Get<ISCPlatformAdapter>().GetPaint(PAINT.CLICKMARKER_BORDER_GRUNDRISS).StrokeWidth / 2f) / (SketchDataObjekt.Dbrh.Views.FirstOrDefault(x => x.ViewType == ViewType.Grundriss).Zoom.ZoomFactor / 100f));
                }
            }
            return base.GetsClicked(point, sel);
        }

        /// <summary>
        /// Null when rec or its inverse point is null, or when the nearest Grundriss path point is
        /// unknown or beyond range; with range 6, corner 2 at distance 4 is returned, at 7 null.
        /// </summary>
        public int? GetCorner(ISCDrawRecord rec, SCPoint point, double range)
        {

            SCPoint infPoint = rec?.GetInversePoint(point);
            if (infPoint == null)
            {
                return null;
            }
            int? corner;
            List<SCPoint> path = rec.GetPath(ViewType.Grundriss, out _);
            double? distance = GeometryHelper.GetNearestPointDistance(infPoint, path, out corner);
            if (distance == null || distance > range)
                return null;
            return corner;

        }
    }
}
