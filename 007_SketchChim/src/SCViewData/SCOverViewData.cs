/*
 * Keeps the state behind an overview map: a synchronized collection of shown records, a collection
 * of removed records, style lists, and the value range used to scale data. RefreshDataSet and
 * RefreshMarkers turn the shown records of type SCOVRecordFields into JSON objects of parallel
 * arrays and pass them to the web view helper. RemoveMarkersWithID sends only the ids of removed
 * records. The helper must be set through SetWebViewHelper first, because every send goes through
 * a null-conditional call. Before that, payloads are built and then dropped without notice. The
 * class also serves as a menu holder whose inner menus are two lazily built templates, and it
 * answers most sketch menu interface members with no-op defaults.
 */
using Newtonsoft.Json;
using Plugin.FilePicker.Abstractions;
using MDPlattformAdapter;
using SharedChim;
using SketchChim.FileSync;
using SketchChim.Menus;
using SketchChim.Records;
using SketchChim.Records.SCVisualizations;
using SketchChim.SCDrawables;
using SketchChim.SCProperties.Comparer;
using SketchChim.SCViewModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using MeldaVex.DBConnection;
using Xamarin.Forms.Internals;
using static SketchChim.Records.SCVisualizations.SCOVRecordFields;


namespace SketchChim.SCViewData
{
    public class SCOverViewData : ISCMainViewData, ISCFanOutMenu, ISCActionMenu, ISCVisibleMenu, ISCMenusHolder, INotifyPropertyChanged
    {

        /// <summary>
        /// Replaced by a new record on every SetProperties call, so any state held by the previous
        /// record is lost.
        /// </summary>
        public SCOVViewRecord scvr;

        /// <summary>
        /// Stays null until SetWebViewHelper runs.
        /// </summary>
        IWebViewHelper iwvh;

        /// <summary>
        /// Serialized as is into the marker payload.
        /// </summary>
        public List<string> Symbols = new List<string>();

        public List<string> Colors = new List<string>();

        /// <summary>
        /// In RefreshDataSet each entry has its backslashes stripped and is parsed with
        /// Convert.ToInt32, so a non-numeric entry throws FormatException there; RefreshMarkers
        /// sends the strings unchanged.
        /// </summary>
        public List<string> Sizes = new List<string>();

        /// <summary>
        /// Sent as the reset flag in both the data and marker payloads.
        /// </summary>
        public bool Reset = true;

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public void SetProperties()
        {
            scvr = new SCOVViewRecord();

            // Switches the new record to the overview view type, passing null as the second
            // argument.
            scvr.ViewChanged(ViewType.Überblick, null);
        }


        public void SetWebViewHelper(IWebViewHelper iwvh)
        {
            this.iwvh = iwvh;
        }



        protected List<ISCVisibleMenu> templates; 
        /// <summary>
        /// Built once on first access, so SetTemplatesView and InnerMenus always work on the same
        /// two instances.
        /// </summary>
        public List<ISCVisibleMenu> Templates
        {
            get
            {
                if (templates == null)
                {
                    // Templates to record on Overview
                    templates = new List<ISCVisibleMenu>
                    {
                        new SCMAddRecord(MENUACTIONID.SWITCH_HEATMAP, this, "Heat-Map", new SCFileInfo(FILETYPE.FROMRESOURCES, "heatmap.png") , new SCDummyHeatmap()),
                        new SCMAddRecord(MENUACTIONID.SWITCH_SYMBOLMAP, this, "Symbol-Map", new SCFileInfo(FILETYPE.FROMRESOURCES, "symbolmap.png") , new SCDummySymbolMap()),

                    };
                }

                return templates;
            }
        }


        protected SynchronizedCollection<ISCDrawRecord> shownRecords;

        /// <summary>
        /// The getter creates an empty collection on demand, so reading never yields null; the
        /// setter can swap in another instance.
        /// </summary>
        public SynchronizedCollection<ISCDrawRecord> ShownRecords
        {
            get
            {
                if (shownRecords == null)
                {
                    shownRecords = new SynchronizedCollection<ISCDrawRecord>();
                }

                return shownRecords;
            }
            set
            {
                shownRecords = value;
            }
        }

        protected SynchronizedCollection<ISCDrawRecord> removedRecords;

        /// <summary>
        /// After RemoveAllMarkers this refers to the very same instance as ShownRecords, not a
        /// copy.
        /// </summary>
        public SynchronizedCollection<ISCDrawRecord> RemovedRecords
        {
            get
            {
                if (removedRecords == null)
                {
                    removedRecords = new SynchronizedCollection<ISCDrawRecord>();
                }

                return removedRecords;
            }
            set
            {
                removedRecords = value;
            }
        }

