/*
 * Drawable that shows a bitmap or an SVG described by an ISCImageDrawableHandler, keeping the
 * decoded content in a SkiaImageFileReceiver. Reload asks the receiver to load the handler's file
 * list, either in the background or directly. A notification under the name "bitmap" then clears
 * the in-progress flag, computes the draw size through Resize, requests a redraw and informs the
 * owning record. Draw does nothing until the receiver reports Loaded. SaveFile writes the bitmap
 * as JPEG while holding the receiver's semaphore.
 */
using BraneRa;
using Newtonsoft.Json;
using SketchChim.Interfaces.ISCDrawables;
using SketchChim.FileSync;
using SketchChim.Menus;
using SketchChim.SCProperties;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;
using SkiaSharp;
using SkiaSharp.Extended.Svg;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading;
using LorleVel;
using Xamarin.Forms;

namespace SketchChim.SCDrawables.Images
{
    public class SCSkiaImage : SCBaseDrawable, ISCSkiaImage , ISCImage, IImageFileWatcher
    {
        protected static readonly object locker = new object();
        #region fields

        /// <summary>
        /// bitmap and SvgImage are typed views of the same ifr.File slot, so assigning one replaces
        /// the other.
        /// </summary>
        private SkiaImageFileReceiver ifr = new SkiaImageFileReceiver();
        public bool ResizeAllowed;
        protected SCFileInfo savedUrlType;
        /// <summary>
        /// Draw size computed by Resize. It stays at zero until Resize gets a width or height for a
        /// bitmap, and a bitmap is drawn into this rectangle.
        /// </summary>
        protected int calcedWidth, calcedHeight;
        #endregion
        #region properties



        [JsonIgnore]
        public SKSvg SvgImage
        {
            get
            {
                return ifr.File as SKSvg;
            }
            set
            {
                ifr.File = value;
            }
        }

        /// <summary>
        /// Set from the bitmap's dimensions, the SVG's cull rectangle or Resize. GetsClicked uses
        /// it as the hit rectangle in local coordinates.
        /// </summary>
        public SCSize Size { get; set; }
        [JsonIgnore]
        public SemaphoreSlim Semaphore { get { return ifr.Semaphore; } }
        protected bool InProgress { get { return handler.InProgress; } set { handler.InProgress = value; } }
        protected ISCImageDrawableHandler handler { get { return (ISCImageDrawableHandler)base.handler; } }
        protected SKBitmap bitmap
        {
            get
            {
                return ifr.File as SKBitmap;
            }
            set
            {
                ifr.File = value;
            }
        }

        public SKBitmap GetBitmap()
        {
            return bitmap;
        }

        #endregion
        #region constructor
        [JsonConstructor]
        public SCSkiaImage() : base() { }
        public SCSkiaImage(SCViewData.ViewType vt, ISCImageDrawableHandler imgtype) : base(vt, imgtype)
        {
        }
        #endregion
        #region methods
        protected override void CanvasDraw(SKCanvas canvas, SKPaint paint)
        {
            if (bitmap == null && SvgImage == null)
                return;
            if (bitmap != null)
            {

                // The bitmap is scaled into a rectangle that starts at the handler's start point
                // and measures calcedWidth by calcedHeight. An SVG is drawn at its native size
                // with no scaling.
                canvas.DrawBitmap(bitmap, new SKRect(handler.GetStartingX(),
                    handler.GetStartingY(), handler.GetStartingX() + calcedWidth, handler.GetStartingY() + calcedHeight));
            }
            else
            if (SvgImage != null)
            {
                canvas.DrawPicture(SvgImage.Picture, handler.GetStartingX(), handler.GetStartingY());
            }
        }
        protected override void DrawThis(SKCanvas canvas)
        {
            CanvasAction(canvas, null);
        }
        public void SetBitmap(SKBitmap bitmap)
        {
            // A null bitmap leaves the previous Size in place.
            this.bitmap = bitmap;
            if (bitmap != null)
                this.Size = new SCSize(bitmap.Width, bitmap.Height);
        }
        public void SaveFile(FileSync.SCFileInfo fi = null)
        {
            bool acquired = false;
            try
            {
                // Waits up to 3 seconds for the receiver's semaphore. On timeout nothing is saved
                // and nothing is logged.
                if (Semaphore.Wait(3000))
                {
                    acquired = true;
                    if (fi == null)
                        fi = handler.GetFilePath();
                    string path = fi.File;
                    if (string.IsNullOrEmpty(path))
                        return;
                    if (bitmap == null)
                        return;
                    // Nothing is written until the receiver reports Loaded.
                    if (!ifr.Loaded)
                        return;
                    switch (fi.Type)
                    {
                        // For DROPBOX targets nothing is written. Types other than FROMFILE have
                        // no case here and also write nothing.
                        case FileSync.FILETYPE.DROPBOX:
                            {
                                break;
                            }
                        case FileSync.FILETYPE.FROMFILE:
                            {
                                // Paths that contain "?raw=1" are skipped. A path with no
                                // extension gets ".jpg", so "sketch" becomes "sketch.jpg".
                                if (path.Contains("?raw=1"))
                                    break;
                                if (!System.IO.Path.HasExtension(path))
                                {
                                    path += ".jpg";
                                }
                                using (var image = SKImage.FromBitmap(bitmap))
                                using (var data = image.Encode(SKEncodedImageFormat.Jpeg, 40))
                                using (var stream = System.IO.File.Create(path))
                                {
                                    data.SaveTo(stream);
                                }
                                break;
                            }
                    }
                }
            }
            catch (System.Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex);
            }
            finally
            {
                try
                {
                    // The semaphore is released only if Wait succeeded, so an early return or a
                    // timeout never releases it.
                    if (acquired)
                        Semaphore.Release();
                }
                catch (System.Exception ex)
                {
                   SingletonProvider<MhErrorLogger>.Instance.Add(ex);
                }
            }
        }
        void UploadFileCompleted(RunWorkerCompletedEventArgs e)
        {

        }

