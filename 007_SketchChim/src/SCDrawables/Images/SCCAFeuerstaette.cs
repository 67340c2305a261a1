/*
 * Builds a fireplace symbol from two image rectangles stacked on the same spot: a clickable fire
 * image and a fuel image drawn over it. Initialize creates each rectangle only if deserialization
 * did not already supply it, then registers it and shifts it by half the symbol size.
 * ChangeBrennstoff turns a fuel code and the current zoom into a resource file name. It swaps the
 * fuel image only when that name differs from the current one. ChangeSizesOnZoom replays the
 * stored code after the base resizing, so the small or normal image variant follows the zoom.
 */
using SketchChim.SCProperties;
using SketchChim.SCViewData;
using SketchChim.Records;
using System;
using Xamarin.Forms;
using SketchChim.FileSync;
using LorleVel;
using Newtonsoft.Json;

namespace SketchChim.SCDrawables.Images
{
    public class SCCAFeuerstaette : CBase
    {
        [JsonProperty]
        private SCCImageRectangle Feuer { get; set; }

        [JsonProperty]
        private SCCImageRectangle Brennstoff { get; set; }

        /// <summary>
        /// Both handlers are looked up for the Aufriss view and are null while their rectangle has
        /// not been created.
        /// </summary>
        private ISCImageDrawableHandler brennstoffHandler => (ISCImageDrawableHandler)Brennstoff?.GetHandler(ViewType.Aufriss);
        private ISCImageDrawableHandler feuerHandler => (ISCImageDrawableHandler)Feuer?.GetHandler(ViewType.Aufriss);
        [JsonProperty]
        protected new ISCImageDrawableHandler handler => (ISCImageDrawableHandler)base.handler;

        public override bool MainContainer => true;
        public static float FEUERSTAETTE_SIZE = 50;
        /// <summary>
        /// Last fuel code passed to ChangeBrennstoff, kept so zoom changes can rebuild the file
        /// name from it.
        /// </summary>
        private string brennstoff;

        public override SCSize GetSize(ViewType vt = ViewType.Auto)
        {
            // The fire rectangle alone defines the symbol size, so this needs Initialize to have
            // run first.
            return Feuer.GetSize(vt);
        }

        [JsonConstructor]
        public SCCAFeuerstaette() : base()
        { }

        public SCCAFeuerstaette(ViewType vt) : base(vt, null, true)
        {
            
        }

        public override void Initialize(ISCDrawRecord owner)
        {
            base.Initialize(owner);
            // These flags make sure that only newly built rectangles are added to the drawables
            // and translated. Rectangles restored from JSON are neither added again nor shifted a
            // second time.
            bool createFeuer = false;
            bool createBrennstoff = false;
            if (Feuer == null)
            {
                // The fire handler accepts every click type and is added to handlers. The fuel
                // handler below uses CLICKTYPE.None and no paints, and is not added there.
                var handler = new SCImageDrawableData(OwnerId, new SCFileInfo(FILETYPE.FROMRESOURCES, "Feuerstaette.png"), FEUERSTAETTE_SIZE, FEUERSTAETTE_SIZE, ViewType.Aufriss, CLICKTYPE.All, null, null, PAINT.TRANSPARENT_FILL, PAINT.FANG_BORDER_GRUNDRISS);
                handlers.Add(handler);
                Feuer = new SCCImageRectangle(BaseViewType, handler, true)
                {
                    ClickMarkerContainer = true,
                };
                createFeuer = true;
            }
            if (Brennstoff == null)
            {
                // The fuel layer starts with the empty small image until a fuel code is applied.
                var handler = new SCImageDrawableData(OwnerId, new SCFileInfo(FILETYPE.FROMRESOURCES, "Feuerstaette_Empty_Klein.png"), FEUERSTAETTE_SIZE, FEUERSTAETTE_SIZE, ViewType.Aufriss, CLICKTYPE.None, null, null, PAINT.NONE, PAINT.NONE);
                Brennstoff = new SCCImageRectangle(BaseViewType, handler, true);
                createBrennstoff = true;
            }

            if (createFeuer)
            {
                AddToDrawables(Feuer, null, false);
                // Shifts each 50 by 50 image by (25, 25) with a dummy property info from the
                // owner.
                Feuer.AddLocalTranslation(new SCPoint(FEUERSTAETTE_SIZE/2, FEUERSTAETTE_SIZE/2), owner.GetDummyPropInfoType());
            }
            if (createBrennstoff)
            {
                AddToDrawables(Brennstoff, null, false);
                Brennstoff.AddLocalTranslation(new SCPoint(FEUERSTAETTE_SIZE/2, FEUERSTAETTE_SIZE/2), owner.GetDummyPropInfoType());
            }
        }
        
        public void ChangeBrennstoff(string brennstoff)
        {
            try{
            if(Brennstoff == null)
            {
                return;
            }
            // File name is built as Feuerstaette_ plus a fuel part plus an optional _Klein. For
            // example, "Ö" at CombinedFactor 80 gives Feuerstaette_Oel_Klein.png. "G" with no zoom
            // set gives Feuerstaette_Gas.png. Any other code, including null, gives the Empty
            // image.
            var fileName = "Feuerstaette_";
            
            if(brennstoff == "Ö")
            {
                fileName += "Oel";
            }
            else if(brennstoff == "F")
            {
                fileName += "Fest";
            }
            else if(brennstoff == "G")
            {
                fileName += "Gas";
            }else
            {
                fileName += "Empty";
            }
            fileName += (currentZoom != null && currentZoom.CombinedFactor < 100) ? "_Klein" : ""; 
            // The code is stored even when the image ends up unchanged, so a later zoom change can
            // still use it.
            this.brennstoff = brennstoff;
            
            var olimageFileName = this.brennstoffHandler.GetFilePath().ToString();

            var actimageFileName = new SCFileInfo(FILETYPE.FROMRESOURCES, fileName + ".png").ToString();
            // Comparing the string forms of the old and new file info avoids rebuilding the image
            // when nothing would change.
            if(olimageFileName != actimageFileName)
            {
                // The new data is copied from the current fuel handler. It then gets the new path
                // and a fixed 50 by 50 size before being handed to ChangeImage.
                var imgData = new SCImageDrawableData((SCImageDrawableData)this.brennstoffHandler);

                imgData.SetFilePath(new SCFileInfo(FILETYPE.FROMRESOURCES, fileName + ".png"));

                imgData.SetWidth(50);
                imgData.SetHeight(50);
                this.brennstoffHandler.ChangeImage(imgData);
            }
            }catch(Exception e){
                // Any failure while swapping is logged as an error and not rethrown.
                BraneRa.SingletonProvider<BraneRa.MhErrorLogger>.Instance.Add(e, BraneRa.MhLogEntry.MessageStatus.ERROR);
            }
        }

        public override string ToString()
        {
            return "FEUERSTAETTE";
        }

        protected override void ChangeSizesOnZoom(Zoom zoom)  
        {
            base.ChangeSizesOnZoom(zoom);
            // Reapplying the stored fuel after the base zoom handling swaps between the _Klein and
            // normal files when CombinedFactor crosses 100.
            this.ChangeBrennstoff(brennstoff);
        }
    }
}
