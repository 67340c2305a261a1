/*
 * A main-container drawable whose Initialize runs the base setup and then creates one image
 * rectangle, marked as a click-marker container, and adds it to its drawables. ToString returns a
 * fixed label.
 */
namespace SketchChim.SCDrawables.Images
{
    public class SCCAPutztuerchen : SCBaseImageContainer
    {
        [Newtonsoft.Json.JsonConstructor]
        public SCCAPutztuerchen() : base()
        {

        }

        public SCCAPutztuerchen(SCViewData.ViewType vt, ISCImageDrawableHandler handler) : base(vt, handler, false)
        {

        }

        public override bool MainContainer => true;

        public override void Initialize(Records.ISCDrawRecord owner)
        {
            base.Initialize(owner);
            bool change = false;
            if (image == null)
            {
                // The rectangle's view type is fixed to Aufriss, whatever view type this container
                // was constructed with.
                image = new SCCImageRectangle(SCViewData.ViewType.Aufriss, handler, true) { ClickMarkerContainer = true };
                change = true;
            }

            if (change)
            {
                AddToDrawables(image);
            }
        }

        public override string ToString()
        {
            return "PUTZTUERCHEN";
        }
    }
}
