/*
 * Acts as a main container whose single image rectangle child forms the drawing background.
 * Initialize creates that child with click markers enabled and registers it among the drawables.
 * DrawThis paints every registered drawable in order. ChangeBackground deletes the current image
 * file and then asks the handler to load a new image from a URL, while clicks and mouse-up are
 * ignored.
 */
using System;
using BraneRa;
using SharedChim;
using SketchChim.FileSync;
using SketchChim.Records;
using SketchChim.SCViewData;
using SkiaSharp;

namespace SketchChim.SCDrawables.Images
{
    public class SCCBackground : SCBaseImageContainer
    {
        [Newtonsoft.Json.JsonConstructor]
        public SCCBackground() : base()
        {
        }

        public SCCBackground(ViewType vt, ISCImageDrawableHandler handler) : base(vt, handler, false)
        {
        }
        [Newtonsoft.Json.JsonIgnore]
        public static float BACKGROUND_SIZE = 13400;

        public override bool MainContainer { get => true; }

        public void SaveImage(SCFileInfo fi = null)
        {
            image?.SaveFile(fi);
        }

        public override void Initialize(ISCDrawRecord owner)
        {
            base.Initialize(owner);
            bool addImage = false;
            // The child is only created when no image is present, so a repeated Initialize call
            // adds no second child.
            if (image == null)
            {
                image = new SCCImageRectangle(BaseViewType, handler, true)
                {
                    ClickMarkerContainer = true
                };
                addImage = true;
            }

            if (addImage)
            {
                AddToDrawables(image);
            }
        }

        public void ChangeBackground(string url)
        {
            try
            {
                // A failed delete is logged and swallowed so the image change below still runs.
                System.IO.File.Delete(handler.GetFilePath().File);
            }
            catch(Exception e)
            {
                MhErrorLogger.Instance.Add(e);
            }

            // The handler must be an SCImageDrawableData or this cast throws; its copy gets the
            // URL as alternative source and is then handed back to the handler.
            SCImageDrawableData data = new SCImageDrawableData((SCImageDrawableData)handler);
            data.SetAlternative(new SCFileInfo(FILETYPE.FROMURL, url));
            handler.ChangeImage(data);
        }

        protected override void DrawThis(SKCanvas canvas)
        {
            foreach (ISCDrawable drawable in GetDrawables<ISCDrawable>())
            {
                drawable.Draw(canvas);
            }
        }

        public override object GotClicked(MDPlattformAdapter.IAlertReceiver iar)
        {
            return null;
        }

        public override void MouseUp(SCPoint point)
        {
        }

        public override string ToString()
        {
            return "BACKGROUND";
        }
    }
}
