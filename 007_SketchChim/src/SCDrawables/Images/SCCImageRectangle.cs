/*
 * Image rectangle pairs an SCCImage with an SCRectangle, both built from the same handler, so the
 * picture draws together with a rectangle whose outline is the path. When created with a parent
 * size, Draw anchors it inside that parent according to the handler's alignment. BaseFileReceiver
 * is the shared base for objects a file helper loads into. Its start methods store the helper,
 * watcher, id and file list, then pass the receiver itself to the helper, and SetStatus publishes
 * the result and notifies the watcher.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Newtonsoft.Json;
using SketchChim.FileSync;
using SketchChim.Menus;
using SketchChim.SCDrawables;
using SketchChim.SCDrawables.Paths;
using SketchChim.SCDrawables.Rectangle;
using SketchChim.SCProperties;
using SketchChim.Records;
using SketchChim.SCViewModel;
using SkiaSharp;
using SketchChim.SCDrawables.Images;
using static SketchChim.SCProperties.StaticPropInfo;
namespace SketchChim.SCDrawables.Images
{
    public class SCCImageRectangle : SCBaseImageContainer, ISCPathTraceable, ISCImage
    {

        [JsonConstructor]
        public SCCImageRectangle() { }
        public SCCImageRectangle(SCViewData.ViewType vt, ISCImageDrawableHandler imgtype, bool centered) : base(vt, imgtype, centered)
        {
            ClickMarkerContainer = true;
        }

        /// <summary>
        /// Built uncentered so that Draw can place it by alignment within parentSize.
        /// </summary>
        public SCCImageRectangle(SCViewData.ViewType vt, ISCImageDrawableHandler imgtype, SCSize parentSize) : base(vt, imgtype, false)
        {
            this.parentSize = parentSize;
            ClickMarkerContainer = true;
        }

        public override bool MainContainer => false;

        [JsonProperty]
        SCSize parentSize { get; set; }

        public void Resize(int? width, int? height, bool keepAspect = true)
        {
            image.Resize(width, height, keepAspect);
        }

        public void Reload()
        {
            image?.Reload();
        }

        public void SaveFile(SCFileInfo fi = null)
        {
            image.SaveFile(fi);
        }

        public override void Initialize(ISCDrawRecord owner)
        {
            base.Initialize(owner);
            if (image == null)
            {
                image = new SCCImage(BaseViewType, handler, false);
                AddToDrawables(image);
            }
            if (rectangle == null)
            {
                rectangle = new SCRectangle(BaseViewType, handler);
                AddToDrawables(rectangle);
            }
        }

        public override List<SCPoint> GetPath(out ISCPathTraceable drawable)
        {
            if (GetInvisible(SCViewData.ViewType.Current)) return base.GetPath(out drawable);
            return rectangle.GetPath(out drawable);
        }
        public override void Draw(SKCanvas canvas)
        {

            // This runs on every draw when a parent size is set and the handler does not fill the
            // space. The transformation under the owner's dummy key is cleared and replaced by an
            // offset to the alignment point. Example: a 100 by 60 parent with RIGHT and BOTTOM
            // gives (100, 60), CENTER and MIDDLE gives (50, 30), and any other alignment leaves 0
            // on that axis.
            if (parentSize != null && !handler.GetFillsSpace())
            {
                ResetTransformations(owner.GetDummyPropInfoType());
                float directionY = 0;
                if (handler.GetPositioning().FromOwnerY == ALIGNMENTY.BOTTOM) directionY = parentSize.Height;
                else if (handler.GetPositioning().FromOwnerY == ALIGNMENTY.MIDDLE) directionY = parentSize.Height / 2;
                float directionX = 0;
                if (handler.GetPositioning().FromOwnerX == ALIGNMENTX.RIGHT) directionX = parentSize.Width;
                else if (handler.GetPositioning().FromOwnerX == ALIGNMENTX.CENTER) directionX = parentSize.Width / 2;

                AddLocalTranslation(new SCPoint(directionX, directionY), owner.GetDummyPropInfoType());
                RefreshPosition();
            }
            base.Draw(canvas);
        }
    }

    public abstract class BaseFileReceiver : ISCFileReceiver
    {

        protected ISCFileHelper helper;
        protected IFileWatcher watcher;
        /// <summary>
        /// Copied into File by SetStatus.
        /// </summary>
        protected object loadedFile;
        protected string fileId;

        public abstract bool GetAssemblyFileStream(string file);

        public List<SCFileInfo> FileInfos { get; set; }
        public SCFileInfo FileInfo { get; set; }



        protected bool loaded;

        public BaseFileReceiver()
        {

        }
        private void Init(ISCFileHelper helper, string fileId, List<SCFileInfo> fileinfos, IFileWatcher owner = null)
        {
            this.fileId = fileId;
            this.helper = helper;
            this.FileInfos = fileinfos;
            this.watcher = owner;
        }
        /// <summary>
        /// With a null helper the arguments are stored but no load starts, so Loaded stays as it
        /// was.
        /// </summary>
        public void StartLoadFileAsync(ISCFileHelper helper, IFileWatcher owner, string fileId, List<SCFileInfo> fileinfos, CloudLibrary.ICloudConnect icloud = null)
        {
            this.Init(helper, fileId, fileinfos, owner);
            if (helper != null) helper.LoadFileAsync(this, icloud);
        }
        public void StartLoadFile(ISCFileHelper helper, string fileId, List<SCFileInfo> fileinfos, CloudLibrary.ICloudConnect icc, IFileWatcher owner = null)
        {
            this.Init(helper, fileId, fileinfos, owner);
            if (helper != null) helper.LoadFile(this, icc);
        }
        public object File { get; set; }

        /// <summary>
        /// Single-slot semaphore, exposed to callers through the Semaphore property.
        /// </summary>
        private SemaphoreSlim semaphore = new SemaphoreSlim(1);
        /// <summary>
        /// Publishes loadedFile as File, sets Loaded, and then notifies the watcher, if any, with
        /// the stored file id, so the watcher sees File already set.
        /// </summary>
        public void SetStatus(bool loaded, bool inProgress = false)
        {


            File = loadedFile;
            this.Loaded = loaded;
            watcher?.NotifyFileArrival(fileId);
        }

        /// <summary>
        /// The default accepts any stream and reports success without reading it; the method is
        /// virtual so subclasses can parse the data.
        /// </summary>
        public virtual bool FillFileContainer(Stream file, FILETYPE from = FILETYPE.FROMURL)
        {
            return true;
        }

        public bool Loaded { get => loaded; set => loaded = value; }

        public SemaphoreSlim Semaphore => semaphore;
    }
}
