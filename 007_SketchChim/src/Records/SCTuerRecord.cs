using MhEntityFramework;
using SketchChim.Menus;
using SketchChim.SCDrawables;
using SketchChim.SCDrawables.Paths;
using SketchChim.SCProperties;
using SketchChim.SCViewData;
using SharedChim;
using System.Collections.Generic;
using Newtonsoft.Json;
using Xamarin.Forms;
using SketchChim.Records.Dummies;
using SketchChim.Interfaces.IPlatformAdapters;

namespace SketchChim.Records
{
    /// <summary>
    /// this class represents the door and creates its object in the grundriss.
    /// the doors positions are calculated on the actual situation of the wall. so if the wall ctracted, or a maker was
    /// moved in another mode, the doors are calculated at the wall along the same percentage.
    /// </summary>
    public class SCTuerRecord : SCBaseDrawRecord
    {
        //some definitions
        [JsonProperty]
        private float percentage { get; set; }

        /// <summary>
        /// Assigning a wall end point moves this record's listener from the old point to the new
        /// one, so wall changes reach the door. The value must not be null.
        /// </summary>
        [JsonProperty] private SCPoint l1Notifier; protected SCPoint L1Notifier { get => l1Notifier; set { l1Notifier?.RemoveListener(this); l1Notifier = value; l1Notifier.AddListener(this); } }
        [JsonProperty] private SCPoint l2Notifier; protected SCPoint L2Notifier { get => l2Notifier; set { l2Notifier?.RemoveListener(this); l2Notifier = value; l2Notifier.AddListener(this); } }

        /// <summary>
        /// Null without a Grundriss view property. Otherwise it is the SCCTuer created in
        /// Initialize.
        /// </summary>
        private SCCTuer tuerContainer => (SCCTuer)GrundrissVP?.GetContainer();

        protected override void Initialize()
        {
            base.Initialize();
            // The container is created only once and kept if it already exists.
            if (GrundrissVP != null && GrundrissVP.GetContainer() == null)
            {
                SCPathDrawableData tuerpath = new SCPathDrawableData(ViewType.Grundriss, PAINT.ENTRY_BORDER_GRUNDRISS, CLICKTYPE.Border);

                GrundrissVP.SetContainer(new SCCTuer(ViewType.Grundriss, tuerpath), this);
            }
        }

        [JsonConstructor]
        public SCTuerRecord()
        {
        }

        public SCTuerRecord(bool fromFile) : base(SCDummyTuerRecord.VIEWPROPERTIES)
        {
        }

        public override List<string> GetParentOrderGrundriss()
        {
            return new List<string>() { "Gebäude" };
        }

        public void SetPath(List<SCPoint> points)
        {
            tuerContainer.SetPath(points);
        }

        /// <summary>
        /// t is the fraction of the way from e1 to e2; for example, 0.5 puts the door centre in the
        /// middle of the wall. Redraw makes the next Draw recompute the path.
        /// </summary>
        public void SetPoints(SCPoint e1, SCPoint e2, float t)
        {
            L1Notifier = e1;
            L2Notifier = e2;
            percentage = t;
            Redraw = true;
        }

        public override StaticPropInfo GetPropInfoType()
        {
            return StaticPropInfo.REC_ENTRY;
        }

        public override StaticPropInfo GetDummyPropInfoType()
        {
            return StaticPropInfo.DUMMY_ENTRY;
        }

        public override string GetMeaningfulName()
        {
            return SCDummyTuerRecord.MEANINGFULNAME;
        }

        public override void Draw(SkiaSharp.SKCanvas canvas)
        {
            //draw at the correct position at the actual wall:
            if (Redraw)
            {
                // Using the percentage we calculate the deltaX,deltaY in the wall
                SkiaSharp.SKPoint delta = new SkiaSharp.SKPoint();
                // Example: with L1 at (0,0), L2 at (200,0) and percentage 0.25, the door centre is
                // at (50,0).
                delta.X = L2Notifier.X - L1Notifier.X;
                delta.Y = L2Notifier.Y - L1Notifier.Y;
                // We calcualte the position on the wall for the door
                SCPoint newpos = new SCPoint(L1Notifier.X + percentage * delta.X,
                                             L1Notifier.Y + percentage * delta.Y);
                // We calculate the intersection points on the wall for the door position
                SCPoint Schnittpunkt_1 = null;
                SCPoint Schnittpunkt_2 = null;

                if (newpos != null)
                {
                    // The two points returned for the door centre and 20 become the ends of the
                    // door path.
                    var Anzahl_Schnittpunkte = GeometryHelper.FindLineCircleIntersections(newpos.X, newpos.Y, 20, L1Notifier, L2Notifier,
                                                                                           out Schnittpunkt_1, out Schnittpunkt_2);
                    // Returning here also skips base.Draw, so the door is not drawn in this frame.
                    // Redraw stays true, so the next Draw tries again.
                    if (Anzahl_Schnittpunkte == 0 || Schnittpunkt_1 == null || Schnittpunkt_2 == null)
                    {
                        // wand gelöscht oder außerhalb aller wände
                        return;
                    }
                }

                // Set the path for the container to the intersection points
                List<SCPoint> pts = new List<SCPoint> { Schnittpunkt_1, Schnittpunkt_2 };
                SetPath(pts);

                // Cleared only after the path was set, so a failed calculation is repeated.
                Redraw = false;
            }
            base.Draw(canvas);
        }

        public override StaticPropInfo GetMenuPropInfoType()
        {
            return SCDummyTuerRecord.MENUID;
        }

        public override string GetMeaningfulArtikel()
        {
            return "die";
        }
    }
}
