/*
 * A main-container path drawable with an empty SCPath created on Initialize. SetPaint changes the
 * border paint through the handler and flags the sketch for redrawing.
 */
namespace SketchChim.SCDrawables.Paths
{
    public class SCCVerbindungsstueck : CBasePath
    {
        [Newtonsoft.Json.JsonConstructor]
        public SCCVerbindungsstueck() : base()
        {

        }

        public SCCVerbindungsstueck(SCViewData.ViewType vt, ISCPathDrawableData handler) : base(vt, handler, false)
        {

        }

        public void SetPaint(PAINT paint)
        {
            // Before a path exists the call does nothing, so neither the paint nor the redraw flag
            // changes.
            if (path == null) return;
            handler.SetBorderPaint(paint);
            SCViewModel.SketchDataObjekt.Dbrh.Redraw = true;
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
    }
}
