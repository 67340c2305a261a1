/*
 * Note container that draws its text over a frame rectangle. On Initialize it builds that
 * rectangle once from a copy of the text handler with no border and a transparent fill, sized like
 * the text, and adds it to its drawables.
 */
using Newtonsoft.Json;
using SkiaSharp;
using SketchChim.Records;
using SketchChim.SCProperties;
using SketchChim.SCViewData;
using SketchChim.SCDrawables.Rectangle;

namespace SketchChim.SCDrawables.Text
{
    public class SCCNotiz : CBaseText
    {
        /// <summary>
        /// Hides the base handler with its text-typed view; the cast assumes the constructor
        /// received an ISCTextDrawableData.
        /// </summary>
        protected ISCTextDrawableData handler { get => (ISCTextDrawableData)base.handler; }

        [JsonConstructor]
        public SCCNotiz() { }

        public SCCNotiz(ViewType vt, ISCTextDrawableData handler, bool centered) : base(vt, handler, centered) { }

        public override void Initialize(ISCDrawRecord owner)
        {
            base.Initialize(owner);
            if (this.Rectangle == null)
            {
                // Working on a copy means the frame's paints leave the text handler's own paints
                // unchanged.
                var hndl = new SCBaseDrawableData((SCBaseDrawableData)handler);
                hndl.SetBorderPaint(PAINT.NONE);
                hndl.SetFillPaint(PAINT.TRANSPARENT_FILL);
                hndl.SetSize(handler.GetSize());
                this.Rectangle = new SCRectangle(BaseViewType, hndl);
                AddToDrawables(this.Rectangle);

            }
        }

        public override bool MainContainer//Zeichne Text unter sich
        {
            get { return true; }
        }


        public override string ToString()
        {
            return "NOTIZ";
        }
    }
}
