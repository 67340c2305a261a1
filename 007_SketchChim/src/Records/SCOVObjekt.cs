/*
 * Gives an overview record a title column and turns its address fields into coordinates, while
 * meeting the sketch drawing interfaces without any drawing behaviour. GetOpenStreetMapData builds
 * a search query from Strasse, Hnr, Ort and Plz and first asks the Nominatim geocoder. If that
 * yields nothing, it asks the Google geocoder. Both go through GetJson. Each parser logs any
 * exception and returns null, and a hit is copied into the inherited Latitude and Longitude. The
 * explicit ISCDrawRecord and ISCBaseDrawRec members return defaults or do nothing.
 */
using BraneRa;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PDF.Parser.Interfaces;
using SCRecords.EntityEnhanced;
using ScriptEngine;
using SharedChim;
using SketchChim.Htmls;
using SketchChim.Interfaces.ISCDrawables;
using SketchChim.Interfaces.IPlatformAdapters;
using SketchChim.Menus;
using SketchChim.SCDrawables;
using SketchChim.SCDrawables.Paths;
using SketchChim.SCDrawables.Rectangle;
using SketchChim.SCProperties;
using SketchChim.SCViewData;
using SkiaSharp;
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PlatformConfiguration;

namespace SketchChim.Records
{
    /// <summary>
    /// Adds one stored column (TITELNAME) to SCObjekt; every other property and column is handled
    /// by the base class.
    /// </summary>
    public class SCOVObjekt : SCObjekt, ISCOVRecord
    {
        /// <summary>
        /// Backing field for Titelname; LoadProperty writes it directly, so values read from the
        /// database skip SetPropValue.
        /// </summary>
        string titelname;
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a subscriber removed between the null
            // check and the call cannot cause a null reference.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// SetPropValue receives the property name, old value and new value and returns what gets
        /// stored in the field.
        /// </summary>
        public string Titelname { get => titelname; set => titelname = SetPropValue("Titelname", titelname, value, true); }
        public SKMatrix Matrix { get; set; }
        public bool HideSelection { get; set; }
        /// <summary>
        /// Get-only with no initializer, and this class has no constructor that sets it, so it
        /// keeps SKMatrix's default value.
        /// </summary>
        public SKMatrix BaseMatrix { get; }
        public SCPoint ClickedPoint { get; set; }
        public bool Selected { get; set; }
        public bool RotatesWithView { get; set; }
        public bool DragAndDrop { get; set; }
        public bool IsSubRecord { get; set; }
        public ISCVisibleMenu MyMenu { get; set; }
        public bool FixedInX { get; set; }
        public bool FixedInY { get; set; }

        /// <summary>
        /// Like BaseMatrix, this and AufrissVP are get-only and never assigned here, so they stay
        /// null.
        /// </summary>
        public SCViewData.ViewProperty GrundrissVP { get; }

        public SCViewData.ViewProperty AufrissVP { get; }

        public bool GotRestored { get; set; }
        public object FieldTag { get; set; }

        /// <summary>
        /// The geocoders asked for an object's coordinates: the settings SKETCHCHIM_NOMINATIM_URL
        /// and SKETCHCHIM_GOOGLE_MAPS_URL, else the public services.
        /// </summary>
        public static string NominatimUrl => Environment.GetEnvironmentVariable("SKETCHCHIM_NOMINATIM_URL") ?? "https://nominatim.openstreetmap.org/";
        public static string GoogleMapsUrl => Environment.GetEnvironmentVariable("SKETCHCHIM_GOOGLE_MAPS_URL") ?? "https://maps.googleapis.com/";

        /// <summary>
        /// Exposes the inherited nullable coordinates through ISCOVRecord; GetOpenStreetMapData is
        /// what fills them.
        /// </summary>
        Double? ISCOVRecord.Longitude => Longitude;

        Double? ISCOVRecord.Latitude => Latitude;

        /// <summary>
        /// Each coordinate is narrowed to float, which keeps about seven significant digits, so
        /// 48.1371079 becomes roughly 48.13711.
        /// </summary>
        SCPoint WorldToSKPoint(double lon, double lat, int zoom)
        {
            return new SCPoint((Single)lat,(Single)lon);
        }

