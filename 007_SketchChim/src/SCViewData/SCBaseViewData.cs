/*
 * Holds one painted view's state (zoom, translations, rotation, view type) and works out where its
 * shown records lie. CalculateBoundingBoxes waits on the bounding box resetter, polls until a
 * paint has followed the last pass, then rewrites each record's box; after MaxTries passes it
 * marks the boxes correct and signals the Grundriss or Aufriss wait handle. CalculateCenters
 * derives CenterTranslation from building records and completes first-time centering only once the
 * boxes are correct. Both, and StartRedraw, hold VMSkiaBase.SemaphoreSlim; the static counters are
 * shared by every view, and flags read across threads are ints switched with Interlocked.
 */
using SkiaSharp;
using SketchChim.Menus;
using SketchChim.Records;
using SketchChim.Records.Dummies;
using SketchChim.SCDrawables;
using SketchChim.SCDrawables.Paths;
using SketchChim.SCViewModel;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using SketchChim.FileSync;
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using BraneRa;
using LorleVel;

namespace SketchChim.SCViewData {

    public abstract class SCBaseViewData : SCMFanOut, ISCPaintedViewData {

        private bool firstTimePaintAfterStart = true;
        protected Zoom zoom;
        /// <summary>
        /// Static, so every view shares it with BoundingBoxCounter: polling for a bounding box pass
        /// ends once PaintCounter exceeds BoundingBoxCounter, and both go back to 0 together when
        /// BoundingBoxesCorrect is cleared after a finished round.
        /// </summary>
        public static int PaintCounter = 0;
        public static int BoundingBoxCounter = 0;
        /// <summary>
        /// With 3, passes one and two each raise the counter and ask for a redraw; pass three makes
        /// it 3, marks the boxes correct and raises it to 4, which ends polling at once and lets
        /// clearing BoundingBoxesCorrect reset both counters.
        /// </summary>
        public static int MaxTries = 3;

        [JsonIgnore]
        public bool FirstTimePaintAfterStart {
            get { return firstTimePaintAfterStart; }
            set { firstTimePaintAfterStart = value; }
        }

