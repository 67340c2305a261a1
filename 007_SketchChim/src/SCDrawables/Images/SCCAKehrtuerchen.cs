/*
 * A main-container drawable that, once initialized, holds one image rectangle in its base view
 * type, marked as a click-marker container, and reports a fixed label.
 */
namespace SketchChim.SCDrawables.Images
{
    public class SCCAKehrtuerchen : SCBaseImageContainer
    {
        [Newtonsoft.Json.JsonConstructor]
        public SCCAKehrtuerchen() : base()
        {

        }

        public SCCAKehrtuerchen(SCViewData.ViewType vt, ISCImageDrawableHandler handler) : base(vt, handler, false)
        {

        }

        public override bool MainContainer => true;

        public override void Initialize(Records.ISCDrawRecord owner)
        {
            base.Initialize(owner);
            // Only a rectangle created in this call is passed to AddToDrawables. An existing image
            // is left as it is, so calling Initialize again adds nothing.
            bool change = false;
            if (image == null)
            {
                image = new SCCImageRectangle(BaseViewType, handler, true) { ClickMarkerContainer = true };
                change = true;
            }

            if (change)
            {
                AddToDrawables(image);
            }
        }

        public override string ToString()
        {
            return "KEHRTUERCHEN";
        }
    }
}
