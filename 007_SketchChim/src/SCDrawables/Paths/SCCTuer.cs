/*
 * A main-container path drawable with a fixed label. On Initialize it gets an empty SCPath built
 * from its handler if it has none.
 */
namespace SketchChim.SCDrawables.Paths
{
    public class SCCTuer : CBasePath
    {
        [Newtonsoft.Json.JsonConstructor]
        public SCCTuer() : base()
        {

        }

        public SCCTuer(SCViewData.ViewType vt, ISCPathDrawableData handler) : base(vt, handler, false)
        {

        }

        public override bool MainContainer => true;

        public override void Initialize(Records.ISCDrawRecord owner)
        {
            base.Initialize(owner);
            // When path is already set, nothing is created or added. Otherwise the new path starts
            // with no points.
            if (path == null)
            {
                path = new SCPath(BaseViewType, handler, new System.Collections.Generic.List<SCPoint>());
                AddToDrawables(path);
            }
        }

        public override string ToString()
        {
            return "TUER";
        }
    }
}