        /// <summary>
        /// calc all positions of boundingBoxes
        /// this algo neets the true position of all draw records. it is nessecary to look after them after 
        /// they have been draw at least on time (paintcounter>0)
        /// </summary>
        public void CalculateBoundingBoxes() {
            try {
                SKMatrix? matrix = SKMatrix.Identity;
                // Returns without a pass, and without the final console line, if the resetter
                // isn't signalled within 5 seconds.
                if (!VMMain.BoundingBoxResetter.WaitOne(5000)) return;
                // The body runs at least once, so the canvas matrix is always re-read; polling
                // repeats every 50 ms until a paint has followed the last pass or one of the
                // other conditions fails.
                do {
                    Thread.Sleep(50);
                    matrix = VMSkiaBase.CanvasMatrix();
                }
                // Example: with BoundingBoxCounter 1 and PaintCounter 1 polling goes on; a second
                // paint makes PaintCounter 2 and ends it. A null matrix or panning also end it and
                // make the pass skip the boxes; loading ends it too, but the pass still runs.
                while (BoundingBoxCounter <= MaxTries
                       && matrix != null
                       && !InPanning
                       && !VMSkiaBase.InLoad
                       && PaintCounter <= BoundingBoxCounter);
                // Taken only after polling, so the 50 ms waits don't hold up StartRedraw or
                // CalculateCenters; the finally below releases it.
                VMSkiaBase.SemaphoreSlim.Wait();
                try {
                    if (matrix != null) {
                        if (!InPanning) {
                            // Works on a snapshot without dummy records and records whose IsOnUI()
                            // is true, so the collection may change meanwhile.
                            List<ISCDrawRecord> records = GetShownRecords().Where(x => !(x is ISCDummyRecord) && !x.IsOnUI()).ToList();
                            // The inverted canvas matrix undoes the canvas transform: if the
                            // canvas matrix scales by 2, a point the record's final matrix puts at
                            // (100, 40) ends up at (50, 20).
                            matrix = matrix.Value.Invert();
                            foreach (ISCDrawRecord record in records) {
                                if (record == null) continue;
                                try {
                                    List<SCPoint> canvasPoints = record.GetPath(viewType, out ISCPathTraceable path);
                                    // Records without points, or whose final matrix is still
                                    // identity, keep their previous box; as the summary says,
                                    // positions only count once the record has been drawn.
                                    if (canvasPoints != null && canvasPoints.Count > 0 && !path.FinalMatrix.IsIdentity) {
                                        // Start at opposite extremes so the first point sets all
                                        // four edges; with points (3, 8) and (5, 2) the box
                                        // becomes x 3..5 by y 2..8.
                                        float maxX = float.MinValue;
                                        float minX = float.MaxValue;
                                        float maxY = float.MinValue;
                                        float minY = float.MaxValue;
                                        for (int j = 0; j < canvasPoints.Count(); j++) {
                                            SCPoint current = canvasPoints[j];
                                            // A null point ends the scan, so the box covers only
                                            // the points before it.
                                            if (current == null) break;
                                            // Each point goes through the record's own final
                                            // matrix and then through the inverted canvas matrix.
                                            SCPoint scrp = new(path.FinalMatrix.MapPoint(current.X, current.Y));

                                            SCPoint res = new(matrix.Value.MapPoint(scrp.GetSKP()));
                                            if (res.X > maxX)
                                                maxX = res.X;
                                            if (res.X < minX)
                                                minX = res.X;
                                            if (res.Y > maxY)
                                                maxY = res.Y;
                                            if (res.Y < minY)
                                                minY = res.Y;
                                        }
                                        SCPoint scrpMin = new(minX, minY);
                                        SCPoint scrpMax = new(maxX, maxY);
                                        // An existing box object is updated in place, so anything
                                        // holding it sees the new edges; Top takes the smallest Y
                                        // and Bottom the largest.
                                        if (record.BoundingBox == null) {
                                            record.BoundingBox = new(scrpMin.X, scrpMin.Y, scrpMax.X, scrpMax.Y);
                                        }
                                        else {
                                            record.BoundingBox.Left = minX;
                                            record.BoundingBox.Right = maxX;
                                            record.BoundingBox.Top = minY;
                                            record.BoundingBox.Bottom = maxY;
                                        }
                                    }
                                    
                                }
                                catch (Exception e) {
                                    // A failing record is logged and the remaining records are
                                    // still measured.
                                    SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.LogError);
                                    Console.WriteLine(e.Message);
                                }
                            }
                            // Passes are only counted while the boxes aren't marked correct; after
                            // that a pass just refreshes the boxes.
                            if (!BoundingBoxesCorrect) {
                                Interlocked.Increment(ref BoundingBoxCounter);
                                SketchDataObjekt.Dbrh.Redraw = true;
                                // The exact match means only the pass reaching MaxTries finishes
                                // the round; the extra increment to MaxTries + 1 keeps it from
                                // matching again and lets the BoundingBoxesCorrect setter reset
                                // it.
                                if (BoundingBoxCounter == MaxTries) {
                                    // Verhindert einen Überlauf des Counters, da er immer noch evtl. zu hoch gesetzt wird
                                    BoundingBoxesCorrect = true;
                                    Interlocked.Increment(ref BoundingBoxCounter);
                                    // Resetting the handle each pass first waits on holds back
                                    // further passes until it is set again.
                                    VMMain.BoundingBoxResetter.Reset();
                                    // notify vmsketch with new data
                                    if (ViewType == ViewType.Grundriss) VMSkiaBase.GrundrissBoundingBoxWait.Set();
                                    if (ViewType == ViewType.Aufriss) VMSkiaBase.AufrissBoundingBoxWait.Set();
                                }
                            }
                        }
                    }
                }
                catch (Exception e) {
                    // Errors in the pass are logged; the finally always gives the semaphore back.
                    SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.LogError);
                    Console.WriteLine(e.Message);
                }
                finally {
                    VMSkiaBase.SemaphoreSlim.Release();
                }
            }
            catch (Exception e) {
                SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.LogError);
                Console.WriteLine(e.Message);
            }
            Console.WriteLine("CalcBoundingBox finished");
        }

        /// <summary>
        /// Runs on the thread pool and returns at once; setting Redraw under the semaphore keeps it
        /// from landing in the middle of a bounding box or center pass.
        /// </summary>
        public void StartRedraw() {
            _ = Task.Run(() => {
                try {
                    VMSkiaBase.SemaphoreSlim.Wait();
                }
                catch (Exception e) {
                    SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.LogError);
                }
                finally {
                    SketchDataObjekt.Dbrh.Redraw = true;
                    VMSkiaBase.SemaphoreSlim.Release();
                }
            });
        }

        public void CalculateCenters(bool allDrawn) {
            try {
                // Skipped while loading or while any shown record is being dragged, so the center
                // isn't recomputed during a drag.
                if (!VMSkiaBase.InLoad && !GetShownRecords().Any(x => x.GetsDragged)) {
                    VMSkiaBase.SemaphoreSlim.Wait();
                    try {
                        SKMatrix matrix = InitialMatrix;

                        // get gebaeude minimum and maximum
                        IEnumerable<SCGebaeudeRecord> gebs = GetShownRecordsOfType<SCGebaeudeRecord>();

                        float minx = float.MaxValue;
                        float miny = float.MaxValue;
                        float maxx = float.MinValue;
                        float maxy = float.MinValue;
                        bool anyDrawn = false;
                        // The inverse of InitialMatrix maps the midpoint, found through the
                        // records' final matrices, back through InitialMatrix.
                        SKMatrix mx = matrix.Invert();
                        foreach (SCGebaeudeRecord g in gebs) {
                            List<SCPoint> pathPoints = g.GetPath(viewType, out ISCPathTraceable path);
                            if (pathPoints != null && pathPoints.Count != 0) {
                                anyDrawn = true;
                                // calc maximum and minumum path position
                                float minValx = pathPoints.Min(c => c.X);
                                float minValy = pathPoints.Min(c => c.Y);
                                float maxValx = pathPoints.Max(c => c.X);
                                float maxValy = pathPoints.Max(c => c.Y);
                                // Only the path's largest and smallest corners are mapped through
                                // its final matrix; taken over all buildings they give the extent.
                                SCPoint p1 = new(path.FinalMatrix.MapPoint(maxValx, maxValy));
                                SCPoint p2 = new(path.FinalMatrix.MapPoint(minValx, minValy));
                                if (p1.X > maxx)
                                    maxx = p1.X;
                                if (p2.X < minx)
                                    minx = p2.X;
                                if (p1.Y > maxy)
                                    maxy = p1.Y;
                                if (p2.Y < miny)
                                    miny = p2.Y;
                            }
                        }
                        if (anyDrawn) {
                            // Example: buildings spanning x 0..200 and y 0..100 give the midpoint
                            // (100, 50); with an identity InitialMatrix and WindowFactor 2,
                            // CenterTranslation becomes (-200, -100).
                            SCPoint Mitte = new(mx.MapPoint((maxx - minx) / 2 + minx, (maxy - miny) / 2 + miny));
                            CenterTranslation = new(-Mitte.X * Zoom.WindowFactor, -Mitte.Y * Zoom.WindowFactor);
                            // if this calculation have be done when all records are drawn, a new calc is started after some time
                            if (allDrawn) {
                                // The first centering only counts as done once the boxes are
                                // correct; then the flags flip and a redraw is requested, with the
                                // semaphore held through the 60 ms sleep.
                                if (FirstTimeCenterRequest && BoundingBoxesCorrect) {
                                    Thread.Sleep(60);
                                    FirstTimeCenterCorrect = true;
                                    FirstTimeCenterRequest = false;
                                    SketchDataObjekt.Dbrh.Redraw = true; 
                                }
                            }
                        }                    
                    }
                    catch (Exception e) {
                        // Errors here go to the console only, unlike the outer catch, which also
                        // logs them.
                        Console.WriteLine(e.Message);
                    }
                    finally {
                        VMSkiaBase.SemaphoreSlim.Release();
                    }
                }
            }
            catch (Exception e) {
                SingletonProvider<MhErrorLogger>.Instance.Add(e, MhLogEntry.MessageStatus.LogError);
                Console.WriteLine(e.Message);
            }
            Console.WriteLine("CalcCenter finished");
        }

        /// <summary>
        /// Replacing the zoom raises a change notification but doesn't call OnZoom.
        /// </summary>
        public Zoom Zoom {
            get { return zoom; }
            set { zoom = value; OnPropertyChanged(nameof(Zoom)); }
        }

        /// <summary>
        /// view type enum
        /// </summary>
        [JsonProperty]
        private ViewType viewType { get; set; }

        [JsonIgnore]
        public SKMatrix InitialMatrix { get; set; }
        /// <summary>
        /// temporary translation during a translation event/operation
        /// </summary>
        [JsonIgnore]
        public SCPoint Savedtranslation { get; set; }

        /// <summary>
        /// view start for canvas
        /// </summary>
        [JsonProperty]
        public SCPoint Starttranslation { get; set; }
        /// <summary>
        /// automatic/user translation on canvas used in algo for everything
        /// </summary>
        [JsonProperty]
        public SCPoint Translation { get; set; } = new ();
        /// <summary>
        /// translation to center view 
        /// </summary>
        [JsonProperty]
        public SCPoint CenterTranslation { get; set; } = new ();
        /// <summary>
        /// global rotation for view
        /// </summary>
        [JsonProperty]
        public float GlobalRotation { get; set; }
  
        /// <summary>
        /// Reads 1 without a zoom. Setting rescales the saved, start and current translations by
        /// new/old factor, e.g. 1 to 2 turns Translation (10, -5) into (20, -10), and a null one
        /// into (0, 0); CenterTranslation isn't rescaled. A value NearlyEquals accepts at tolerance
        /// 0.01 changes nothing, but OnZoom runs in every case.
        /// </summary>
        [JsonIgnore]
        public float WindowFactor {
            get {
                return zoom != null ? zoom.WindowFactor : 1;
            }
            set {
                if (zoom != null && !MhFunctions.NearlyEquals(zoom.WindowFactor, value, 0.01f)) {
                    // With a non-positive old factor the ratio is meaningless, so the translations
                    // stay as they are and only the factor changes.
                    if (zoom.WindowFactor > 0) {
                        Savedtranslation = new(Savedtranslation?.X * (value / zoom.WindowFactor) ?? 0, Savedtranslation?.Y * (value / zoom.WindowFactor) ?? 0);
                        Starttranslation = new(Starttranslation?.X * (value / zoom.WindowFactor) ?? 0, Starttranslation?.Y * (value / zoom.WindowFactor) ?? 0);
                        Translation = new(Translation?.X * (value / zoom.WindowFactor) ?? 0, Translation?.Y * (value / zoom.WindowFactor) ?? 0);
                    }                   
                    zoom.WindowFactor = value;
                }
                OnZoom();
            }
        }

        #region plotter - thread save

        /// <summary>
        /// Holds 0 or 1. CompareExchange with 1, 1 reads it atomically, as it only writes 1 where 1
        /// already is; the setter switches 0 to 1 or 1 to 0 the same way.
        /// </summary>
        int boundingBoxesCorrect = 0;
        [JsonIgnore]
        public bool BoundingBoxesCorrect {
            get { return Interlocked.CompareExchange(ref boundingBoxesCorrect, 1, 1) == 1; }
            set {
                if (value == true) Interlocked.CompareExchange(ref boundingBoxesCorrect, 1, 0);
                else {
                    Interlocked.CompareExchange(ref boundingBoxesCorrect, 0, 1);
                    SketchDataObjekt.Dbrh.Redraw = true;
                    // Clearing the flag asks for a redraw; only a finished round, whose counter
                    // stands at MaxTries + 1, also resets both counters to 0, while clearing
                    // mid-round, e.g. at 2, lets counting carry on.
                    if (BoundingBoxCounter > MaxTries) {
                        Interlocked.Exchange(ref BoundingBoxCounter, 0);
                        Interlocked.Exchange(ref PaintCounter, 0);
                    }
                }
            }
        }

        int centerCorrect = 0;
        [JsonIgnore]
        public bool FirstTimeCenterCorrect {
            get { return Interlocked.CompareExchange(ref centerCorrect, 1, 1) == 1; }
            set {
                if (value == true) Interlocked.CompareExchange(ref centerCorrect, 1, 0);
                else {
                    Interlocked.CompareExchange(ref centerCorrect, 0, 1);
                }
            }
        }

        /// <summary>
        /// Cleared by CalculateCenters once the first centering is done; same atomic pattern as
        /// BoundingBoxesCorrect.
        /// </summary>
        int firstTimeCenterRequest = 0;
        [JsonIgnore]
        public bool FirstTimeCenterRequest {
            get { return Interlocked.CompareExchange(ref firstTimeCenterRequest, 1, 1) == 1; }
            set {
                if (value == true) Interlocked.CompareExchange(ref firstTimeCenterRequest, 1, 0);
                else {
                    Interlocked.CompareExchange(ref firstTimeCenterRequest, 0, 1);
                }
            }
        }

        int allTextDrawn = 0;
        [JsonIgnore]
        public bool AllTextDrawn {
            get { return Interlocked.CompareExchange(ref allTextDrawn, 1, 1) == 1; }
            set {
                if (value == true) Interlocked.CompareExchange(ref allTextDrawn, 1, 0);
                else {
                    Interlocked.CompareExchange(ref allTextDrawn, 0, 1);
                }
            }
        }
        #endregion

        /// <summary>
        /// OnZoom was changed
        /// </summary>
        public void OnZoom() {
            // Records are told only when the zoom reports it should refresh, and the loop runs
            // over a snapshot.
            if (zoom != null && zoom.ShouldRefresh()) {
                foreach (ISCDrawRecord rec in GetShownRecords()) {
                    rec.OnZoom(zoom, false);
                }
            }
        }

        /// <summary>
        /// While true, bounding box polling stops and the pass leaves the boxes as they are.
        /// </summary>
        [JsonIgnore]
        public bool InPanning { get; set; } 

        [JsonIgnore]
        protected List<ISCVisibleMenu> templates;

        [JsonIgnore]
        protected SynchronizedCollection<ISCDrawRecord> shownRecords;

        /// <summary>
        /// Hiermit wird die Reihenfolge der Zeichenausführung definiert
        /// </summary>
        [JsonIgnore]
        public abstract List<ISCDrawRecord> PaintOrder { get; }

        [JsonIgnore]
        public abstract SynchronizedCollection<ISCDrawRecord> ShownRecords { get; set; }

        [JsonIgnore]
        public ViewType ViewType {
            get { return viewType; }
        }

        [JsonConstructor]
        protected SCBaseViewData() {
        }

        /// <summary>
        /// ctor for class
        /// </summary>
        /// <param name="vt">main view type</param>
        /// <param name="name">name of view</param>
        public SCBaseViewData(ViewType vt, string name) : base(MENUACTIONID.ENTER, null, name, null) {
            // The view type is fixed here, or by JSON through the private property; no other code
            // here sets it.
            viewType = vt;
        }

        public override string ToString() {
            return viewType.ToString();
        }

        public override void SetTemplatesView(SCMenuViewData tv) {
            tv.CurrentView = this;
            base.SetTemplatesView(tv);
        }

        /// <summary>
        /// Copies under the SyncRoot lock, so callers can enumerate while other threads change the
        /// collection.
        /// </summary>
        public IEnumerable<ISCDrawRecord> GetShownRecords() {
            lock (ShownRecords.SyncRoot) {
                return ShownRecords.ToList();
            }
        }

        /// <summary>
        /// Returns null when there is no collection, so callers must check; otherwise a copy of the
        /// matching records in collection order.
        /// </summary>
        public IEnumerable<T> GetShownRecordsOfType<T>() {
            if (ShownRecords == null) return null;
            IEnumerable<T> cachedRecords;
            lock (ShownRecords.SyncRoot) {
                cachedRecords = ShownRecords.Where(x => x is T).Cast<T>().ToList();
            }
            return cachedRecords;
        }

        /// <summary>
        /// Paths are always taken for the Aufriss view, whatever this view's type; the index
        /// GetNearestPath returns picks from a new list of the same records in the same order. Null
        /// without a collection or a nearest path.
        /// </summary>
        public ISCDrawRecord GetNearestRecord<T>(SCPoint point) {
            ISCDrawRecord res = null;
            List<ISCPathTraceable> paths = new();
            var shownRecords = GetShownRecordsOfType<T>();
            if (shownRecords == null) return null;
            foreach (var r in shownRecords) {
                ((ISCDrawRecord)r).GetPath(ViewType.Aufriss, out var path);
                paths.Add(path);
            }
            int? ind = GeometryHelper.GetNearestPath(point, paths);
            if (ind != null && GetShownRecords() != null) {
                res = (ISCDrawRecord)GetShownRecordsOfType<T>().ToList()[(int)ind];
            }
            return res;
        }

        public T GetShownRecordOfType<T>() {
            T res = default;
            if (ShownRecords == null) return res;
            lock (ShownRecords.SyncRoot) {
                res = ShownRecords.Where(x => x is T).Cast<T>().FirstOrDefault();
            }
            return res;
        }

        /// <summary>
        /// Maps through the inverse of InitialMatrix; a null point gives null.
        /// </summary>
        public SCPoint GetTransformedPoint(SCPoint point) {
            if (point == null) return null;
            InitialMatrix.TryInvert(out SKMatrix mx);
            return new SCPoint(mx.MapPoint(point.GetSKP()));
        }
    }
}
