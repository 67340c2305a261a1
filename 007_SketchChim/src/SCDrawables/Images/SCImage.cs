/*
 * Concrete image drawable adding nothing to SCSkiaImage: a parameterless constructor for JSON
 * deserialization, and one that forwards to the base.
 */
using SharedChim;
using SkiaSharp;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SketchChim.SCDrawables.Images
{
    public class SCImage : SCSkiaImage
    {
        [Newtonsoft.Json.JsonConstructor]
        public SCImage() : base() { }

        public SCImage(SCViewData.ViewType vt, ISCImageDrawableHandler imgtype) : base(vt, imgtype)
        { }
    }
}
