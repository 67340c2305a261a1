/*
 * Main container for a photo, which runs the base initialization and then creates and registers
 * one image rectangle child if none is present yet.
 */
using SharedChim;
using SketchChim.Records;
using SketchChim.SCViewData;
using SkiaSharp;
using Xamarin.Forms;

namespace SketchChim.SCDrawables.Images
{
    public class SCCFoto : SCBaseImageContainer
    {
        [Newtonsoft.Json.JsonConstructor]
        public SCCFoto() : base()
        {
        }

        public SCCFoto(ViewType vt, ISCImageDrawableHandler handler) : base(vt, handler, false)
        {
        }


        public override bool MainContainer { get => true; }

        public override void Initialize(ISCDrawRecord owner)
        {
            base.Initialize(owner);
            // The null check keeps a repeated Initialize from adding a second child.
            if (image == null)
            {
                image = new SCCImageRectangle(BaseViewType, handler, true);
                AddToDrawables(image);
            }
        }

        public override string ToString()
        {
            return "FOTO";
        }
    }
}
