/*
 * Image rectangle that nests another image rectangle as its child, created with its selection
 * hidden during Initialize when no image exists yet.
 */
using SketchChim.Records;
using SketchChim.SCViewData;
using SkiaSharp;
using Xamarin.Forms;

namespace SketchChim.SCDrawables.Images
{
    public class SCCInnerReserve : SCCImageRectangle
    {
        [Newtonsoft.Json.JsonConstructor]
        public SCCInnerReserve() : base()
        {
        }

        public SCCInnerReserve(ViewType vt, ISCImageDrawableHandler handler) : base(vt, handler, false)
        {
        }

        public override void Initialize(ISCDrawRecord owner = null)
        {
            base.Initialize(owner);
            if (image == null)
            {
                image = new SCCImageRectangle(BaseViewType, handler, true)
                {
                    HideSelection = true
                };
                // Registering adds the new child to the drawables this rectangle holds.
                AddToDrawables(image);
            }
        }

    }
}
