/*
 * A main-container path drawable that starts as an empty point list. Initialize runs the base
 * setup first; then, if no path exists yet, it creates an SCPath in the base view type with this
 * container's handler and adds it to the drawables.
 */
using SketchChim.SCDrawables;
using SketchChim.SCViewData;
using System.Collections.Generic;

namespace SketchChim.SCDrawables.Paths.Container
{
    public class SCCDachfirst : CBasePath
    {
        [Newtonsoft.Json.JsonConstructor]
        public SCCDachfirst() : base()
        {

        }

        public SCCDachfirst(ViewType vt, ISCPathDrawableData handler) : base(vt, handler, false)
        {

        }

        public override bool MainContainer => true;

        public override void Initialize(Records.ISCDrawRecord owner)
        {
            base.Initialize(owner);
            if (path == null)
            {
                path = new SCPath(BaseViewType, handler, new System.Collections.Generic.List<SCPoint>());
                AddToDrawables(path);
            }
        }

        public override string ToString()
        {
            return "DACHFIRST";
        }
    }
}
