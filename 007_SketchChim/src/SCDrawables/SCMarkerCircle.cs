/*
 * A circle used as a click marker, whose hit tolerance follows the zoom and which reports its
 * centre for path building.
 */
using Newtonsoft.Json;

using SketchChim.SCDrawables.Circle;
using SketchChim.SCViewData;

using SkiaSharp;

namespace SketchChim.SCDrawables
{
    public class SCMarkerCircle : SCCircle
    {
        public SCMarkerCircle(ViewType vt, ISCCircleDrawableData handler, float midradius, float outerradius, SCPoint center) : base(vt, handler, midradius, outerradius, center) {
        }

        [JsonConstructor]
        public SCMarkerCircle() {
        }

        public override void Draw(SKCanvas canvas) {
            base.Draw(canvas);
        }

        public override bool Inside(SCPoint point, out ISCDrawable clickedDrawable) {
            CalcEpsilon();
            return base.Inside(point, out clickedDrawable);
        }

        protected void CalcEpsilon() {
            // Recomputed before each hit test: no zoom counts as 100, giving epsilon 10; zoom 200
            // gives 5 and zoom 50 gives 20.
            float factor = currentZoom?.ZoomFactor ?? 100f;
            epsilon = 1000f / factor;
        }

        public override bool OnBorder(SCPoint point, out ISCDrawable clickedDrawable) {
            CalcEpsilon();
            return base.OnBorder(point, out clickedDrawable);
        }

        public SCPoint GetCenter() {
            // Returns the handler's starting position, which the constructor set from the centre
            // argument.
            return handler.GetStartingPosition();
        }
    }
}
