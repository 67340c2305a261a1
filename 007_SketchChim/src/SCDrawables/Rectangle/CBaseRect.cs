/*
 * Abstract base for drawables built around one SCRectangle, which it keeps as a Json-persisted
 * property; constructors pass view type, data handler and centering straight to CBase.
 */
using BraneRa;
using Newtonsoft.Json;
using SketchChim.Records;
using SkiaSharp;
using static SketchChim.SCDrawables.CBase;

namespace SketchChim.SCDrawables.Rectangle
{
    public abstract class CBaseRect : CBase
    {
        [JsonProperty]
        protected SCRectangle rectangle { get; set; }
        [JsonConstructor]public CBaseRect() : base() { }
        public CBaseRect(SCViewData.ViewType vt, ISCBaseDrawableData handler, bool centered = true)
            : base(vt, handler, centered) { }        
    }
}