        /// <summary>
        /// If the bounds are reversed they are swapped for this call only. For example, ValMin 50
        /// and ValMax 10 give valmin 10, valmax 50 and datarange 40; the fields themselves stay
        /// unchanged.
        /// </summary>
        public void RefreshDataSet()
        {
            var valmin = ValMin;
            var valmax = ValMax;

            if (ValMax < ValMin)
            {
                valmin = ValMax;
                valmax = ValMin;
            }

            string result = null;

            lock (ShownRecords.SyncRoot)
            {
                

                // The query is lazy and only runs when SerializeObject enumerates it inside the
                // lock. Because every array reads the same collection under the same lock, index i
                // in data, latitude, longitude and ids refers to the same record.
                var datarange = ShownRecords.OfType<SCOVRecordFields>().Select(x => x.Val(ValueName, valmin, valmax, AllowMin, AllowMax));


                // First throws InvalidOperationException if a record has no field whose
                // upper-cased name is LATITUDE or LONGITUDE, so one such record aborts the whole
                // refresh.
                result = JsonConvert.SerializeObject(new
                {
                    colors = Colors,
                    options = Sizes.Select(x => Convert.ToInt32(x.Replace("\\", ""))),
                    reset = this.Reset,
                    datarange = valmax - valmin,
                    data = datarange,
                    latitude = ShownRecords.OfType<SCOVRecordFields>().Select(x => x.Fields.First(y => y.Name.ToUpper() == "LATITUDE").Value),
                    longitude = ShownRecords.OfType< SCOVRecordFields >().Select(x => x.Fields.First(y => y.Name.ToUpper() == "LONGITUDE").Value),
                    ids = ShownRecords.OfType<SCOVRecordFields>().Select(x => x.SCOVId)
                });
            }
            

            // Sent after the lock is released; result stays null only if serialization was skipped
            // by an exception.
            iwvh?.NewDataPoints(result);
        }



        /// <summary>
        /// Builds and sends the payload while holding the lock, so the helper call also runs under
        /// it.
        /// </summary>
        public void RefreshMarkers()
        {
            lock (ShownRecords.SyncRoot)
            {
                // Sizes and colors fall back per record. An empty ChosenSize sends
                // Size.ToString(), and an empty ColorHex sends Color.ToString(). toptipclan holds
                // one "Name: Value" list per record, and a null Value yields "Name: ".
                var markers = JsonConvert.SerializeObject(new
                {
                    colors = Colors,
                    symbols = Symbols,
                    options = Sizes,
                    reset = this.Reset,
                    latitude = ShownRecords.OfType<SCOVRecordFields>().Select(x => x.Fields.First(y => y.Name.ToUpper() == "LATITUDE").Value ),
                    longitude = ShownRecords.OfType<SCOVRecordFields>().Select(x => x.Fields.First(y => y.Name.ToUpper() == "LONGITUDE").Value ),
                    symbolid = ShownRecords.OfType< SCOVRecordFields >().Select(x => x.Symbol),
                    ids = ShownRecords.OfType< SCOVRecordFields >().Select(x => x.SCOVId),
                    sizeids = ShownRecords.OfType< SCOVRecordFields >().Select(x => string.IsNullOrEmpty(x.ChosenSize) ? x.Size.ToString() : x.ChosenSize),
                    colorids = ShownRecords.OfType<SCOVRecordFields>().Select(x => string.IsNullOrEmpty(x.ColorHex) ? x.Color.ToString() : x.ColorHex),
                    toptipclan = ShownRecords.OfType<SCOVRecordFields>().Select(x => x.Fields.Select(y => y.Name + ": " + y.Value?.ToString() ))
                });

                iwvh?.NewMarkers(markers);
            }
        }

        /// <summary>
        /// Wraps the status text and the entries flag into one JSON object for the helper.
        /// </summary>
        public void NewStatus(string status, bool entries)
        {
            var statusresponse = JsonConvert.SerializeObject(
                new
                {
                    text = status,
                    entries = entries
                });

            iwvh?.NewStatus(statusresponse);
        }

        public void RemoveAllMarkers()
        {
            // Aliases the shown collection instead of copying it, so the shown records themselves
            // are left in place. The two properties stay linked until one of them is reassigned.
            RemovedRecords = ShownRecords;
            RemoveMarkersWithID();
        }



        /// <summary>
        /// Reads RemovedRecords without taking its lock and sends only the SCOVId values of
        /// SCOVRecordFields entries.
        /// </summary>
        public void RemoveMarkersWithID()
        {
            var clear = JsonConvert.SerializeObject(
                new
                {
                    ids = RemovedRecords.OfType<SCOVRecordFields>().Select(x => x.SCOVId)
                });

            iwvh?.RemoveMarkers(clear);
        }


        [JsonIgnore]
        protected SCMenuViewData TemplView { get; set; }
        public void SetTemplatesView(SCMenuViewData tv)
        {
            this.TemplView = tv;

            // Reading Templates here forces the templates to be created if they do not exist yet.
            foreach (var t in Templates)
            {
                t.SetTemplatesView(tv);
            }
        }


