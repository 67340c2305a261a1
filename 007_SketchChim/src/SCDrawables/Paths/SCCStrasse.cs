/*
 * A main-container path drawable with a fixed label. Its Initialize supplies an empty SCPath in
 * the base view type when none is present.
 */
namespace SketchChim.SCDrawables.Paths
{
    public class SCCStrasse : CBasePath
    {
        [Newtonsoft.Json.JsonConstructor]
        public SCCStrasse() : base()
        {

        }

        public SCCStrasse(SCViewData.ViewType vt, ISCPathDrawableData handler) : base(vt, handler, false)
        {

        }

        public override bool MainContainer => true;

        public override void Initialize(Records.ISCDrawRecord owner)
        {
            base.Initialize(owner);
            // A path that is already set is kept, so only a newly created path is added to the
            // drawables.
            if (path == null)
            {
                path = new SCPath(BaseViewType, handler, new System.Collections.Generic.List<SCPoint>());
                AddToDrawables(path);
            }
        }

        public override string ToString()
        {
            return "STRASSE";
        }
    }
}
