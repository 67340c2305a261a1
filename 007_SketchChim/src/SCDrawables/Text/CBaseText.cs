/*
 * Abstract base for text drawables that adds a serialized SCRectangle slot, filled by subclasses
 * such as SCCNotiz during Initialize, and passes constructor arguments through to CBase.
 */
using SkiaSharp;
using SketchChim.Records;
using Newtonsoft.Json;
using SketchChim.SCDrawables.Rectangle;
using SketchChim.SCProperties;
using SketchChim.SCViewData;
using static SketchChim.SCProperties.SCProperty;
using Xamarin.Forms;

namespace SketchChim.SCDrawables.Text
{
    public abstract class CBaseText : CBase
    {
        [JsonProperty]
        protected SCRectangle Rectangle { get; set; }

        [JsonConstructor]
        public CBaseText() { }
        public CBaseText(ViewType vt, ISCTextDrawableData handler, bool centered) : base(vt, handler, centered) { }

    }

}
