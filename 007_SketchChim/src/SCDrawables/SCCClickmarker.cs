/*
 * Keeps a set of marker circles in a container and turns them into a traceable path. AddMarker
 * creates each SCMarkerCircle from circle data built from the container's handler and adds it to
 * the drawables. GetPath then returns one centre point per marker, in the order GetDrawables
 * yields them, and names the container itself as the traced drawable.
 */
using System.Collections.Generic;
using System.Linq;

using Newtonsoft.Json;

using SketchChim.Records;
using SketchChim.SCDrawables.Circle;
using SketchChim.SCDrawables.Paths;
using SketchChim.SCViewData;

namespace SketchChim.SCDrawables
{
    public class SCCClickmarker : SCStandardContainer, ISCPathTraceable, ISCDrawable, ISCBaseDrawRec
    {
        private readonly bool mainContainer;

        /// <summary>
        /// Narrows the base handler to circle data; the cast throws InvalidCastException if the
        /// base handler is some other type.
        /// </summary>
        protected new ISCCircleDrawableData handler => (ISCCircleDrawableData)base.handler;

        [JsonConstructor]
        public SCCClickmarker() {
        }

        public SCCClickmarker(ViewType vt, ISCCircleDrawableData handler, bool mainContainer) : base(vt, handler, true) {
            this.mainContainer = mainContainer;
        }

        public override bool MainContainer => mainContainer;

        public override void Initialize(ISCDrawRecord owner) {
            base.Initialize(owner);
        }

        public override List<SCPoint> GetPath(out ISCPathTraceable drawable) {
            drawable = this;
            return this.GetDrawables<SCMarkerCircle>().Select(marker => marker.GetCenter()).ToList();
        }

        public SCMarkerCircle AddMarker(SCPoint np) {
            var data = new SCCircleDrawableData((SCCircleDrawableData)handler);
            var marker = new SCMarkerCircle(BaseViewType, data, SCDummyClickMarker.INNERCIRCLE, SCDummyClickMarker.OUTERCIRCLE, np);
            AddToDrawables(marker, null, false);
            return marker;
        }

        public override string ToString() {
            return "CLICKMARKERCONTAINER";
        }
    }
}
