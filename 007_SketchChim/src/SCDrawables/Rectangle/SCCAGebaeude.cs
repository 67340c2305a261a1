/*
 * Two rectangle containers built on CBaseRect: SCCAGebaeude reports itself as the main container
 * and can be resized, SCCLuft does not and is filled with the air background paint. Each creates
 * its SCRectangle in Initialize, with its own view type and handler, and adds it to its drawables;
 * the parameterless constructors are the ones Json.NET uses.
 */
using BraneRa;
using Newtonsoft.Json;
using SketchChim.Records;
using SketchChim.SCProperties;
using SketchChim.SCViewData;
using SkiaSharp;
using Xamarin.Forms;
using static SketchChim.SCDrawables.CBase;
using static SketchChim.SCDrawables.ISCBaseDrawableData;

namespace SketchChim.SCDrawables.Rectangle
{
    public class SCCAGebaeude: CBaseRect
    {
        public override bool MainContainer
        {
            get { return true; }
        }
        [JsonConstructor] public SCCAGebaeude() { }
        public SCCAGebaeude(SCViewData.ViewType vt, ISCBaseDrawableData handler,
           bool centered)
             : base(vt, handler, centered)
        { }
        public override void Initialize(ISCDrawRecord owner = null)
        {
            base.Initialize(owner);
            // Only when no rectangle is set yet, so calling Initialize again does not add a second
            // one.
            if(this.rectangle ==null)
            {
                this.rectangle = new SCRectangle(this.BaseViewType, this.handler);
                this.AddToDrawables(this.rectangle, null);
            }
        }
        /// <summary>
        /// The new width and height are written to the handler; the rectangle is not touched here.
        /// </summary>
        public void ChangeSize(SCSize size)
        {
            handler.SetWidth(size.Width);
            handler.SetHeight(size.Height);
        }
        public override string ToString()
        {
            return "GEBAEUDE";
        }
    }
    public class SCCLuft : CBaseRect
    {
        public override bool MainContainer
        {
            get { return false; }
        }
        [JsonConstructor] public SCCLuft() { }
        public SCCLuft(SCViewData.ViewType vt, ISCBaseDrawableData handler,
           bool centered = false)
             : base(vt, handler, centered)
        { }
        public override void LoadBeforeDraw()
        {
            // Sets the fill paint again on every call, so a paint set elsewhere in between is
            // overridden.
            this.handler.SetFillPaint(PAINT.HINTERGRUND_SPECIAL_LUFT_FILL_AUFRISS);
        }
        public override void Initialize(ISCDrawRecord owner)
        {
            base.Initialize(owner);
            if (this.rectangle == null)
            {
                this.rectangle = new SCRectangle(this.BaseViewType, this.handler);
                this.AddToDrawables(this.rectangle, null);
                this.handler.SetFillPaint(PAINT.HINTERGRUND_SPECIAL_LUFT_FILL_AUFRISS);
            }
        }
        public override string ToString()
        {
            return "LUFT";
        }
    }
}
