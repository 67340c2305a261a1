/*
 * A main-container path drawable with a fixed label. Initialize runs the base setup and then, only
 * when no path is present, creates an empty SCPath in the base view type and adds it to the
 * drawables.
 */
namespace SketchChim.SCDrawables.Paths
{
    public class SCCZeichnung : CBasePath
    {
        [Newtonsoft.Json.JsonConstructor]
        public SCCZeichnung() : base()
        {

        }

        public SCCZeichnung(SCViewData.ViewType vt, ISCPathDrawableData handler) : base(vt, handler, false)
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
            return "ZEICHNUNG";
        }
    }
}