        public string GetMeasurementColumn()
        {
            // Maps the visualization's "Wert" property to a column name, for example "CO2" to
            // "Em_Co2"; any other value yields an empty string. currentVisualization must be set
            // first, or this throws NullReferenceException.
            return currentVisualization.GetProperty("Wert") switch
            {
                var value when value.StrCompare("CO2") => "Em_Co2",
                var value when value.StrCompare("NOX") => "Em_Nox",
                _ => "",
            };
        }

        public string GetBrennstoffart()
        {
            // Maps the "Brennstoffart" property to a one-character code, for example "Gas" to "G";
            // any unmatched value yields "%".
            return currentVisualization.GetProperty("Brennstoffart") switch
            {
                var value when value.StrCompare("Fest") => "F",
                var value when value.StrCompare("Öl") => "Ö",
                var value when value.StrCompare("Gas") => "G",
                var value when value.StrCompare("Frei") => "-",
                _ => "%",
            };
        }

        public SCVBaseView currentVisualization;
        public string ValueName;

        /// <summary>
        /// ValMax, ValMin, AllowMin and AllowMax are passed to Val for every record in
        /// RefreshDataSet.
        /// </summary>
        public float ValMax;

        public float ValMin;

        public bool AllowMin;

        public bool AllowMax;

        public ViewType ViewType
        {
            get
            {
                return viewType;
            }
        }   

        protected ViewType viewType;

        public Zoom MZoom {get;}

        /// <summary>
        /// Parent is left null, so this object is a root of the menu tree.
        /// </summary>
        public SCOverViewData()
        {
            viewType = ViewType.Überblick;
            Parent = null;
        }

        public List<ISCVisibleMenu> InnerMenus
        {
            get
            {
                return Templates;
            }
        }

        public ISCMenusHolder Parent { get; }

        /// <summary>
        /// Never assigned in this class, so it stays null.
        /// </summary>
        public bool? IsEnabled
        {
            get;
        }

        public override string ToString()
        {
            return viewType.ToString();
        }

        public bool DeselectAfterSelect { get; set; }

        public IEnumerable<T> GetShownRecordsOfType<T>()
        {
            if (ShownRecords == null)
            {
                return null;
            }

            lock (ShownRecords.SyncRoot)
            {
                // Copies the matching records into a new list under the lock, so callers get a
                // snapshot that later changes do not affect.
                return (from x in ShownRecords where x is T select (T)x).ToList();
            }
        }

        public IEnumerable<ISCDrawRecord> GetShownRecords()
        {
            // Unlike GetShownRecordsOfType, this returns the collection itself rather than a
            // snapshot, so the caller sees later additions and removals.
            lock (ShownRecords.SyncRoot)
            {
                return ShownRecords;
            }
        }

        #region Members of the sketch records' interfaces that the overview does not use
        /// <summary>
        /// These explicit implementations do nothing and return default values, so callers reaching
        /// the overview through these interfaces get null, false or default results.
        /// </summary>
        Zoom ISCMainViewData.Zoom { get => default; }
        void ISCMainViewData.OnZoom() { }
        T ISCMainViewData.GetShownRecordOfType<T>() { return default; }
        ISCActionMenu ISCActionMenu.Parent { get => default; }
        ISCDrawRecord ISCActionMenu.Owner { get => default; set { } }
        ISCDrawRecord ISCActionMenu.Reference { get => default; set { } }
        SCCClickmarker ISCActionMenu.Markers { get => default; set { } }
        void ISCActionMenu.Init(ISCDrawRecord owner) { }
        System.Threading.Tasks.Task<bool> ISCActionMenu.DoOnSelect(IAlertReceiver iar, SCMenuEventParams menuParams) { return default; }
        bool ISCActionMenu.DoOnClick(SCPoint point, SCSelection selection, ISCPaintedViewData paintedView, IVMViewBase vb, SCMenuEventParams menuParams) { return default; }
        bool ISCActionMenu.DoOnMouseUp(SCPoint point, SCMenuEventParams menuParams) { return default; }
        void ISCActionMenu.DoOnFinish(SCMenuEventParams menuParams) { }
        bool ISCActionMenu.DoOnCancel() { return default; }
        bool ISCActionMenu.DoOnBack() { return default; }
        void ISCActionMenu.ResetMenu() { }
        void ISCActionMenu.JumpOutOfMenu() { }
        void ISCActionMenu.DispatchRefresh() { }
        SCCircle ISCActionMenu.CreateMarkerCircle(SCPoint np, ISCDrawRecord refrec, ViewType vt) { return default; }
        ISCActionMenu ISCVisibleMenu.Parent { get => default; }
        bool ISCVisibleMenu.TextEnabled { get => default; set { } }
        bool ISCVisibleMenu.IsExecutable() { return default; }
        void ISCVisibleMenu.EnableText(bool templatesBig) { }
        void ISCVisibleMenu.InitForView(ISCMenuViewData tlv) { }
        #endregion
    }
}
