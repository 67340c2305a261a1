/*
 * A clickmarker subclass with no members of its own; its constructor passes view type, circle
 * drawable data and the main-container flag unchanged to SCCClickmarker.
 */
using SketchChim.SCDrawables;
using SketchChim.SCDrawables.Circle;
using SketchChim.SCViewData;

namespace SketchChim.Records
{
    public class SCCGebaeudeEcke : SCCClickmarker
    {
        public SCCGebaeudeEcke(ViewType vt, ISCCircleDrawableData handler, bool mainContainer) : base(vt, handler, mainContainer) { }
    }
}
