/*
 * Paints a sketch view and its property canvases with SkiaSharp, handles pointer and zoom input,
 * and writes snapshot images. OnSkiaPaint is the paint entry: it returns early while loading or
 * saving, throttles by a stopwatch, runs DoBeforeDraw (PreparePaint, PrepareCenter, pending
 * snapshot saves, canvas clearing and matrix setup, PrepareRecordsPaint), then draws records under
 * the static semaphore. MouseDown, MouseMove, MouseWheel, Pinch and Center change selection,
 * translation or zoom and usually set Dbrh.Redraw so a later paint shows the change. Snapshot
 * requests are flags consumed on later paints, which signal AutoResetEvents to waiting threads.
 * The static semaphore also guards the background thread started by MoveObjects.
 */
using DropboxLibrary;
using BraneRa;
using SketchChim.FileSync;
using SketchChim.Pages;
using SketchChim.PlatformAdapter;
using SketchChim.Records;
using SketchChim.Records.Dummies;
using SketchChim.SCDrawables;
using SketchChim.SCDrawables.Images;
using SketchChim.SCDrawables.Text;
using SketchChim.SCProperties;
using SketchChim.SCProperties.Appearances;
using SketchChim.SCViewData;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using LorleVel;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;

namespace SketchChim.SCViewModel
{
    /// <summary>
    /// Base view model for Skia-painted views; subclasses supply the record holder, the file I/O
    /// and the view name.
    /// </summary>
    public abstract class VMSkiaBase : VMBase
    {

        /// <summary>
        /// Reads the matrix stored by OnSkiaPaint after the zoomed save level is popped, that is,
        /// the matrix used for UI records. It stays null until the first completed paint.
        /// </summary>
        public static System.Nullable<SKMatrix> CanvasMatrix()
        {
            lock (CanvasMatrixLock) { return canvasMatrix; }
        }
        public static void SetCanvasMatrix(SKMatrix? matrix)
        {
            lock (CanvasMatrixLock) { canvasMatrix = matrix; }
        }

        /// <summary>
        /// Reads the full content matrix (DPI scale plus view transform) that was in effect while
        /// the non-UI records were drawn in OnSkiaPaint.
        /// </summary>
        public static System.Nullable<SKMatrix> InterfaceMatrix()
        {
            lock (InterfaceMatrixLock) { return interfaceMatrix; }
        }
        public static void SetInterfaceMatrix(SKMatrix? matrix)
        {
            lock (InterfaceMatrixLock) { interfaceMatrix = matrix; }
        }

        /// <summary>
        /// One permit shared by every instance, because it is static. OnSkiaPaint waits up to 15
        /// seconds for it, while the MoveObjects thread waits without a limit, so drawing and
        /// record moving never run at the same time.
        /// </summary>
        private static readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);
        public static SemaphoreSlim SemaphoreSlim => _semaphore;
        public static SKRect CanvasSize { get; set; }

        public ISCPaintedViewData paintedView => CurrentView as ISCPaintedViewData;

        protected bool ZoomAllowed = true;
        /// <summary>
        /// Kept as an int so the flag can be read and written with Interlocked; 1 means a load is
        /// running.
        /// </summary>
        private static int inLoad = 0;
        public static bool InLoad
        {
            get
            {
                // CompareExchange with equal comparand and value acts as an atomic read: it writes
                // 1 only where the field already holds 1, so the field never changes, and it
                // returns the current value.
                return Interlocked.CompareExchange(ref inLoad, 1, 1) == 1;
            }
            set
            {
                if (value)
                {
                    // Switches 0 to 1 only; setting true while the flag is already set leaves it
                    // at 1.
                    Interlocked.CompareExchange(ref inLoad, 1, 0);
                }
                else
                {
                    Interlocked.CompareExchange(ref inLoad, 0, 1);
                }
            }
        }
        /// <summary>
        /// Uses the same Interlocked scheme as InLoad but per instance, and raises PropertyChanged
        /// on every assignment, even when the value does not change.
        /// </summary>
        public bool InSave
        {
            get => Interlocked.CompareExchange(ref inSave, 1, 1) == 1;
            set
            {
                if (value)
                {
                    Interlocked.CompareExchange(ref inSave, 1, 0);
                }
                else
                {
                    Interlocked.CompareExchange(ref inSave, 0, 1);
                }
                OnPropertyChanged(nameof(InSave));
            }
        }
        int inSave;
        /// <summary>
        /// Stays true until PrepareRecordsPaint clears both sources, so the per-record
        /// LoadBeforeDraw pass runs once after each load or start.
        /// </summary>
        protected bool firstPaintAfterLoadOrStart => firstPaintAfterLoad || paintedView.FirstTimePaintAfterStart;
        bool firstRun = false;

        /// <summary>
        /// Snapshot request flags: SaveViewsAsImage clears requestAufrissImage and
        /// requestGrundrissImage once the matching view is captured, and SaveSurfaceAsImage clears
        /// saveSurface.
        /// </summary>
        protected bool requestAufrissImage = false;
        protected bool firstPaintAfterLoad = false;
        protected bool saveSurface = false;

        protected bool requestGrundrissImage = false;
        /// <summary>
        /// Set to ViewName after each completed draw. SaveViewsAsImage compares it with the
        /// ViewType names, so it only stores a snapshot of the view that was actually drawn last.
        /// </summary>
        protected string lastDrawnView = ViewType.None.ToString();
        protected SCPoint dragDroplastPoint = new SCPoint();
        protected SCPoint lastPoint = new SCPoint();