        /// <summary>
        /// Fits the bitmap into the requested box and always keeps its aspect ratio. Example: a
        /// 400x200 bitmap has scale 2; a request of 300x300 gives scale2 = 1, which is below 2, so
        /// newh = 300 / 2 = 150 and the draw size is 300x150. With only a height of 100, width
        /// becomes 200 and the result is 200x100. For an SVG, nothing is changed.
        /// </summary>
        public void Resize(int? width, int? height, bool keepAspectRatio = true)
        {
            try
            {
                if (bitmap == null && SvgImage==null)
                    return;

                if (bitmap != null)
                {
                    if (width != null || height != null)
                    {

                        float scale = ((float)bitmap.Width) / bitmap.Height;
                        if (width == null)
                            width = (int)(height.Value * scale);
                        if (height == null)
                            height = (int)(width.Value / scale);
                        float scale2 = ((float)width.Value) / height.Value;
                        float neww = width.Value;
                        float newh = height.Value;
                        if (scale2 > scale)
                        {
                            neww = (float)height.Value * (float)scale;
                        }
                        else
                        {
                            newh = (float)width.Value / (float)scale;
                        }
                        this.calcedHeight = (int)newh;
                        this.calcedWidth = (int)neww;
                    }
                    // This runs even when both arguments are null, and then sets Size to the last
                    // computed draw size, or 0x0 if none has been computed.
                    Size = new SCSize(calcedWidth, calcedHeight);
                }
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex);
            }
        }

        public void Reload()
        {
            // The async path marks the handler as in progress, and NotifyFileArrival clears the
            // mark. Both paths register the load under the name "bitmap".
            if (handler.AsyncLoad)
            {
                ifr.StartLoadFileAsync(Xamarin.Forms.DependencyService.Get<SketchChim.SCViewData.
                    ISCPlatformAdapter>()?.FileHelper, this, "bitmap", FileInfos, SketchDataObjekt.GetConnectedCloud());
                     handler.InProgress = true;
            }
            else
            ifr.StartLoadFile(Xamarin.Forms.DependencyService.Get<SketchChim.SCViewData.ISCPlatformAdapter>()?.FileHelper, "bitmap", FileInfos, SketchDataObjekt.GetConnectedCloud(), this);
            // Both flags are cleared once the load has started, so later changes to the handler
            // raise them again.
            handler.Changed = false;
            handler.ImageChanged = false;
        }

        public override void Draw(SKCanvas canvas)
        {
            // Nothing is drawn until the receiver has loaded, which includes the time an async
            // load is still running.
            if (!ifr.Loaded)
                return;
            base.Draw(canvas);
        }
        public override void LoadAfterFile()
        {
            this.Initialize();
        }
        public bool FillFileContainer(System.IO.Stream file, FileSync.FILETYPE from = FileSync.FILETYPE.FROMURL)
        {
            if (from == FileSync.FILETYPE.FROMFILE || from == FileSync.FILETYPE.FROMRESOURCES || from == FileSync.FILETYPE.FROMURL || from == FileSync.FILETYPE.JUSTSTREAM)
            {
                using (SKManagedStream manStream = new SKManagedStream(file))
                {
                    // SetBitmap also updates Size. An undecodable stream stores null and still
                    // returns true.
                    SetBitmap(SKBitmap.Decode(manStream));
                }
                return true;
            }
            else
            {
                return false;
            }

        }
        public bool GetAssemblyFileStream(string file)
        {
            try
            {
                // Uses the same resource prefix as SkiaImageFileReceiver, so a name like
                // "Error.png" resolves to "SketchChim.SCDrawables.Images.Error.png".
                using (System.IO.Stream stream = GetType().GetTypeInfo().Assembly.GetManifestResourceStream("SketchChim.SCDrawables.Images." + file))

                {
                    if (System.IO.Path.GetExtension(file) == ".svg")
                    {
                        SKSvg sksvg = new SKSvg();
                        sksvg.Load(stream);
                        SvgImage = sksvg;
                        Size = new SCSize(sksvg.Picture.CullRect.Width, sksvg.Picture.CullRect.Height);
                    }
                    else
                    {
                        FillFileContainer(stream, FileSync.FILETYPE.FROMRESOURCES);
                    }
                    return true;
                }
            }
            catch (System.Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex);
                return false;
            }

        }


        [JsonIgnore]
        public List<SCFileInfo> FileInfos
        {
            get
            {
                // The order is main, alternative, error, with null entries removed. With
                // SCImageDrawableData as the handler, GetError never returns null, so the list
                // holds at least the error entry.
                var retList = new List<SCFileInfo>() { handler.GetFilePath(), handler.GetAlternative(), handler.GetError()};
                retList.RemoveAll(item => item == null);
                return retList;
            }
        }
        #endregion
        public override void Initialize(Records.ISCDrawRecord owner = null)
        {
            base.Initialize(owner);

        }
        public override bool GetsClicked(SCPoint point, SELECTIONTYPE sel = SELECTIONTYPE.Click)
        {
            // When the selection area is CLICKTYPE.None the image is never hit, and Selected is
            // left unchanged.
            if (handler.GetSelectionArea() == CLICKTYPE.None)
                return false;
            ClickedPoint = null;
            // The point is mapped back through the final matrix so it can be tested against the
            // untransformed rectangle from (0,0) to Size.
            SKPoint nn = GetInversePoint(point, MATRIXTYPE.FINAL).GetSKP();
            SKRect ogContained = new SKRect(0, 0, this.Size.Width, this.Size.Height);
            if (ogContained.Contains(nn))
            {
                ClickedPoint = point;
                return true;
            }
            // A miss also deselects the image.
            Selected = false;
            return false;
        }

        public override string ToString()
        {
            return "IMAGE";
        }

        public override StaticPropInfo GetPropInfoType()
        {
            return StaticPropInfo.DRAWABLE_IMAGE;
        }
        public bool Loaded
        {
            get
            {
                return ifr.Loaded;
            }
        }

        public void NotifyFileArrival(string name)
        {
            // Only "bitmap", the name Reload registers, leads to any follow-up; other names are
            // ignored.
            if (name == "bitmap")
            {
                handler.InProgress = false;
                this.Resize();
                SketchDataObjekt.Dbrh.Redraw = true;
                // If OwnerId is null or no record has a matching id, no record is informed.
                SketchDataObjekt.GetRecordsAsList().FirstOrDefault(x => OwnerId != null && x.GetId() == OwnerId)?.OnImageArrival(this);
            }
        }

        public void Resize()
        {
            // Passes the handler's width and height as nullable ints. A null handler or null value
            // leaves that side to be derived from the aspect ratio, and if both are null the
            // previous draw size is kept.
            this.Resize(handler?.GetWidth()==null?(int?)null:(int?)handler?.GetWidth(),
                handler?.GetHeight() == null ? (int?)null : (int?)handler?.GetHeight());
        }

        public  ISCImageDrawableHandler GetHandler()
        {
            return handler;
        }

        public bool IsInProgress()
        {
            return InProgress;
        }

        public bool IsLoaded()
        {
            return Loaded;
        }
    }
}
