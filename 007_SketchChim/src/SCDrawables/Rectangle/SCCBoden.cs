/*
 * A rectangle-based drawable that is never a main container, reports itself as "BODEN" and gives
 * its data handler the HINTERGRUND_SPECIAL earth fill and grass border paints. Unlike CBaseRect,
 * it defaults to not centered.
 */
using BraneRa;
using Newtonsoft.Json;
using SketchChim.Records;
using SkiaSharp;
using static SketchChim.SCDrawables.CBase;

namespace SketchChim.SCDrawables.Rectangle
{
    public class SCCBoden : CBaseRect
    {
        public override bool MainContainer
        {
            get { return false; }
        }
        [JsonConstructor] public SCCBoden() { }
        public SCCBoden(SCViewData.ViewType vt, ISCBaseDrawableData handler,
           bool centered = false)
             : base(vt, handler, centered)
        { }
        public override void LoadBeforeDraw()
        {
            // Sets the same two paints as Initialize. The null-conditional skips this when no
            // handler is attached.
            this.handler?.SetFillPaint(PAINT.HINTERGRUND_SPECIAL_ERDE_FILL_AUFRISS);
            this.handler?.SetBorderPaint(PAINT.HINTERGRUND_SPECIAL_GRASS_BORDER_AUFRISS);
        }
        public override void Initialize(ISCDrawRecord owner)
        {
            base.Initialize(owner);
            // The rectangle is created and added only when absent, for example when Json restored
            // none, so repeated Initialize calls do not add a second one.
            if (this.rectangle == null)
            {
                this.rectangle = new SCRectangle(this.BaseViewType, this.handler);
                this.AddToDrawables(this.rectangle, null);
                this.handler?.SetFillPaint(PAINT.HINTERGRUND_SPECIAL_ERDE_FILL_AUFRISS);
                this.handler?.SetBorderPaint(PAINT.HINTERGRUND_SPECIAL_GRASS_BORDER_AUFRISS);
            }
        }
        public override string ToString()
        {
            return "BODEN";
        }
    }
}