        /// <summary>
        /// Reads the first entry of the response's results array; an empty array returns null
        /// without logging, while any network, missing-member or conversion exception is logged and
        /// also gives null.
        /// </summary>
        private async Task<LongLatPoint> GetGoogleCoords(string url)
        {
            LongLatPoint result;
            try
            {
                string json = await GetJson(url);

                dynamic googleMap = JsonConvert.DeserializeObject(json);

                if (googleMap.results.Count == 0) // Http response ok but no results returned
                {
                    return null;
                }
                // The lat value goes into zipCode and becomes latitude, and the lng value goes
                // into city and becomes longitude.
                String zipCode = googleMap.results[0].geometry.location.lat;
                String city = googleMap.results[0].geometry.location.lng;
                Regex isNumber = new Regex("[^\\d\\.\\,\\-]");
                var ce = CultureInfo.CurrentCulture;
                CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
                result = new LongLatPoint
                {
                    longitude = Convert.ToDouble(city),
                    latitude = Convert.ToDouble(zipCode)
                };
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex);
                result = null;
            }
            return result;
        }
        /// <summary>
        /// Nominatim answers with a top-level JSON array of matches; only the first match is used,
        /// and an empty array returns null.
        /// </summary>
        private async Task<LongLatPoint> GetNominatimCoords(String url)
        {
            LongLatPoint result;
            try
            {
                var json = await GetJson(url);
                JArray geoCodeInfo = JArray.Parse(json);
                // Removes every character that is not a digit, dot, comma or minus, so a value
                // such as " 48.13 " becomes "48.13" before conversion.
                Regex isNumber = new Regex("[^\\d\\.\\,\\-]");
                var ce = System.Globalization.CultureInfo.CurrentCulture;
                // The culture is switched before the empty check, so it changes even when the
                // method returns null.
                System.Globalization.CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
                if(geoCodeInfo.Count==0)
                {
                    return null;
                }
                String lat = isNumber.Replace(geoCodeInfo[0]["lat"].ToString(), "");
                String lon = isNumber.Replace(geoCodeInfo[0]["lon"].ToString(), "");
                result = new LongLatPoint
                {
                    longitude = Convert.ToDouble(lon),
                    latitude = Convert.ToDouble(lat)
                };
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex);
                result = null;
            }
            return result;
        }

        private async Task<string> GetJson(string url)
        {
            // The HttpClient handler comes from the platform's IMyOwnNetService registered with
            // Xamarin DependencyService.
            IMyOwnNetService mns = DependencyService.Get<IMyOwnNetService>();
            HttpClient myClient = new HttpClient(mns.GetHttpClientHandler());
            myClient.DefaultRequestHeaders.Add("Accept", "application/json");
            HttpResponseMessage response;
            // Exceptions from the request propagate to the calling geocoder method, whose catch
            // logs them and returns null.
            response = await myClient.GetAsync(url);
            var message = response.Content.ReadAsStringAsync();

            // The body is returned whatever the status code; an error body then fails to parse in
            // the caller and ends up as null.
            return message.Result;
        }
        /// <summary>
        /// CheckPrefix produces the key compared here. Returning true marks the column as handled,
        /// and every other column is passed on to the base class.
        /// </summary>
        public override bool LoadProperty(IDataReader reader, string propName, int index)
        {
            switch (CheckPrefix(propName))
            {
                case "TITELNAME":
                    // A database NULL becomes a null title rather than an exception from
                    // GetString.
                    titelname = reader.IsDBNull(index) ? null : reader.GetString(index);
                    return true;
                default:
                    return base.LoadProperty(reader, propName, index);
            }
        }

        /// <summary>
        /// Returns the coordinates found, or null when both geocoders fail. On null, Latitude and
        /// Longitude keep their previous values.
        /// </summary>
        public async Task<LongLatPoint> GetOpenStreetMapData()
        {
            // Null or empty parts become empty strings, and spaces become '+'. So Strasse "X Y",
            // Hnr 5, Ort "Z" and Plz "123" give the query "X+Y,+5,+Z,+123".
            String street = (Strasse == null || Strasse == string.Empty) ? "" : this.Strasse.Replace(' ', '+');
            String housenr = Hnr==null ? "" : this.Hnr.ToString().Replace(' ', '+');
            String village = (Ort == null || Ort == string.Empty) ? "" : this.Ort.Replace(' ', '+');
            String zipcode = (Plz == null || Plz == string.Empty) ? "" : this.Plz.Replace(' ', '+');
            string url = $@"{NominatimUrl}search?q={street}" +
                $@",+{housenr}" +
                $@",+{village}" +
                $@",+{zipcode}" +
                $@"+&format=json&polygon_geojson=1&addressdetails=0&email=geocoding@service.example";
            LongLatPoint result;
            result = await GetNominatimCoords(url);
            // Null covers both "no match" and any failure inside GetNominatimCoords; either one
            // triggers the Google request.
            if (result != null)
            {
                Latitude = result.latitude;
                Longitude = result.longitude;
            }
            else
            {
                // Uses the same four query parts as the Nominatim request, so both services get
                // the same address text.
                url = $@"{GoogleMapsUrl}maps/api/geocode/json?address={street}" +
                $@",+{housenr}" +
                $@",+{village}" +
                $@",+{zipcode}" +
                $@"&key={HtmlHelper.GOOGLE_API_KEY}";
                
                result = await GetGoogleCoords(url);
                if (result != null)
                {
                    Latitude = result.latitude;
                    Longitude = result.longitude;
                }
            }
            return result;
        }

        public string GetDummyName()
        {
            // Enum.GetName returns null only for a value that is not defined in StaticPropInfo;
            // the fallback string covers that case.
            return Enum.GetName(typeof(StaticPropInfo), StaticPropInfo.DUMMY_OVOBJEKT) ?? "INVALID_DUMMY";
        }

        /// <summary>
        /// Tags the record type; GetDummyPropInfoType returns the tag for the dummy variant.
        /// </summary>
        public StaticPropInfo GetPropInfoType()
        {
            return StaticPropInfo.REC_OVOBJEKT;
        }

        public StaticPropInfo GetDummyPropInfoType()
        {
            return StaticPropInfo.DUMMY_OVOBJEKT;
        }

        #region Members of the sketch records' interfaces that the overview does not use
        /// <summary>
        /// Every member in this region returns its type's default (false, null or zero), and every
        /// setter discards the value it is given.
        /// </summary>
        bool ISCDrawRecord.InBearbeitung { get => default; set { } }
        bool ISCDrawRecord.GetsDragged { get => default; set { } }
        bool ISCDrawRecord.Drawn { get => default; }
        SketchChim.SCDrawables.Rectangle.Rectangle ISCDrawRecord.BoundingBox { get => default; set { } }
        ISCDrawRecord ISCDrawRecord.ParentAufriss { set { } }
        ISCDrawRecord ISCDrawRecord.ParentGrundriss { set { } }
        void ISCDrawRecord.InitRecord() { }
        void ISCDrawRecord.ViewChanged(ViewType type, Zoom zoom) { }
        void ISCDrawRecord.CreateFromTemplate(SCPoint skp, ISCDrawRecord reference, ISCPaintedViewData pvd, System.Collections.Generic.List<SCProperty> templateProps) { }
        void ISCDrawRecord.AddToLokalTranslation(SCPoint toadd, ViewType? vt) { }
        void ISCDrawRecord.AddDrawable(ISCDrawable d, ViewType vt) { }
        void ISCDrawRecord.PrepareSave() { }
        void ISCDrawRecord.RefreshProperties() { }
        void ISCDrawRecord.RefreshReferenceProperties() { }
        void ISCDrawRecord.SetInitialized() { }
        void ISCDrawRecord.RefreshBeforeDraw(ISCVisibleMenu selectedMenu) { }
        void ISCDrawRecord.ForceRedraw() { }
        void ISCDrawRecord.SetInView(ViewType vt, bool invisible, bool withSubRecords) { }
        void ISCDrawRecord.OnDeletion() { }
        void ISCDrawRecord.AfterDeletion() { }
        void ISCDrawRecord.SetNotNew() { }
        void ISCDrawRecord.OnImageArrival(Interfaces.ISCDrawables.ISCSkiaImage skiaimage) { }
        void ISCDrawRecord.OnDeselect() { }
        /// <summary>
        /// Returns null, so no value is converted for the database through this interface.
        /// </summary>
        Object ISCDrawRecord.InterpretToDB(Object val, SCProperty from) { return default; }
        Boolean ISCDrawRecord.ValidatePickerValue(SCPicker myPicker, SCValueDescriptor newChosen) { return default; }
        void ISCDrawRecord.OnDrop(SCPoint point) { }
        bool ISCDrawRecord.GetDragAndDrop(ViewType? vt) { return default; }
        bool ISCDrawRecord.IsParentDrawn() { return default; }
        bool ISCDrawRecord.AddProperty(SCPropertyDescriptor propDescriptor, bool replace, int index) { return default; }
        bool ISCDrawRecord.AddProperty(SCPropertyDescriptor propDescriptor, bool replace) { return default; }
        bool ISCDrawRecord.IsInvisible(ViewType vp) { return default; }
        bool ISCDrawRecord.ButtonFunction(SCProperty dataContext) { return default; }
        bool ISCDrawRecord.Overlap(ISCDrawRecord otherRecord) { return default; }
        bool ISCDrawRecord.Move(SCPoint movedPoint) { return default; }
        bool ISCDrawRecord.MouseMoveWithActiveMenu(SCPoint movedPoint) { return default; }
        bool ISCDrawRecord.IsOnUI(ViewType? vt) { return default; }
        /// <summary>
        /// Returns null, unlike the identifiers the base record loads.
        /// </summary>
        int? ISCDrawRecord.GetId() { return default; }
        String ISCDrawRecord.GetMeaningfulName() { return default; }
        String ISCDrawRecord.GetMeaningfulArtikel() { return default; }
        System.Collections.Generic.List<ISCDrawRecord> ISCDrawRecord.GetChildren() { return default; }
        ViewProperty ISCDrawRecord.CurrentViewProperty() { return default; }
        SKMatrix ISCDrawRecord.GetFinalMatrix() { return default; }
        SCDrawables.SCCClickmarker ISCDrawRecord.AddClickMarkerContainer(ViewType vt) { return default; }
        SCSize ISCDrawRecord.GetSize(ViewType vp) { return default; }
        SCPoint ISCDrawRecord.GetInversePoint(SCPoint pin, ViewType? vt, MATRIXTYPE type) { return default; }
        /// <summary>
        /// Out parameters here and in the other overloads are set to default before returning, as
        /// C# requires.
        /// </summary>
        System.Collections.Generic.List<SCPoint> ISCDrawRecord.GetPath(ViewType vp, out SCDrawables.Paths.ISCPathTraceable drawable) { drawable = default; return default; }
        System.Collections.Generic.List<SCPoint> ISCDrawRecord.GetPath<T>(ViewType vp, out T ipath) { ipath = default; return default; }
        Transformations.ISCTransformation ISCDrawRecord.GetTransformation(ViewType? vt) { return default; }
        System.Collections.Generic.List<T> ISCDrawRecord.FindDrawables<T>(ViewType? vt) { return default; }
        SCBaseRecord ISCDrawRecord.GetDBOwner() { return default; }
        ISCDrawRecord ISCDrawRecord.GetParent(ViewType vt) { return default; }
        SCProperty ISCDrawRecord.GetProperty(String name) { return default; }
        SCPicker ISCDrawRecord.GetPicker(String name) { return default; }
        System.Collections.Generic.List<SCProperty> ISCDrawRecord.PropertyList() { return default; }
        System.Collections.Generic.List<T> ISCDrawRecord.GetDrawables<T>(ViewType? vt) { return default; }
        /// <summary>
        /// Draws nothing, so an overview record put on a canvas stays invisible.
        /// </summary>
        void ISCBaseDrawRec.Draw(SKCanvas canvas) { }
        void ISCBaseDrawRec.LoadBeforeDraw() { }
        void ISCBaseDrawRec.OnZoom(Zoom zoom, bool force) { }
        bool ISCBaseDrawRec.BelongsTo(SCPoint point) { return default; }
        bool ISCBaseDrawRec.Inside(SCPoint point, out ISCDrawable clickedDrawable) { clickedDrawable = default; return default; }
        bool ISCBaseDrawRec.OnBorder(SCPoint point, out ISCDrawable clickedDrawable) { clickedDrawable = default; return default; }
        bool ISCBaseDrawRec.OnText(SCPoint point, out ISCDrawable clickedDrawable) { clickedDrawable = default; return default; }
        bool ISCBaseDrawRec.IsInitialized(bool streng) { return default; }
        bool ISCBaseDrawRec.GetsClicked(SCPoint point, SELECTIONTYPE sel) { return default; }
        bool ISCBaseDrawRec.GetsClicked(SCPoint point, out ISCDrawable clickedDrawable, SELECTIONTYPE sel) { clickedDrawable = default; return default; }
        /// <summary>
        /// Returns null for any click and never uses the alert receiver.
        /// </summary>
        Object ISCBaseDrawRec.GotClicked(MDPlattformAdapter.IAlertReceiver iar) { return default; }
        #endregion
    }
}