        /// <summary>
        /// Signalled by SaveViewsAsImage once the Grundriss or Aufriss bytes are stored, to release
        /// a thread waiting for that snapshot.
        /// </summary>
        protected AutoResetEvent grundrissWait = new AutoResetEvent(false);
        protected AutoResetEvent aufrissWait = new AutoResetEvent(false);
        public static AutoResetEvent GrundrissBoundingBoxWait = new AutoResetEvent(false);
        public static AutoResetEvent AufrissBoundingBoxWait = new AutoResetEvent(false);
        /// <summary>
        /// OnSkiaPaint skips frames while less than 20 ms have passed on this watch, and restarts
        /// it after each frame that reaches the draw section.
        /// </summary>
        protected Stopwatch stopwatch = new Stopwatch();
        public static int run = 0;
        public static int forceBoundingBoxCounter = 0;
        /// <summary>
        /// Signalled after a property canvas image has been written to disk by SaveViewsAsImage.
        /// </summary>
        public AutoResetEvent propertyImageWait = new AutoResetEvent(false);
        public bool requestPropertyImage = false;
        public bool pdfRequest;
        /// <summary>
        /// Reads the platform DPI into Scale, sets WindowFactor to Startsize divided by pixel
        /// width, and derives scaledSize in DPI-independent units. Example: Startsize 1000, width
        /// 2000, DPI 2 gives WindowFactor 0.5 and scaledSize 1000 wide. When Startsize is null,
        /// .Value throws, the catch logs it, and scaledSize keeps its previous value.
        /// </summary>
        private void PreparePaint(int width, int height)
        {
            System.Console.WriteLine("PreparePaintThreadStart");
            try
            {

                Scale = DependencyService.Get<ISCPlatformAdapter>().GetDpi();
                // On the very first paint, all painted views drop their pan state, so no earlier
                // translation carries over into the new window size.
                if (paintedView.FirstTimePaintAfterStart)
                {
                    paintedView.Zoom.WindowFactor = (DependencyService.Get<ISCPlatformAdapter>().Startsize / width).Value;
                    foreach (ISCPaintedViewData item in SketchDataObjekt.Dbrh.Views.OfType<ISCPaintedViewData>())
                    {
                        try
                        {
                            item.Starttranslation = new SCPoint(0, 0);
                            item.Savedtranslation = new SCPoint(0, 0);
                            item.Translation = new SCPoint(0, 0);
                        }
                        catch (Exception e) { SingletonProvider<MhErrorLogger>.Instance.Add(e); }
                    }
                }
                else
                {
                    paintedView.Zoom.WindowFactor = (DependencyService.Get<ISCPlatformAdapter>().Startsize / width).Value;
                }
                scaledSize = new SKSize(width / Scale, height / Scale);
            }
            catch (Exception e) { SingletonProvider<MhErrorLogger>.Instance.Add(e); }
        }

