/*
 * A main container flagged as a click-marker container. It holds a main rectangle that shares the
 * object's handler, plus a separate 10×10 rectangle with its own data and RAUCHFANGGRUPPE fill and
 * border paints. Minimize and Maximize hide or show the main rectangle and turn its selectability
 * off or on, while the small rectangle is left untouched. Initialize creates either rectangle only
 * when it is missing.
 */
using System;
using System.Linq;
using BraneRa;
using Newtonsoft.Json;
using SketchChim.Records;
using SkiaSharp;
using Xamarin.Forms;
using static SketchChim.SCDrawables.CBase;
using static SketchChim.SCDrawables.ISCBaseDrawableData;

namespace SketchChim.SCDrawables.Rectangle
{
    public class SCCRauchfanggruppe : CBaseRect
    {
        private SCRectangle small;
        [JsonConstructor]public SCCRauchfanggruppe() { }
        /// <summary>
        /// The width goes to the handler returned for ViewType.Auto, whatever view the object was
        /// built for.
        /// </summary>
        public void SetWidth(float width)
        {
            GetHandler(SCViewData.ViewType.Auto).SetWidth(width);
        }
        public SCCRauchfanggruppe(SCViewData.ViewType vt, ISCBaseDrawableData handler) 
            : base(vt, handler, false)
        {
            ClickMarkerContainer = true;
            Device.BeginInvokeOnMainThread(() =>
            {
                return;
            });
        }
        public override bool MainContainer
        {
            get { return true; }
        }
        public void Minimize()
        { rectangle.SetInvisible(true, this.BaseViewType, INVISIBILITY_TYPE.DEFAULT); rectangle.Selectable = false; ; }
        public void Maximize()
        { rectangle.SetInvisible(false, BaseViewType, INVISIBILITY_TYPE.DEFAULT); rectangle.Selectable = true; }
        /// <summary>
        /// Any exception is logged and swallowed, so a failure can leave the object with only some
        /// of its rectangles created.
        /// </summary>
        public override void Initialize(ISCDrawRecord owner = null)
        {
            try
            {
                base.Initialize(owner);
                if (this.rectangle == null)
                {
                    this.rectangle = new SCRectangle(BaseViewType, handler);
                    AddToDrawables(this.rectangle, null);
                }
                if (small == null)
                {
                    // The small rectangle gets its own SCBaseDrawableData at 10 by 10, so its size
                    // and paints stay independent of the main handler.
                    SCBaseDrawableData sData = new SCBaseDrawableData(10, 10, BaseViewType,SketchChim.SCViewData.CLICKTYPE.All,null, PAINT.RAUCHFANGGRUPPE_FILL_GRUNDRISS,
                        PAINT.RAUCHFANGGRUPPE_BORDER_GRUNDRISS);
                    this.small = new SCRectangle(this.BaseViewType, sData);
                    AddToDrawables(this.small, null);
                }
                
            }
            catch (Exception ex) { SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error, null); }
        }
        public override string ToString()
        {
            return "RAUCHFANGGRUPPE";
        }
    }        
}