        /// <summary>
        /// Runs on the paint path before drawing. After a load or start it calls LoadBeforeDraw on
        /// every record, not only the shown ones, then clears both first-paint flags. On every
        /// frame it then informs shown records that lack a property for this view, and starts
        /// record moving when the holder asks for it.
        /// </summary>
        private void PrepareRecordsPaint()
        {
            if (firstPaintAfterLoadOrStart)
            {
                System.Console.WriteLine("PrepareRecordsPaintThreadStart");
                foreach (ISCDrawRecord record in SketchDataObjekt.GetRecordsAsList())
                {
                    try
                    {
                        record.LoadBeforeDraw();
                    }
                    catch (Exception e) { SingletonProvider<MhErrorLogger>.Instance.Add(e); }
                }
                paintedView.FirstTimePaintAfterStart = false;
                firstPaintAfterLoad = false;
            }
            // Only non-dummy shown records whose CurrentViewProperty is null receive ViewChanged
            // with the current view type and zoom. Records that already have a view property are
            // not touched here.
            foreach (ISCDrawRecord record in CurrentView.GetShownRecords().Where((x => !(x is ISCDummyRecord) && x.CurrentViewProperty() == null)))
            {
                try
                {
                    record.ViewChanged(currentViewType, paintedView.Zoom);
                }
                catch (Exception e) { SingletonProvider<MhErrorLogger>.Instance.Add(e); }
            }
            if (SketchDataObjekt.Dbrh.MovingNecessary)
            {
                MoveObjects();
            }
            System.Console.WriteLine("PrepareRecordsPaintThreadEnd");
        }
        /// <summary>
        /// Order matters: PreparePaint fills Scale and scaledSize, which ScaleAndTranslateCanvas
        /// reads. Snapshots are taken before Clear, so they capture the frame drawn on the previous
        /// paint. Two saves are pushed: OnSkiaPaint pops the inner one after the content records
        /// and the outer one at the end.
        /// </summary>
        private void DoBeforeDraw(SKSurface surface, int width, int height)
        {
            System.Console.WriteLine("DoBeforeDrawStart");
            try
            {
                // Returning here skips all preparation, but OnSkiaPaint already checks the same
                // flags, so this guards only against a load or save that starts in between.
                if (InLoad || InSave) return;
                PreparePaint(width, height);

                PrepareCenter();

                if (saveSurface) SaveSurfaceAsImage(surface);

                if (requestGrundrissImage || requestAufrissImage) SaveViewsAsImage(surface);
                SKCanvas canvas = surface.Canvas;


                canvas.Clear(SKColors.White);
                // ResetMatrix makes both saved levels start from identity, so the matrix restored
                // after the content records does not depend on the previous frame.
                canvas.ResetMatrix();
                canvas.Save();

                canvas.Save();
                // DPI scaling is applied first, so the view matrix below works in the
                // DPI-independent units of scaledSize.
                canvas.Scale(Scale);

                SKMatrix skmatrix = ScaleAndTranslateCanvas();
                canvas.Concat(ref skmatrix);
                // Stores the complete content matrix before any record draws, so the view data can
                // map between screen and logical coordinates.
                paintedView.InitialMatrix = canvas.TotalMatrix;
                PrepareRecordsPaint();
            }
            catch (Exception e) { SingletonProvider<MhErrorLogger>.Instance.Add(e); }
            System.Console.WriteLine("DoBeforeDrawEnd");
        }
        /// <summary>
        /// On the first paint after start it requests centering and marks the bounding boxes stale.
        /// Whenever FirstTimeCenterCorrect is set, Center runs once and the flag is cleared, also
        /// when Center or the outer block fails, so a failing center is not retried on every frame.
        /// </summary>
        private void PrepareCenter()
        {
            try
            {
                if (paintedView.FirstTimePaintAfterStart)
                {
                    paintedView.FirstTimeCenterRequest = true;
                    paintedView.BoundingBoxesCorrect = false;
                }
                if (paintedView.FirstTimeCenterCorrect)
                {
                    try
                    {
                        Center(paintedView);
                    }
                    catch (Exception e) { SingletonProvider<MhErrorLogger>.Instance.Add(e); }
                    paintedView.FirstTimeCenterCorrect = false;
                }
            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e);
                paintedView.FirstTimeCenterCorrect = false;
            }

        }

        /// <summary>
        /// Builds the view transform with PostConcat, so the steps apply in order to a logical
        /// point: pan translation divided by WindowFactor, global rotation, a scale from the
        /// 1000-unit logical space to scaledSize, the zoom percentage, then a shift to the view
        /// centre. Example: scaledSize 800x600, zoom 200, Translation (50,0), WindowFactor 0.5, no
        /// rotation maps (0,0) to (100,0), (80,0), (160,0) and finally (560,300).
        /// </summary>
        protected SKMatrix ScaleAndTranslateCanvas()
        {
            // ZoomFactor is a percentage, so 100 means scale 1 and 250 means 2.5.
            float tempscale = paintedView.Zoom.ZoomFactor / 100;
            {

                SKMatrix ret = SKMatrix.CreateIdentity();
                try
                {
                    SKMatrix.PostConcat(ref ret, SKMatrix.CreateTranslation(paintedView.Translation.X / paintedView.Zoom.WindowFactor, paintedView.Translation.Y / paintedView.Zoom.WindowFactor)); //Translation by gesture
                    SKMatrix.PostConcat(ref ret, SKMatrix.CreateRotationDegrees((float)paintedView.GlobalRotation)); //Global rotation
                    // Width and height are scaled separately, so a non-square view stretches the
                    // 1000x1000 logical space unevenly.
                    SKMatrix.PostConcat(ref ret, SKMatrix.CreateScale(scaledSize.Width / 1000, scaledSize.Height / 1000)); //getstartskaliert, 1000 ist die Konstante Größe

                    SKMatrix.PostConcat(ref ret, SKMatrix.CreateScale(tempscale, tempscale)); //ZoomScalierung
                    SKMatrix.PostConcat(ref ret, SKMatrix.CreateTranslation(scaledSize.Width / 2, scaledSize.Height / 2)); //Bezugspunkt für die Zoomscalierung ist die Mitte
                }
                catch (Exception e) { SingletonProvider<MhErrorLogger>.Instance.Add(e); }
                // When a step throws, the matrix is returned as far as it was built, which may be
                // identity.
                return ret;
            }
        }
        /// <summary>
        /// Pops the holder's load type, then has every record refresh its reference properties.
        /// Each record is guarded on its own, so one failure does not stop the rest.
        /// </summary>
        protected override void InitAllProperties()
        {
            try
            {
                SketchDataObjekt.Dbrh.PopLoadType();
                foreach (ISCDrawRecord record in SketchDataObjekt.GetRecordsAsList())
                {
                    try
                    {
                        record.RefreshReferenceProperties();
                    }
                    catch (Exception e) { SingletonProvider<MhErrorLogger>.Instance.Add(e); }
                }
            }
            catch (Exception e) { SingletonProvider<MhErrorLogger>.Instance.Add(e); }
        }

        /// <summary>
        /// Asks the user to confirm deleting rec, but only when something is selected. No prompt
        /// appears when the selection is a background or the only building record. The answer
        /// arrives in AlertYes with DELETE_OBJEKT and rec as parameter.
        /// </summary>
        protected void AlertDeletion(SCMuelleimer muelleimer, ISCDrawRecord rec)
        {
            if (Selection?.SelectedRecord == null)
                return;
            bool didAlert = false;
            // Count() == 1 means the selected building is the last record of that type.
            if (Selection.SelectedRecord is SCGebaeudeRecord && SketchDataObjekt.GetRecordsOfType(StaticPropInfo.REC_GEBAEUDE)?.Count() == 1)
            {
                didAlert = true;
            }
            if (!(Selection.SelectedRecord is ISCHintergrund || didAlert))
            {
                DependencyService.Get<IViewDependency>().Alert("Löschen", $"Wollen Sie {rec.GetMeaningfulName()} wirklich löschen?", true, MDPlattformAdapter.ALERTID.DELETE_OBJEKT, this, rec);

            }
        }
        /// <summary>
        /// Handles a hit on the record at index i of ShownRecords. A hit on the trash can while
        /// something is selected opens the delete prompt and leaves the selection unchanged.
        /// Otherwise the record becomes selected, gets the click point and GotClicked, a background
        /// also starts panning, and records after i are deselected.
        /// </summary>
        protected void RecordGetsClicked(ISCDrawRecord record, int i, SCPoint point)
        {
            clickedRecord = record;
            if (record is SCMuelleimer && selectedRecord != null)
            {
                AlertDeletion((SCMuelleimer)record, selectedRecord);
                return;
            }

            selectedRecord = record;

            var _ = record?.Selected;
            record.Selected = true;
            record.ClickedPoint = point;
            record.GotClicked(this);
            if (record is ISCHintergrund)
            {
                PrepareMovingAround(point);
            }
            // MouseDown already deselected the selected records before i while scanning, so
            // clearing the records after i leaves only the clicked one selected. The SyncRoot lock
            // keeps the count and the indexing consistent with other threads changing the list.
            lock (CurrentView.ShownRecords.SyncRoot)
            {
                if (i < CurrentView.ShownRecords.Count - 1)
                {
                    for (int j = i + 1; j < CurrentView.ShownRecords.Count; j++)
                    {
                        if (CurrentView.ShownRecords[j].Selected)
                        {
                            CurrentView.ShownRecords[j].OnDeselect();
                        }
                        CurrentView.ShownRecords[j].ClickedPoint = null;
                    }
                }
            }


            // Drag-and-drop records remember the press point as the start of the drag.
            if (clickedRecord.GetDragAndDrop())
            {
                dragDroplastPoint = point;
            }
        }
        /// <summary>
        /// Inverts the current view matrix into tempInv and maps the touch point into logical
        /// coordinates; the result becomes both the saved and the start translation for a pan.
        /// </summary>
        protected void PrepareMovingAround(SCPoint point)
        {
            ScaleAndTranslateCanvas().TryInvert(out tempInv);
            SCPoint xx = GetTranslationPoint(point);
            paintedView.Savedtranslation = xx;
            paintedView.Starttranslation = xx;
        }
        /// <summary>
        /// Uses tempInv as left by the last PrepareMovingAround, so it gives correct results only
        /// after a pan has been prepared with the current view matrix.
        /// </summary>
        protected SCPoint GetTranslationPoint(SCPoint point)
        {
            return new SCPoint(tempInv.MapPoint(point.GetSKP()));
        }
        SKMatrix tempInv = new SKMatrix();

        /// <summary>
        /// Clears the pan state of the given view, or of the current one when null, and moves it to
        /// its CenterTranslation or to the origin when none is set. Bounding boxes are marked stale
        /// because positions on screen change.
        /// </summary>
        public void Center(ISCPaintedViewData view = null)
        {
            try
            {
                if (view == null) view = paintedView;
                view.Starttranslation = new SCPoint(0, 0);
                view.Savedtranslation = new SCPoint(0, 0);
                if (view.CenterTranslation == null) view.Translation = new SCPoint(0, 0);
                else view.Translation = view.CenterTranslation;
                view.BoundingBoxesCorrect = false;
            }
            catch (Exception e) { SingletonProvider<MhErrorLogger>.Instance.Add(e); }
        }

        public override void Init(ControllerBase cont)
        {
            base.Init(cont);
        }
        /// <summary>
        /// Passes this view model's SpecialPaints dictionary to the platform adapter; it is null
        /// unless a subclass fills it.
        /// </summary>
        public virtual void SetSkia()
        {
            DependencyService.Get<ISCPlatformAdapter>().SpecialPaints = SpecialPaints;
        }
        /// <summary>
        /// Paints one property canvas for selectedRecord, or for PdfRecord when nothing is
        /// selected. Text properties are drawn first, then image properties, each chosen by an
        /// appearance that names this canvas. After that it drives the PDF flow, which saves the
        /// canvas image on the second paint after a request.
        /// </summary>
        public virtual void OnPropertySkiaPaint(SCProperty prop, SKSurface surface, int width, int height, float scale)
        {
            try
            {
                if (InLoad || (selectedRecord == null && PdfRecord == null)) return;
                ISCDrawRecord toUseRecord = selectedRecord ?? PdfRecord;
                System.Console.WriteLine("SkiaPropertyPaintStart");

                // First() throws when the property has no canvas appearance; the outer catch then
                // leaves the surface unchanged, because nothing has been cleared yet.
                ISCAPropertyCanvas propertyCanvas = prop.Appearances.OfType<ISCAPropertyCanvas>().First();


                PropscaledSize = new SKSize(width / scale, height / scale);

                SKCanvas canvas = surface.Canvas;
                canvas.Clear(SKColors.White);
                canvas.Save();

                canvas.Save();

                // When the record exposes a shared property with the same name, the property's
                // owner supplies the values drawn below instead of the record itself.
                SCSharedProperty _prop = toUseRecord.PropertyList().OfType<SCSharedProperty>().FirstOrDefault(x => x.Name.ToString() == prop.Name.ToString());

                ISCDrawRecord recordToUse = toUseRecord;
                if (_prop != null)
                {
                    ISCBaseRecord rec = _prop.GetOwner();
                    if (rec != null)
                    {
                        if (rec is ISCDrawRecord dr)
                        {
                            recordToUse = dr;
                        }
                    }
                }

                if (recordToUse != null)
                {
                    // Text entries are the AS_TEXT properties for this canvas plus the IMAGEORTEXT
                    // ones whose value is null or lacks ".png". Example: "roof.png" goes to the
                    // image list below, and "note" stays here. A null value lands in both lists.
                    List<SCProperty> textList = recordToUse.PropertyList().Where(x => (x.Appearances != null &&
                    x.Appearances.Any(y => y.Type.appearance == AppearanceEnum.ON_PROPSKIA_AS_TEXT &&
                    y.PropertySkiaName.Equals(prop.Name.ToString())))).ToList();
                    textList.AddRange(recordToUse.PropertyList().Where(x => (x.Appearances != null &&
                    x.Appearances.Any(y => y.Type.appearance == AppearanceEnum.ON_PROPSKIA_AS_IMAGEORTEXT &&
                    y.PropertySkiaName.Equals(prop.Name.ToString()))) &&
                    (x.Value == null || !((string)x.Value).Contains(".png"))));

                    foreach (SCProperty scp in textList)
                    {
                        try
                        {
                            // The string cast throws for a non-string value; the per-property
                            // catch then skips that property.
                            if (string.IsNullOrEmpty((string)scp.Value)) continue;
                            // The first text or image-or-text appearance tied to this canvas
                            // supplies position, anchoring and the multiline setting.
                            Appearance disp = scp?.Appearances?.Where(y => y.PropertySkiaName != null && y.PropertySkiaName.Equals(prop.Name.ToString()))
                                .FirstOrDefault(y => (y.Type.appearance == AppearanceEnum.ON_PROPSKIA_AS_TEXT ||
                                y.Type.appearance == AppearanceEnum.ON_PROPSKIA_AS_IMAGEORTEXT));
                            ISCTextDrawableData dtd = new SCTextDrawableData(1f, 0, currentViewType,
                                PAINT.FILL_TEXT, PAINT.TEXT, true, disp.Positioning);

                            dtd.SetStandardX(disp.Scp.X);
                            dtd.SetStandardY(disp.Scp.Y);
                            SCCText st = new SCCText(currentViewType, disp.Multiline, dtd,
                                scp, recordToUse.GetDummyPropInfoType(), propertyCanvas.GetSize());
                            st.Initialize(recordToUse);
                            st.VType = currentViewType;
                            st.RefreshSize();
                            st.DrawOnSkiaProperty(canvas);
                        }
                        catch (Exception e) { SingletonProvider<MhErrorLogger>.Instance.Add(e); }

                    }

                    // Image entries are the AS_IMAGE properties for this canvas plus the
                    // IMAGEORTEXT ones whose value is null or contains ".png", which complements
                    // the text selection above.
                    List<SCProperty> imageList = recordToUse.PropertyList().Where(
                        x => x.Appearances != null && x.Appearances.Any(y => y.Type.appearance == AppearanceEnum.ON_PROPSKIA_AS_IMAGE &&
                        y.PropertySkiaName.Equals(prop.Name.ToString()))).ToList();
                    imageList.AddRange(recordToUse.PropertyList().Where(
                        x => x.Appearances != null && x.Appearances.Any(y => y.Type.appearance == AppearanceEnum.ON_PROPSKIA_AS_IMAGEORTEXT &&
                        y.PropertySkiaName.Equals(prop.Name.ToString())) &&
                        (x.Value == null || ((string)x.Value).Contains(".png"))));



                    foreach (SCProperty scp in imageList)
                    {
                        try
                        {
                            // A value equal to SCAImageInProperties.INVISIBLE hides the image.
                            if ((string)scp.Value == SCAImageInProperties.INVISIBLE) continue;
                            IEnumerable<Appearance> displist = scp.Appearances.Where(y => y.PropertySkiaName != null && y.PropertySkiaName.Equals(prop.Name.ToString()));
                            // Picks the first IMAGEORTEXT appearance whatever canvas it names, or
                            // else an AS_IMAGE appearance for this canvas. The cast throws when
                            // that appearance is not an image appearance, and the catch skips the
                            // property.
                            ISCAImageInProperties disp = (ISCAImageInProperties)(scp.Appearances.FirstOrDefault(y => y.Type.appearance == AppearanceEnum.ON_PROPSKIA_AS_IMAGEORTEXT ||
                                (y.Type.appearance == AppearanceEnum.ON_PROPSKIA_AS_IMAGE && y.PropertySkiaName.Equals(prop.Name.ToString()))));
                            // The appearance's own file name takes precedence over the property
                            // value; when both are empty the property is skipped.
                            string filname = null;
                            if (!string.IsNullOrEmpty(disp.GetFrom().Filename))
                            {
                                filname = disp.GetFrom().Filename;
                            }
                            else if (!string.IsNullOrEmpty((string)scp.Value))
                            {
                                filname = (string)scp.Value;
                            }
                            else continue;

                            SCSize size = disp.GetSize();
                            ISCImageDrawableHandler dind = null;
                            {
                                // http and https values become a URL drawable that loads
                                // asynchronously. Any other value is loaded as a local file
                                // synchronously, so it is present for this paint, with a default
                                // size of 50x50 when the appearance has none.
                                ISCImageDrawableHandler fina = GetOnlineImage(scp, disp, canvas, currentViewType);
                                dind = fina ?? new SCImageDrawableData(new SCFileInfo(disp.GetFrom().Type, filname),
                                   size != null ? (int)size.Width : 50, size != null ? (int)size.Height : 50,
                                   currentViewType, CLICKTYPE.None, alternative_from: new SCFileInfo(disp.GetAlternativeFrom().Type, disp.GetAlternativeFrom().File ?? (string)scp.Value),
                                   _posing: disp.Positioning, fill_space: disp.FillsSpace());
                                ((SCImageDrawableData)dind).AsyncLoad = false;
                            }
                            dind.SetStandardX(disp.GetStandardPos().X);
                            dind.SetStandardY(disp.GetStandardPos().Y);
                            SCCImageRectangle im = new SCCImageRectangle(currentViewType, dind, propertyCanvas.GetSize());
                            if (im == null) continue;
                            im.Initialize(recordToUse);
                            im.Reload();
                            im.Resize((int)size.Width, (int)size.Height, false);
                            im.VType = currentViewType;
                            // Fill-space images are scaled so that their longer side matches the
                            // longer side of the appearance size. Example: image 400x200,
                            // appearance 100x80 gives width2 400, height2 100 and a factor of
                            // 0.25. They are then moved to the position of the first matching
                            // appearance.
                            if (disp.FillsSpace())
                            {
                                float width2 = 1;
                                float height2 = 1;
                                SCSize recSizeMax = im.GetSize(ViewType.Auto);
                                if (recSizeMax != null)
                                {
                                    if (recSizeMax.Width > recSizeMax.Height)
                                    {
                                        width2 = recSizeMax.Width;
                                    }
                                    else
                                    {
                                        width2 = recSizeMax.Height;
                                    }
                                    if (size.Width > size.Height)
                                    {
                                        height2 = size.Width;
                                    }
                                    else
                                    {
                                        height2 = size.Height;
                                    }

                                    float thefactor = (height2) / (width2);
                                    im.Transform(SKMatrix.CreateScale(thefactor, thefactor));


                                }
                                SCPoint newPos = displist.First(y => y.Type.appearance == AppearanceEnum.ON_PROPSKIA_AS_IMAGE || y.Type.appearance == AppearanceEnum.ON_PROPSKIA_AS_IMAGEORTEXT).Scp;
                                im.Transform(SKMatrix.CreateTranslation(newPos.X, newPos.Y));
                            }
                            im.Draw(canvas);
                        }
                        catch (Exception e) { SingletonProvider<MhErrorLogger>.Instance.Add(e); }

                    }
                }
                canvas.Restore();

                // The save happens only when firstRun was already true on entry, so it falls on
                // the second paint after a request. Saving clears requestPropertyImage; while it
                // is still set, the canvas is repainted and re-bound.
                if (pdfProperty != null && PdfRecord != null)
                {
                    if (!firstRun)
                    {
                        firstRun = true;
                    }
                    else if (firstRun)
                    {
                        firstRun = false;
                        if (requestPropertyImage)
                        {
                            SaveViewsAsImage(surface, PdfRecord, pdfProperty);
                        }
                    }
                    if (requestPropertyImage)
                    {
                        DependencyService.Get<ISCPlatformAdapter>().RepaintProperties("pdfskia");
                        SetCanvas(PdfRecord, pdfProperty);
                    }
                }
            }
            catch (Exception e) { SingletonProvider<MhErrorLogger>.Instance.Add(e); }
        }
        /// <summary>
        /// Only the Aufriss view moves objects. The move runs on a background thread that holds the
        /// shared semaphore, so it cannot overlap the draw section of OnSkiaPaint, and finally
        /// releases the permit even when the move throws.
        /// </summary>
        protected void MoveObjects()
        {
            if (currentViewType == ViewType.Aufriss)
            {
                new Thread(() =>
                {
                    SemaphoreSlim.Wait();
                    try
                    {
                        SketchDataObjekt.Dbrh.MoveObjects();
                    }
                    finally
                    {
                        SemaphoreSlim.Release();
                    }
                })
                { IsBackground = true, Name = "MoveObjectsThread" }.Start();
            }
        }
        /// <summary>
        /// Builds an asynchronously loaded drawable only when the property value is an absolute
        /// http or https URI, sized to the floored local clip bounds. The Dropbox alternative is
        /// named by the text after the last slash, so a value ending in /plans/roof.jpg gives
        /// roof.jpg. It returns null otherwise or on error, and the caller falls back to a file
        /// drawable.
        /// </summary>
        public static ISCImageDrawableHandler GetOnlineImage(SCProperty visibleImage, ISCAImageInProperties imageProperties, SKCanvas canvas, ViewType currentViewType)
        {
            try
            {
                if (Uri.TryCreate((string)visibleImage.Value, UriKind.Absolute, out var uri) &&
                                (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
                {
                    return new SCImageDrawableData(new SCFileInfo(FILETYPE.FROMURL, (string)visibleImage.Value),
                 (float)Math.Floor(canvas.LocalClipBounds.Width), (float)Math.Floor(canvas.LocalClipBounds.Height),
                 currentViewType, CLICKTYPE.None,
                 new SCFileInfo(FILETYPE.DROPBOX, ((string)visibleImage.Value).Substring(((string)visibleImage.Value).LastIndexOf("/") + 1)),
                 null, _posing: imageProperties.Positioning, fill_space: imageProperties.FillsSpace())
                    { AsyncLoad = true };
                }

            }
            catch (Exception e)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(e);
            }
            return null;
        }

        /// <summary>
        /// Changes the Rotation property of the first north record: total sets alpha directly,
        /// otherwise it is added, so 30 plus 15 gives 45. The float cast needs a boxed float value;
        /// any other value is logged and ignored.
        /// </summary>
        public void GlobalRotation(float alpha, bool total = false)
        {
            try
            {
                SCProperty prp = SketchDataObjekt.GetRecordsOfType(StaticPropInfo.REC_NORD)?.FirstOrDefault()?.GetProperty("Rotation");
                if (prp != null) prp.Value = total ? alpha : ((float)prp.Value + alpha);
            }
            catch (Exception e) { SingletonProvider<MhErrorLogger>.Instance.Add(e); }
        }

        /// <summary>
        /// Paint entry for the main view. It returns without drawing during load or save, without
        /// views or zoom, within 20 ms of the last frame, or when Redraw is off. Content records
        /// are drawn under the zoom matrix, then the matrix is popped and UI records are drawn on
        /// top. The finally block settles Redraw for the next frame.
        /// </summary>
        public virtual void OnSkiaPaint(SKSurface surface, int width, int height)
        {
            try
            {
                if (InLoad || InSave) { return; }

                if (SketchDataObjekt.Dbrh?.Views == null) return;
                try
                {
                    if (paintedView == null || paintedView.Zoom == null) return;
                    if (stopwatch.ElapsedMilliseconds < 20) return;

                    if (!SketchDataObjekt.Dbrh.Redraw) return;
                    if (paintedView is null || DependencyService.Get<ISCPlatformAdapter>() is null) return;

                    SKCanvas canvas = surface.Canvas;

                    DoBeforeDraw(surface, width, height);

                    // On timeout the frame stays as DoBeforeDraw cleared it, and neither the
                    // stopwatch nor Redraw is touched.
                    if (!SemaphoreSlim.Wait(15000)) return;
                    try
                    {

                        try
                        {
                            // Set before the loops; when it is false afterwards, the finally block
                            // keeps Redraw on so another frame follows, and the outer save level
                            // is left in place.
                            paintedView.AllTextDrawn = true;
                            // Records are walked in reverse, so the first entry of ShownRecords is
                            // drawn last and lies on top, which matches MouseDown testing hits in
                            // forward order.
                            foreach (var rec in CurrentView.GetShownRecords().Where(x => !(x is ISCDummyRecord)).Reverse())
                            {
                                try
                                {
                                    rec.RefreshBeforeDraw(Selection?.SelectedMenu as Menus.ISCVisibleMenu);
                                    // A restored record takes the selection back when its id
                                    // matches the previously selected record. GotRestored is
                                    // cleared so this happens only once.
                                    if (rec.GotRestored)
                                    {


                                        if (Selection.PreviouslySelectedRecord != null)
                                        {
                                            if (Selection.PreviouslySelectedRecord.GetId() == rec.GetId())
                                            {
                                                Selection.SelectedRecord = rec;
                                                rec.Selected = true;
                                                rec.GotClicked(this);
                                            }
                                        }
                                        rec.GotRestored = false;
                                    }
                                }
                                catch (Exception e) { SingletonProvider<MhErrorLogger>.Instance.Add(e); }
                            }
                            foreach (var rec in CurrentView.GetShownRecords().Where(x => !(x is ISCDummyRecord) && x.CurrentViewProperty() != null && !x.CurrentViewProperty().BelongsToUI && !x.IsInvisible(currentViewType)).Reverse())
                            {
                                try
                                {
                                    rec.Draw(canvas);
                                }
                                catch (Exception e) { SingletonProvider<MhErrorLogger>.Instance.Add(e); }
                            }
                            // Captured before Restore, so it holds the DPI scale plus the view
                            // transform used for the content records.
                            SetInterfaceMatrix(canvas.TotalMatrix);
                            canvas.Restore();
                            SetCanvasMatrix(canvas.TotalMatrix);

                            // UI records are drawn after the inner save is popped, so they are not
                            // affected by zoom, pan or rotation.
                            foreach (var rec in CurrentView.GetShownRecords().Where(x => !(x is ISCDummyRecord) && x.CurrentViewProperty() != null && x.CurrentViewProperty().BelongsToUI && !x.IsInvisible(currentViewType)).Reverse())
                            {
                                try
                                {
                                    rec.Draw(canvas);
                                }
                                catch (Exception e) { SingletonProvider<MhErrorLogger>.Instance.Add(e); }
                            }

                            if (paintedView.AllTextDrawn) canvas.Restore();
                            lastDrawnView = ViewName;
                            // SaveViewsAsImage compares this with null, so view snapshots are
                            // stored only from frames drawn with nothing selected.
                            lastSelectedAndDrawnRecord = selectedRecord;
                        }
                        catch (Exception e) { SingletonProvider<MhErrorLogger>.Instance.Add(e); }
                    }
                    finally
                    {
                        // Counts the first ten completed paints and sets BoundingBoxResetter on
                        // the tenth.
                        if (VMMain.BoundingBoxCounter < 10)
                        {
                            VMMain.BoundingBoxCounter += 1;
                            if (VMMain.BoundingBoxCounter == 10)
                                VMMain.BoundingBoxResetter.Set();
                            SketchDataObjekt.Dbrh.Redraw = true;



                        }
                        SemaphoreSlim.Release();
                        stopwatch.Restart();
                        // Redraw is left on while not all text could be drawn, so the next paint
                        // tries again; otherwise painting stops until something requests a redraw.
                        if (paintedView != null && !paintedView.AllTextDrawn)
                        {
                            SketchDataObjekt.Dbrh.Redraw = true;
                        }
                        else
                        {
                            SketchDataObjekt.Dbrh.Redraw = false;
                        }

                        // PaintCounter is advanced atomically until it exceeds
                        // SCBasePaintedViewData.BoundingBoxCounter.
                        if (SCBasePaintedViewData.PaintCounter <= SCBasePaintedViewData.BoundingBoxCounter) Interlocked.Increment(ref SCBasePaintedViewData.PaintCounter);
                    }


                }
                catch (Exception e) { SingletonProvider<MhErrorLogger>.Instance.Add(e); }
            }
            catch (Exception e) { SingletonProvider<MhErrorLogger>.Instance.Add(e); }
        }
        /// <summary>
        /// Works in two modes. With a property request and both arguments, it draws a border,
        /// writes the canvas to a per-record file, signals propertyImageWait and clears the PDF
        /// state. Otherwise it encodes the surface and stores a pending Grundriss or Aufriss
        /// snapshot only when that view was drawn last, all text was drawn, nothing was selected
        /// and the bounding boxes are correct; otherwise the request stays for a later frame.
        /// </summary>
        public void SaveViewsAsImage(SKSurface surface, ISCDrawRecord iscr = null, SCProperty scp = null)
        {
            try
            {
                if (surface == null) return;


                if (requestPropertyImage && scp != null && iscr != null)
                {
                    using (SKPaint paint = new SKPaint()
                    {
                        Style = SKPaintStyle.Stroke,
                        Color = SKColors.Black,
                        StrokeWidth = 4f,
                        StrokeCap = SKStrokeCap.Square
                    })
                    {
                        // A 4-pixel square-capped border is inset by 2 from the right and bottom
                        // edges of the clip bounds.
                        surface.Canvas.DrawRect(0, 0, surface.Canvas.LocalClipBounds.Width - 2f, surface.Canvas.LocalClipBounds.Height - 2f, paint);
                    }
                    // CreateDirectory creates missing folders and returns their info, so the
                    // nesting makes sure both levels exist. The object number has '/' replaced by
                    // '_' and '.' by '+', so "12/3.4" becomes "12_3+4".
                    string directory = Path.Combine(Directory.CreateDirectory(Path.Combine(Directory.CreateDirectory(Path.Combine(
                    System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "SketchChim")).FullName, SketchDataObjekt.Dbrh.GetPreparedObjekt().Nummer.Replace('/', '_').Replace('.', '+'))).FullName, iscr.GetId().ToString() + "_" + scp.Name?.ToString() + "_Property.png");

                    // The file name ends in .png, but the bytes are JPEG at quality 90.
                    using (SKImage image = surface?.Snapshot())
                    using (SKData data = image.Encode(SKEncodedImageFormat.Jpeg, 90))
                    using (FileStream st = new FileStream(directory, FileMode.Create))
                    {
                        data.SaveTo(st);
                    }
                    propertyImageWait.Set();
                    requestPropertyImage = false;
                    pdfRecord = null;
                    pdfProperty = null;
                    return;
                }

                using (SKImage image = surface?.Snapshot())
                using (SKData data = image.Encode(SKEncodedImageFormat.Jpeg, 90))
                {
                    byte[] arr = data.ToArray();
                    if (paintedView.AllTextDrawn && requestGrundrissImage && iscr == null)
                    {
                        if (lastDrawnView == ViewType.Grundriss.ToString() && lastSelectedAndDrawnRecord == null && paintedView.BoundingBoxesCorrect)
                        {
                            // The encoded bytes become the sketch's Grundriss property, then the
                            // waiting thread is released before the file is written.
                            currentSketch.GetProperty("Grundriss").Value = arr;
                            grundrissWait.Set();
                            using (FileStream st = new FileStream(Path.Combine(Directory.CreateDirectory(Path.Combine(Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath
                                (Environment.SpecialFolder.LocalApplicationData), "SketchChim")).FullName, SketchDataObjekt.Dbrh.GetPreparedObjekt().Nummer.Replace('/', '_').Replace('.', '+'))).FullName, 
                                lastDrawnView + "_Snapshot.png"), FileMode.Create))
                            {
                                data.SaveTo(st);
                            }
                            requestGrundrissImage = false;
                        }
                    }
                    if (paintedView.AllTextDrawn && requestAufrissImage && iscr == null)
                    {
                        if (lastDrawnView == ViewType.Aufriss.ToString() && lastSelectedAndDrawnRecord == null && paintedView.BoundingBoxesCorrect)
                        {
                            currentSketch.GetProperty("Aufriss").Value = arr;
                            aufrissWait.Set();
                            using (FileStream st = new FileStream(Path.Combine(Directory.CreateDirectory(Path.Combine(Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath
                                (Environment.SpecialFolder.LocalApplicationData), "SketchChim")).FullName, SketchDataObjekt.Dbrh.GetPreparedObjekt().Nummer.Replace('/', '_').Replace('.', '+'))).FullName, lastDrawnView + "_Snapshot.png"), FileMode.Create))
                            {
                                data.SaveTo(st);
                            }
                            requestAufrissImage = false;
                        }
                    }
                }
            }
            catch (Exception e) { SingletonProvider<MhErrorLogger>.Instance.Add(e); }
        }
        /// <summary>
        /// Writes the current surface as Snapshot.png in the object's folder, clears saveSurface
        /// and shows the path in a long toast. DoBeforeDraw calls it before clearing, so it saves
        /// the previous frame.
        /// </summary>
        public void SaveSurfaceAsImage(SKSurface surface)
        {
            if (surface == null) return;
            string savePath = Path.Combine(Directory.CreateDirectory(Path.Combine(Directory.CreateDirectory(Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SketchChim")).FullName, SketchDataObjekt.Dbrh.GetPreparedObjekt().Nummer.Replace('/', '_').Replace('.', '+')))
                .FullName, "Snapshot.png");
            {
                using (SKImage image = surface?.Snapshot())
                using (SKData data = image.Encode(SKEncodedImageFormat.Png, 90))
                using (FileStream st = new FileStream(savePath, FileMode.Create))
                {
                    data.SaveTo(st);
                }
            }
            saveSurface = false;
            DependencyService.Get<IViewDependency>().ToastMessage(null, "Bild gespeichert: " + savePath, ToastDuration.Long);

        }

        /// <summary>
        /// Confirms a DELETE_OBJEKT alert. The record first gets OnDeletion, then it is removed
        /// from the holder. Selection and clicked record are cleared so no stale reference is left,
        /// a redraw is requested and the current menu is refreshed.
        /// </summary>
        public override void AlertYes(MDPlattformAdapter.ALERTID id, object alertparams)
        {
            switch (id)
            {
                case MDPlattformAdapter.ALERTID.DELETE_OBJEKT:
                    {
                        if (alertparams is ISCDrawRecord rec)
                        {
                            rec.OnDeletion();
                            SketchDataObjekt.Dbrh.DeleteRecord(rec);
                            selectedRecord = null;
                            clickedRecord = null;
                            SketchDataObjekt.Dbrh.Redraw = true;
                            SelectedMenu?.DispatchRefresh();
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Moves closer than 2 units to the press point are ignored as jitter; the first move
        /// beyond that clears mouseDownPoint, so later small moves pass. With a nested menu open,
        /// the move goes to that menu and the result is inverted. Otherwise GeneralMouseMove
        /// handles it and false is returned.
        /// </summary>
        public virtual bool MouseMove(SCPoint p)
        {
            try
            {
                if (InLoad || InSave) return false;
                if (mouseDownPoint != null && GeometryHelper.Distance(p, mouseDownPoint) < 2) return false;
                mouseDownPoint = null;
                if (SelectedMenu != null && SelectedMenu.Parent != null)
                {
                    if (MouseMoveWithActiveMenu(p)) return false; else return true;
                }
                GeneralMouseMove(p);

            }
            catch (Exception e) { SingletonProvider<MhErrorLogger>.Instance.Add(e); }
            return false;
        }
        protected SCPoint mouseDownPoint = null;
        /// <summary>
        /// Scans shown records in list order, the topmost-drawn first. The first hit is clicked,
        /// but only while clickedRecord is null. Selected records passed before the hit are
        /// deselected. Dummy records still count toward the index, so i matches the ShownRecords
        /// position. When nothing is hit, panning is switched on and the background record takes
        /// the click.
        /// </summary>
        public override void MouseDown(SCPoint point)
        {
            try
            {
                if (InLoad || InSave) return;
                mouseDownPoint = new SCPoint(point.X, point.Y);
                bool foundRecordToClick = false;

                int i = 0;
                foreach (ISCDrawRecord record in CurrentView.GetShownRecords())
                {
                    try
                    {
                        if (record is ISCDummyRecord)
                        {
                            i++;
                            continue;
                        }
                        if (record.GetsClicked(point, SELECTIONTYPE.Click) && clickedRecord == null)
                        {
                            foundRecordToClick = true;
                            RecordGetsClicked(record, i, point);
                            break;
                        }
                        if (record.Selected)
                        {
                            record.OnDeselect();
                        }
                    }
                    catch (Exception e) { SingletonProvider<MhErrorLogger>.Instance.Add(e); }
                    i++;
                }
                if (!foundRecordToClick && CurrentView != null)
                {
                    ((ISCPaintedViewData)CurrentView).InPanning = true;
                    ISCDrawRecord record = (CurrentView?.GetShownRecordOfType<ISCHintergrund>());
                    int? index = null;
                    lock (CurrentView.ShownRecords.SyncRoot)
                    {
                        index = (CurrentView.ShownRecords.IndexOf(record));
                    }
                    if (index != null)
                        RecordGetsClicked(record, (int)index, point);
                }
                // Keeps the press point as lastPoint when the background took the click.
                if (clickedRecord is ISCHintergrund)
                {
                    lastPoint = point;
                }

            }
            catch (Exception e) { SingletonProvider<MhErrorLogger>.Instance.Add(e); }
        }


        /// <summary>
        /// Adds delta/20 percentage points to the zoom, so a delta of 120 turns 100 into 106, a
        /// scale of 1.06. It is ignored during load or save and when ZoomAllowed is off, and it
        /// marks bounding boxes stale.
        /// </summary>
        public override void MouseWheel(float delta)
        {
            if (InLoad || InSave) return;
            if (!ZoomAllowed) return;
            CurrentView.Zoom.ZoomFactor += (delta / 20);
            paintedView.BoundingBoxesCorrect = false;
            SketchDataObjekt.Dbrh.Redraw = true;
        }

        /// <summary>
        /// Multiplies the zoom, so a pinch factor of 1.1 turns 100 into 110.
        /// </summary>
        public override void Pinch(float newZoom)
        {
            if (InLoad || InSave) return;
            CurrentView.Zoom.ZoomFactor = CurrentView.Zoom.ZoomFactor * newZoom;
            SketchDataObjekt.Dbrh.Redraw = true;
        }
        /// <summary>
        /// Drops the prepared object and all records, then falls back to the first view when any
        /// view remains.
        /// </summary>
        public override void Reset()
        {
            SketchDataObjekt.Dbrh.SetPreparedObjekt(null);
            SketchDataObjekt.Dbrh.ClearRecords();
            if (SketchDataObjekt.Dbrh?.Views?.Count > 0) CurrentView = SketchDataObjekt.Dbrh.Views[0];
        }

        /// <summary>
        /// Binds the painted property window to prop and stores the record and property that
        /// OnPropertySkiaPaint uses for the PDF flow.
        /// </summary>
        internal void SetCanvas(ISCDrawRecord dbrec, SCProperty prop)
        {
            this.window.SetCanvas(prop);
            PdfRecord = dbrec;
            pdfProperty = prop;
        }
        /// <summary>
        /// With WindowFactor 0.5 this gives 1.325, and newFactor becomes (2.65 - 1.325) /
        /// SizeFactor, or 1.325 when SizeFactor is 1; in short, 2.65 times WindowFactor divided by
        /// SizeFactor.
        /// </summary>
        protected float windowSizeFactor => ((1f - paintedView.Zoom.WindowFactor) * 2.65f);
        protected float translationFactor => 2.65f;
        protected float newFactor => ((translationFactor - windowSizeFactor) / DependencyService.Get<ISCPlatformAdapter>().SizeFactor);
        public abstract override void SetRecordHolder();
        public abstract override void SaveToFile();
        public abstract override void LoadFromFile(string file = null);
        public abstract override string ViewName { get; set; }
        protected SCProperty pdfProperty = null;
        protected ISCViewPaintedPropBase window { get; set; } = null;
        ISCDrawRecord lastSelectedAndDrawnRecord = null;
        ISCDrawRecord pdfRecord = null;
        public ISCDrawRecord PdfRecord { get => pdfRecord; set { pdfRecord = value; OnPropertyChanged(nameof(PdfRecord)); } }
        /// <summary>
        /// Receives the Grundriss and Aufriss snapshot bytes from SaveViewsAsImage.
        /// </summary>
        protected SCSketchRecord currentSketch = null;
        protected Dictionary<PAINT, SpecialSKPaint> SpecialPaints = null;
        /// <summary>
        /// Screen DPI set by PreparePaint; pixel sizes are divided by it to get scaledSize.
        /// </summary>
        protected float Scale;
        protected SKSize scaledSize;
        protected SKSize PropscaledSize;
        protected VMSkiaBase() : base() { }
        /// <summary>
        /// Separate locks let the two static matrices be read and written independently.
        /// </summary>
        private static readonly object CanvasMatrixLock = new object();
        private static readonly object InterfaceMatrixLock = new object();
        private static SKMatrix? canvasMatrix = null;
        private static SKMatrix? interfaceMatrix = null;
    }
}
