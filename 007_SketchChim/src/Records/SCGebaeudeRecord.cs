/*
 * Models a building in a sketch, with a closed ground-plan outline (Grundriss) and a box in the
 * elevation view (Aufriss). Initialize creates both view containers. Once a building is selected,
 * GetsClicked records the corner nearest the click and MoveCorner drags that corner. Storey
 * records are linked to a building either through their "Gebäude" picker or by matching its
 * Bezeichnung; this class can add standard and roof storeys, trims surplus ones, and deletes or
 * reassigns dependants when the building is removed. GetOpenStreetMapData geocodes the address
 * properties, turns the returned polygon into centred, scaled path points and replaces the
 * outline. Most changes end with PrepareMoveObjects(false) and GrundrissVP.ReconstructRequested =
 * true, so ReconstructGrundriss runs on the next pass.
 */
using Microsoft.CSharp.RuntimeBinder;
using BraneRa;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using SharedChim;
using SketchChim;
using SketchChim.Htmls;
using SketchChim.Interfaces.IPlatformAdapters;
using SketchChim.Menus;
using SketchChim.SCDrawables;
using SketchChim.SCDrawables.Circle;
using SketchChim.SCDrawables.Paths;
using SketchChim.SCDrawables.Rectangle;
using SketchChim.SCDrawables.Text;
using SketchChim.SCEngine;
using SketchChim.SCProperties;
using SketchChim.SCProperties.Comparer;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;
using SketchChim.Transformations;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using LorleVel;
using Xamarin.Forms;
using static Xamarin.Forms.VisualMarker;
using Size = SketchChim.SCDrawables.SCSize;

#pragma warning disable 1591
namespace SketchChim.Records
{
    public class SCGebaeudeRecord : SCBaseDBRecord
    {
        /// <summary>
        /// Per-import call counter for GetCoordinates. The retries in its catch block increment it
        /// too, so it caps the total number of requests.
        /// </summary>
        private int tries;
        /// <summary>
        /// Converts degrees into path units: 0.0001 degree becomes 0.0001 × 3e6 = 300 units.
        /// GetCoords divides by it again to get back to degrees.
        /// </summary>
        private const double LongLatFactor = 3e6;
        /// <summary>
        /// Extra hit tolerance for corner clicks. It is only assigned in GetsClicked on Android, as
        /// 1000 / zoom factor (zoom 200 gives 5); on other platforms it keeps its default of 0.
        /// </summary>
        protected float epsilon;

        /// <summary>
        /// Serialized width of the elevation container. SetSpaceRequiredX writes it and
        /// ReconstructAufriss reads it.
        /// </summary>
        [JsonProperty] float SpaceRequiredX { get; set; }
        /// <summary>
        /// Null when GrundrissVP is null. The cast throws if the ground-plan container is not an
        /// SCCGGebaeude.
        /// </summary>
        SCCGGebaeude grundrissContainer { get { return (SCCGGebaeude)GrundrissVP?.GetContainer(); } }

        /// <summary>
        /// Index in the ground-plan path of the corner hit by the last GetsClicked, or null.
        /// MoveCorner moves this index and OnDeselect clears it.
        /// </summary>
        [JsonIgnore] public int? SelectedCorner { get; set; }

        /// <summary>
        /// this is the Markers of the house, when we want to change them.
        /// </summary>
        [JsonIgnore] public SCCGebaeudeEcke Markers { get; set; } = null;


        /// <summary>
        /// Storeys shown in the elevation view whose "Gebäude" picker chooses this record, sorted
        /// by "Reihenfolge". Returns null when Dbrh or its AufrissView is null.
        /// </summary>
        [JsonIgnore] public List<SCStockwerkRecord> MyStockwerke
        {
            get
            {
                return SketchDataObjekt.Dbrh?.AufrissView?.GetShownRecordsOfType<SCStockwerkRecord>()
                    .Where(x => x.GetPicker("Gebäude")?.GetChosenRec() == this)
                    .OrderBy(y => y.GetProperty("Reihenfolge")
                    .Value).ToList();
            }
        }
        /// <summary>
        /// Horizontal offset ReconstructAufriss uses when placing the elevation container.
        /// </summary>
        public int AufrissXStart { get; set; }
        public static new StaticPropInfo PIT { get { return StaticPropInfo.REC_GEBAEUDE; } }
        /// <summary>
        /// Removes the corner-marker drawables and drops the Markers reference, so the next
        /// ShowCorners builds a fresh marker container.
        /// </summary>
        private void DisableCorners()
        {
            CurrentViewProperty()?.ClearDrawables<SCCGebaeudeEcke>();
            Markers = null;
        }
        /// <summary>
        /// Deletes the last storey from gebaeudeStockwerke only while more than one exists, so at
        /// least one storey always survives. It lowers the caller's count. With one storey left it
        /// returns false, and AddStartStockwerke ends its loop.
        /// </summary>
        bool DeleteStockwerke(ref int current_count)
        {
            if (gebaeudeStockwerke().Count() - 1 > 0)
            {
                SketchDataObjekt.Dbrh.DeleteRecord(gebaeudeStockwerke().Last());
                current_count -= 1;
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Resets a building before its outline is replaced. It drops the markers, empties the
        /// ground-plan path, clears click markers, and sets the local transformation back to zero
        /// translation and zero rotation. It then marks the building as being edited and requests a
        /// ground-plan rebuild of this record.
        /// </summary>
        private void Clear(SCGebaeudeRecord geb)
        {
            geb.Markers?.ClearDrawables();
            geb.Markers = null;
            var lokal = (ISCTransformationDictionary)geb.GetTransformation(ViewType.Grundriss);
            ISCPathTraceable path;
            geb.GetPath(ViewType.Grundriss, out path);
            ((SCPath)path).SetPath(new List<SCPoint>());

            SketchDataObjekt.Dbrh.ClearClickmarker();

            lokal.SetLokalTransformation(new SCTransRotScale(new SCTranslation(0f, 0f), new SCRotation(0f), null, TRANSFORMATIONORDER.STANDARD), geb.GetDummyPropInfoType());
            geb.InBearbeitung = true;
            SketchDataObjekt.Dbrh.PrepareMoveObjects(false);
            GrundrissVP.ReconstructRequested = true;
        }
        /// <summary>
        /// Maps the screen point into the record's local coordinates and finds the nearest path
        /// point. Returns that point's index when it lies within range. Returns null when rec is
        /// null, the inverse mapping fails, there is no distance, or the point is farther than
        /// range.
        /// </summary>
        private int? GetCorner(ISCDrawRecord rec, SCPoint point, double range)
        {
            int? nearest_corner;

            SCPoint invPoint = rec?.GetInversePoint(point);
            if (invPoint == null) return null;

            double? dst;
            ISCPathTraceable drawable;
            dst = GeometryHelper.GetNearestPointDistance(invPoint, rec.GetPath(ViewType.Grundriss, out drawable), out nearest_corner);
            if (dst == null || dst > range) return null;
            return nearest_corner;


        }
        /// <summary>
        /// Creates an empty corner-marker container for the view, flags it as a click-marker
        /// container and adds it to this record. ShowCorners then adds one marker per path point.
        /// </summary>
        private SCCGebaeudeEcke AddEcken(ViewType vt)
        {
            SCCircleDrawableData pdd = new SCCircleDrawableData(vt, PAINT.CLICKMARKER_ECKE_GRUNDRISS, CLICKTYPE.All, PAINT.CLICKMARKER_ECKE_GRUNDRISS);
            SCCGebaeudeEcke path = new SCCGebaeudeEcke(vt, pdd, false) { ClickMarkerContainer = true };
            AddDrawable(path, vt);
            return path;
        }
        /// <summary>
        /// Longitude becomes X and latitude becomes Y, both narrowed to float. Callers pass the
        /// negated latitude, so points further north get smaller Y values.
        /// </summary>
        private SCPoint WorldToSCPoint(double lati, double longi)
        {
            return new SCPoint(Convert.ToSingle(longi), Convert.ToSingle(lati));
        }
        /// <summary>
        /// Returns the globally current object only when its "Nummer" equals this record's
        /// "ObjektNr", compared as strings; otherwise null. GetDBOwner uses this as well.
        /// </summary>
        private SCObjektRecord GetCurrentObjekt()
        {
            if (VMMain.CurrentObjekt?.GetProperty("Nummer") != null)
            {
                if ((string)VMMain.CurrentObjekt.GetProperty("Nummer").Value == (string)GetProperty("ObjektNr").Value)
                {
                    return VMMain.CurrentObjekt;
                }
            }
            return null;
        }
        private LongLatPoint ParsePoint(string term)
        {
            Regex pattern = new Regex(@"[^\d\.\,\-]");
            string cleaned = pattern.Replace(term, "");

            LongLatPoint point = new LongLatPoint();
            point.longitude = Convert.ToDouble(cleaned.Split(',')[0]);
            point.latitude = Convert.ToDouble(cleaned.Split(',')[1]);
            return point;
        }
        /// <summary>
        /// tries counts every call on this record, including the retries below. GetOpenStreetMapData
        /// resets it before each import, so from the sixth call of one import an empty list comes
        /// back without a request.
        /// </summary>
        private async Task<List<LongLatPoint>> GetCoordinates(string type, string url)
        {
            List<LongLatPoint> points = new List<LongLatPoint>();
            tries++;
            if (tries > 5) return points;
            try
            {
                // The HTTP handler comes from the platform-specific service registered with the
                // Xamarin DependencyService.
                IMyOwnNetService myOwnNetService = DependencyService.Get<IMyOwnNetService>(DependencyFetchTarget.GlobalInstance);
                var myHttpClient = new HttpClient(myOwnNetService.GetHttpClientHandler());
                myHttpClient.DefaultRequestHeaders.Add("Accept", "application/json");

                var response = await myHttpClient.GetAsync(url);
                // The search answers with a JSON array of results. The query asks for
                // polygon_geojson, so a result can carry its outline under "geojson".
                JArray garray = JArray.Parse(response.Content.ReadAsStringAsync().Result);
                // Takes the first result whose "class" is "building". A result without a "class"
                // key makes Value<string>() fail; the catch below handles that.
                var obj1 = garray?.FirstOrDefault(x => x["class"].Value<string>() == "building");
                // Needs at least three positions in the first ring of the polygon; otherwise the
                // empty list is returned.
                if (obj1 == null || obj1["geojson"]["coordinates"][0] == null || obj1["geojson"]["coordinates"][0].ToArray().Count() < 3)
                {
                    return points;
                }
                // Each position of the outer ring, serialized as JSON text and parsed by
                // ParsePoint below.
                var coords = obj1["geojson"]["coordinates"][0].ToArray().Select(item => item.ToString()).ToArray();
                // obj1 was already chosen by the class "building", so any other type argument
                // returns an empty list.
                if (!obj1["class"].ToString().Equals(type))
                {
                    return points;
                }
                var oldCI = System.Globalization.CultureInfo.CurrentCulture;
                // Switches the thread to the invariant culture so that '.' parses as the decimal
                // separator in ParsePoint.
                System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
                foreach (var item in coords)
                {
                    var point = ParsePoint(item);
                    points.Add(point);
                }
                LongLatPoint center = new LongLatPoint();
                center.latitude = points.Average(r => r.latitude);
                center.longitude = points.Average(r => r.longitude);

                // Appends the first coordinate again, so the list ends where it starts.
                points.Add(ParsePoint(coords[0]));
                // Scales every point, including the appended one, into path units: latitude 48.2
                // becomes 144,600,000.
                foreach (var item in points)
                {
                    item.latitude *= LongLatFactor;
                    item.longitude *= LongLatFactor;
                }
                System.Globalization.CultureInfo.CurrentCulture = oldCI;
            }
            catch (Exception e)
            {
                // Socket and HTTP request errors start another call synchronously; the tries cap
                // stops this after five calls per import. Any other exception falls through and
                // returns the points gathered so far.
                if (e is SocketException || e is HttpRequestException)
                    return GetCoordinates(type, url).Result;
            }
            return points;
        }
        /// <summary>
        /// Finds a centre in degrees in this order. First, the average of the scaled points divided
        /// back by LongLatFactor, when there are more than two points. Next, the stored Latitude
        /// and Longitude, when both exceed 0.001 in absolute value. Then an address search without
        /// a polygon, and finally a geocoding request. A coordinate below 0.001 in absolute value
        /// counts as missing.
        /// </summary>
        private async Task<LongLatPoint> GetCoords(List<LongLatPoint> points)
        {
            LongLatPoint result = new LongLatPoint();
            try
            {
                if (points != null && points.Count > 2)
                {
                    result = new LongLatPoint
                    {
                        latitude = points.Average(r => r.latitude / LongLatFactor),
                        longitude = points.Average(r => r.longitude / LongLatFactor)
                    };
                }
                var latProp = GetProperty("Latitude");
                var longProp = GetProperty("Longitude");
                // The stored values are cast to double. A value of another type throws, is logged,
                // and ends the method with the result found up to that point.
                if (Math.Abs(result.longitude) < 0.001 && Math.Abs(result.latitude) < 0.001 &&
                    latProp != null && latProp.Value != null && Math.Abs((double)latProp.Value) > 0.001 &&
                    longProp != null && longProp.Value != null && Math.Abs((double)longProp.Value) > 0.001)
                {
                    result = new LongLatPoint
                    {
                        latitude = (double)latProp.Value,
                        longitude = (double)longProp.Value
                    };
                }
                // Address parts are matched by visible property name, each may be missing, and
                // spaces become '+' for the query string. Empty parts still leave their ",+"
                // separators in the URL.
                SCProperty straßeProp = this.Properties.FirstOrDefault(x => x.Name?.VisibleName != null && x.Name.VisibleName.Equals("Strasse"));
                string street = string.IsNullOrEmpty(straßeProp?.Value?.ToString()) ? "" : straßeProp.Value.ToString().Replace(' ', '+');

                SCProperty hnrProp = this.Properties.FirstOrDefault(x => x.Name?.VisibleName != null && x.Name.VisibleName.Equals("Hnr"));
                string housenr = string.IsNullOrEmpty(hnrProp?.Value?.ToString()) ? "" : hnrProp.Value.ToString().Replace(' ', '+');

                SCProperty ortProp = this.Properties.FirstOrDefault(x => x.Name?.VisibleName != null && x.Name.VisibleName.Equals("Ort"));
                string village = string.IsNullOrEmpty(ortProp?.Value?.ToString()) ? "" : ortProp.Value.ToString().Replace(' ', '+');

                SCProperty plzProp = this.Properties.FirstOrDefault(x => x.Name?.VisibleName != null && x.Name.VisibleName.Equals("Plz"));
                string zipcode = string.IsNullOrEmpty(plzProp?.Value?.ToString()) ? "" : plzProp.Value.ToString().Replace(' ', '+');

                if (result == null || (Math.Abs(result.longitude) < 0.001 && Math.Abs(result.latitude) < 0.001))
                {
                    // Same address query as GetOpenStreetMapData, but without polygon output,
                    // since only a single point is read.
                    string ourl = SCOVObjekt.NominatimUrl + "search?q=" + street + ",+" + housenr + ",+" + village + ",+" + zipcode + "+&format=json&polygon=0&addressdetails=0&email=mapsATsketchapp.example";
                    result = await GetNominatimCoords(ourl);
                }
                if (result == null || (Math.Abs(result.longitude) < 0.001 && Math.Abs(result.latitude) < 0.001))
                {
                    // Tried only when the previous search found nothing usable.
                    string ourl = SCOVObjekt.GoogleMapsUrl + "maps/api/geocode/json?address=" + street + ",+" + housenr + ",+" + village + ",+" + zipcode + "&key=" + HtmlHelper.GOOGLE_API_KEY;
                    result = await GetGoogleCoords(ourl);
                }
            }
            catch (Exception ex)
            {
                // Failures are logged, and the default LongLatPoint, or whatever was set before
                // the exception, is returned.
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error);
            }

            return result;
        }
        /// <summary>
        /// Reads "lat" and "lon" of the first search result after stripping non-numeric characters.
        /// Returns null for an empty array or on any error, which is logged.
        /// </summary>
        private async Task<LongLatPoint> GetNominatimCoords(string url)
        {

            try
            {
                string content = await GetJson(url);
                JArray garray = JArray.Parse(content);
                Regex pattern = new Regex(@"[^\d\.\,\-]");
                var oldCI = System.Globalization.CultureInfo.CurrentCulture;
                System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
                if (garray.Count == 0) return null;
                string lati = pattern.Replace(garray[0]["lat"].ToString(), "");
                string longi = pattern.Replace(garray[0]["lon"].ToString(), "");
                var result = new LongLatPoint
                {
                    longitude = Convert.ToDouble(longi),
                    latitude = Convert.ToDouble(lati)
                };
                return result;
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error);
            }
            return null;
        }
        /// <summary>
        /// Uses a new HttpClient built on the platform handler for each call and returns the body
        /// text whatever the status code. Callers parse it inside their own try blocks.
        /// </summary>
        private async Task<string> GetJson(string url)
        {
            IMyOwnNetService myOwnNetService = DependencyService.Get<IMyOwnNetService>(DependencyFetchTarget.GlobalInstance);
            var myHttpClient = new HttpClient(myOwnNetService.GetHttpClientHandler());
            myHttpClient.DefaultRequestHeaders.Add("Accept", "application/json");

            var response = await myHttpClient.GetAsync(url);
            string content = response.Content.ReadAsStringAsync().Result;
            return content;
        }
        /// <summary>
        /// Reads results[0].geometry.location.lat and lng from the geocoding response. Returns null
        /// when the body is not a JSON object, has no results, or parsing fails.
        /// </summary>
        private async Task<LongLatPoint> GetGoogleCoords(string url)
        {

            try
            {
                string content = await GetJson(url);
                var o = JsonConvert.DeserializeObject(content);
                if (o is JObject && o != null)
                {
                    JObject jo = o as JObject;
                    if (jo["results"] == null || ((JArray)jo["results"]).Count == 0) return null;

                    string lati = jo["results"][0]["geometry"]["location"]["lat"].ToString();
                    string longi = jo["results"][0]["geometry"]["location"]["lng"].ToString();
                    Regex pattern = new Regex(@"[^\d\.\,\-]");
                    var oldCI = System.Globalization.CultureInfo.CurrentCulture;
                    System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
                    var result = new LongLatPoint
                    {
                        longitude = Convert.ToDouble(longi),
                        latitude = Convert.ToDouble(lati)
                    };
                    return result;
                }
               
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error);
            }
            return null;
        }
        /// <summary>
        /// Drags a corner only on a click on the already selected building, with a corner picked by
        /// GetsClicked and "Fixiert" not set. The point is mapped into ground-plan local
        /// coordinates and written at SelectedCorner in every SCPath of the ground plan. Returns
        /// true only when a move happened.
        /// </summary>
        private bool MoveCorner(SCPoint point)
        {
            SCPoint clicked;
            if (VMViewBase.Selection.ClickedRecord == this && VMViewBase.Selection.PreviouslySelectedRecord == this)
            {
                if (SelectedCorner != null && !IsPropertyTrue("Fixiert"))
                {
                    clicked = GrundrissVP.GetInversePoint(point);
                    if (clicked == null) return false;
                    FindDrawables<SCPath>(ViewType.Grundriss)?.ForEach(x => x.SwapPoint(clicked, (int)SelectedCorner));
                    return true;
                }
            }
            else
            {
                return false;
            }
            return false;
        }
        /// <summary>
        /// Creates each view container only when it is missing, so existing containers survive a
        /// second initialization. Any failure is logged rather than thrown.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            try
            {
                if (GrundrissVP != null && GrundrissVP.GetContainer() == null)
                {
                    // The ground plan is a closed path with a building border and white fill,
                    // clickable everywhere.
                    var pdd = new SCPathDrawableData(ViewType.Grundriss, PAINT.GEBAEUDE_BORDER_GRUNDRISS, CLICKTYPE.All, PAINT.GEBAEUDE_WHITE_FILL_GRUNDRISS);
                    pdd.SetClosed(true);
                    GrundrissVP.SetContainer(new SCCGGebaeude(ViewType.Grundriss, pdd, true), this);
                }
                if (AufrissVP != null && AufrissVP.GetContainer() == null)
                {
                    // The elevation starts as a 100 × 100 box with transparent fill;
                    // ReconstructAufriss resizes it.
                    SCBaseDrawableData bw = new SCBaseDrawableData(100f, 100f, ViewType.Aufriss,
                        CLICKTYPE.Border, CLICKTYPE.All, PAINT.TRANSPARENT_FILL, PAINT.GEBAEUDE_BORDER_AUFRISS);
                    AufrissVP.SetContainer(new SCCAGebaeude(ViewType.Aufriss, bw, false), this);
                }
                SketchDataObjekt.Dbrh.PrepareMoveObjects(false);
                GrundrissVP.ReconstructRequested = true;

            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error);
            }

        }
        /// <summary>
        /// Runs only when requested and a container exists. Height = border stroke width + number
        /// of storeys × storey height, counting every storey record whose picker chooses this
        /// building, roof storeys included. Example: stroke 2, storey height 100, three storeys and
        /// one basement give height 302 and Y = 1 × 100 + 480 − 302 = 278.
        /// </summary>
        protected override void ReconstructAufriss(ISCVisibleMenu selectedMenu)
        {
            if (!AufrissVP.ReconstructRequested) return;
            if (AufrissVP.GetContainer() == null) return;
            var aufrissContainer = (SCCAGebaeude)AufrissVP.GetContainer();
            int howManyStockwerke = SketchDataObjekt.GetRecordsAsList().OfType<SCStockwerkRecord>()?.Where(x => x.GetPicker("Gebäude")?.GetChosenRec(true) == this)?.Count() ?? 0;

            aufrissContainer.SetSize(new Size(SpaceRequiredX, DependencyService.Get<ISCPlatformAdapter>(DependencyFetchTarget.GlobalInstance).GetPaint(PAINT.GEBAEUDE_BORDER_GRUNDRISS).StrokeWidth + howManyStockwerke * SCStockwerkRecord.GetStockwerkhoehe()), ViewType.Auto);
            aufrissContainer.ResetLokalTransformations();
            // "AnzahlKeller" converted to an int; the basement height below shifts the box down by
            // that many storey heights.
            int K = (int)PelbeTra.ConvertObjectToInt(GetProperty("AnzahlKeller").Value);
            int floorheight = K * SCStockwerkRecord.GetStockwerkhoehe();
            aufrissContainer.SetTransformation(new SCTransRotScale(new SCTranslation(AufrissXStart, (floorheight) + 480 - aufrissContainer.GetSize(ViewType.Auto).Height)), GetDummyPropInfoType());

            AufrissVP.ReconstructRequested = false;

        }
        /// <summary>
        /// Does nothing unless a rebuild is requested. A fixed building loses its corner markers.
        /// Otherwise it acts only while an add-path menu (the selected one or its parent) last
        /// created this record: it copies the menu's marker path into the container and switches to
        /// the drawing border paint. The request flag is cleared only at the end, so the early
        /// returns leave it set.
        /// </summary>
        protected override void ReconstructGrundriss(ISCVisibleMenu selectedMenu)
        {
            try
            {
                if (!GrundrissVP.ReconstructRequested) return;
                if (IsPropertyTrue("Fixiert"))
                {
                    DisableCorners();
                    return;
                }
                ISCMAddRecordPath selMenu = null;
                if (selectedMenu is ISCMAddRecordPath)
                    selMenu = (ISCMAddRecordPath)selectedMenu;
                else if (selectedMenu?.Parent is ISCMAddRecordPath)
                    selMenu = (ISCMAddRecordPath)selectedMenu.Parent;

                if (selMenu == null || selMenu.GetLastCreatedRecord() != this) return;

                if (selMenu.Markers != null)
                {
                    ISCPathTraceable drawable;
                    grundrissContainer.SetPath(selMenu.Markers.GetPath(out drawable));
                }
                if (selMenu.GetCreatedPath() != null)
                {
                    grundrissContainer.SetBorderPaint(PAINT.GEBAEUDE_DRAWING_BORDER_GRUNDRISS);

                }
                GrundrissVP.ReconstructRequested = false;

            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error);
            }
        }
        /// <summary>
        /// Storeys whose "Gebäude" property matches this building's "Bezeichnung" by string
        /// comparison and that count as storeys. MyStockwerke matches through the picker instead.
        /// </summary>
        protected List<SCStockwerkRecord> gebaeudeStockwerke()
        {

            var stockwerke = SketchDataObjekt.GetRecordsAsList().OfType<SCStockwerkRecord>()
                                .Where(x => SCPE.StrCompareProperties(x.GetProperty("Gebäude"), this.GetProperty("Bezeichnung")) && x.CountsAsStockwerk)?.ToList();
            return stockwerke ?? new List<SCStockwerkRecord>();
        }
        /// <summary>
        /// Same match as gebaeudeStockwerke but without the CountsAsStockwerk filter, so roof
        /// storeys are included.
        /// </summary>
        protected List<SCStockwerkRecord> gebaeudeStockwerkeMitDach()
        {
            var stockwerke = SketchDataObjekt.GetRecordsAsList().OfType<SCStockwerkRecord>()
                              .Where(x => SCPE.StrCompareProperties(x.GetProperty("Gebäude"), this.GetProperty("Bezeichnung")))?.ToList();
            return stockwerke ?? new List<SCStockwerkRecord>();
        }
        /// <summary>
        /// Handles only changes of "Value". When "Fixiert" is turned off, corner markers are shown;
        /// drag and drop is enabled exactly when the building is not fixed. Every handled value
        /// change requests a ground-plan rebuild.
        /// </summary>
        protected override void OnPropertyChanged(SCProperty prop, string propname)
        {
            try
            {
                if (propname == "Value")
                {
                    if (prop.Name.ToString().ToUpper() == "FIXIERT")
                    {
                        if (!(bool)prop.Value)
                            Markers = ShowCorners();
                        SetDragAndDrop(ViewType.Grundriss, !(bool)prop.Value);
                        SketchDataObjekt.Dbrh.Redraw = true;
                        ForceRedraw();
                    }
                    if (prop.Name.ToString().ToUpper() == "OBJEKTNR")
                    {
                        SCObjektRecord objekt = GetCurrentObjekt();
                        // When no object matches, this return also skips the rebuild request below
                        // and the base call at the end.
                        if (objekt == null) return;
                        ((SCSharedProperty)GetProperty("Strasse"))?.Load(objekt?.GetProperty("Strasse"), objekt);
                        ((SCSharedProperty)GetProperty("Nummer"))?.Load(objekt?.GetProperty("Nummer"), objekt);
                        ((SCSharedProperty)GetProperty("Hnr"))?.Load(objekt?.GetProperty("Hnr"), objekt);
                        ((SCSharedProperty)GetProperty("Ort"))?.Load(objekt?.GetProperty("Ort"), objekt);
                        ((SCSharedProperty)GetProperty("Plz"))?.Load(objekt?.GetProperty("Plz"), objekt);
                        ((SCSharedProperty)GetProperty("Latitude"))?.Load(objekt?.GetProperty("Latitude"), objekt);
                        ((SCSharedProperty)GetProperty("Longitude"))?.Load(objekt?.GetProperty("Longitude"), objekt);

                    }
                    if (prop.Name.ToString().ToUpper() == "TRANSPARENTE FÜLLUNG")
                    {
                        grundrissContainer?.SetTransparentColor((bool)prop.Value);
                    }
                    SketchDataObjekt.Dbrh.PrepareMoveObjects(false);
                    GrundrissVP.ReconstructRequested = true;
                }

            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error);
            }
            base.OnPropertyChanged(prop, propname);
        }


        /// <summary>
        /// Builds a record with the building's view properties and property info; id may be null.
        /// </summary>
        public SCGebaeudeRecord(int? id) : base(SCDummyGebaeudeRecord.VIEWPROPERTIES, StaticPropInfo.REC_GEBAEUDE, id)
        {
        }

        /// <summary>
        /// Parameterless constructor used by JSON deserialization.
        /// </summary>
        [JsonConstructor]
        public SCGebaeudeRecord() { }

        public override string GetMeaningfulArtikel() => "das";

        /// <summary>
        /// Replaces the ground-plan path with the given points, interpreted in the container's
        /// local coordinates.
        /// </summary>
        public void SetCorners(List<SCPoint> eckpunkte)
        {
            grundrissContainer.SetPath(eckpunkte);
        }
        /// <summary>
        /// A corner within tolerance counts as a click even outside the outline, and it sets
        /// SelectedCorner. Tolerance = epsilon + (OUTERCIRCLE + half the click-marker stroke) /
        /// (zoom / 100), so at zoom 200 the marker term is halved. Without a corner hit the base
        /// test decides. Errors log and return false.
        /// </summary>
        public override bool GetsClicked(SCPoint point, SELECTIONTYPE sel = SELECTIONTYPE.Click)
        {
            try
            {
                if (Device.RuntimePlatform == Device.Android)
                {
                    epsilon = 1000 / SketchDataObjekt.Dbrh.Views.FirstOrDefault(x => x.ViewType == ViewType.Grundriss).Zoom.ZoomFactor;
                }
                SelectedCorner = GetCorner(this, point, epsilon + (SCDummyClickMarker.OUTERCIRCLE + DependencyService.Get<ISCPlatformAdapter>(DependencyFetchTarget.GlobalInstance).GetPaint(PAINT.CLICKMARKER_BORDER_GRUNDRISS).StrokeWidth / 2) / (SketchDataObjekt.Dbrh.Views.FirstOrDefault(x => x.ViewType == ViewType.Grundriss).Zoom.ZoomFactor / 100));
                if (SelectedCorner != null)
                {
                    return true;
                }
                else
                {
                    return base.GetsClicked(point, sel);
                }
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error);
                return false;
            }
        }

        /// <summary>
        /// Moving the record only moves the selected corner; MoveCorner's rules apply.
        /// </summary>
        public override bool Move(SCPoint point)
        {
            return MoveCorner(point);
        }
        public override bool MouseMoveWithActiveMenu(SCPoint point)
        {
            return MoveCorner(point);
        }

        /// <summary>
        /// Removes marker circles, corner markers and click markers from the current view.
        /// </summary>
        public void DisableAllMarkers()
        {
            CurrentViewProperty()?.ClearDrawables<SCMarkerCircle>();
            CurrentViewProperty()?.ClearDrawables<SCCGebaeudeEcke>();
            CurrentViewProperty()?.ClearDrawables<SCCClickmarker>();
            Markers = null;
        }

        /// <summary>
        /// Clears marker circles, click markers and the selected corner. Corner-marker drawables
        /// stay in the view, but the Markers reference is dropped.
        /// </summary>
        public override void OnDeselect()
        {
            CurrentViewProperty()?.ClearDrawables<SCMarkerCircle>();
            CurrentViewProperty()?.ClearDrawables<SCCClickmarker>();
            Markers = null;
            SelectedCorner = null;
            base.OnDeselect();
        }
        public bool StopPaintGroundplan()
        {
            return grundrissContainer.StopPaintGroundplan();
        }

        /// <summary>
        /// The owner is the current object whose number matches "ObjektNr", or null.
        /// </summary>
        public override SCBaseRecord GetDBOwner()
        {
            return GetCurrentObjekt();
        }
        /// <summary>
        /// Hides the base GetPath. Without a view type it reads the base container; with one it
        /// uses the first view property of that type, and First throws when there is none.
        /// </summary>
        public new List<SCPoint> GetPath(out ISCPathTraceable drawable, ViewType? vt = null)
        {
            if (vt == null)
                return BaseContainer.GetPath(out drawable);
            return ViewProperties.First(x => x.VType == vt).GetPath(out drawable);
        }
        /// <summary>
        /// Before each draw, copies the shared address and coordinate properties from the matching
        /// current object. Nothing happens when no object matches.
        /// </summary>
        public override void LoadBeforeDraw()
        {
            base.LoadBeforeDraw();
            try
            {
                SCObjektRecord objekt = GetCurrentObjekt();
                if (objekt == null) return;
                ((SCSharedProperty)GetProperty("Strasse"))?.Load(objekt.GetProperty("Strasse"), objekt);
                ((SCSharedProperty)GetProperty("Nummer"))?.Load(objekt.GetProperty("Nummer"), objekt);
                ((SCSharedProperty)GetProperty("Hnr"))?.Load(objekt.GetProperty("Hnr"), objekt);
                ((SCSharedProperty)GetProperty("Ort"))?.Load(objekt.GetProperty("Ort"), objekt);
                ((SCSharedProperty)GetProperty("Plz"))?.Load(objekt.GetProperty("Plz"), objekt);
                ((SCSharedProperty)GetProperty("Latitude"))?.Load(objekt.GetProperty("Latitude"), objekt);
                ((SCSharedProperty)GetProperty("Longitude"))?.Load(objekt.GetProperty("Longitude"), objekt);

            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error);
            }

        }
        /// <summary>
        /// Deletes every record whose "Gebäude" picker chooses this building. The chained OrderBy
        /// calls are stable and the last OrderBy is the primary key, so the ascending order is:
        /// other records, storeys, doors, fireplaces, chimneys, ridges. Deleting from the end
        /// therefore removes ridges first and other records last.
        /// </summary>
        public override void OnDeletion()
        {
            base.OnDeletion();
       
            try
            {
               
                var listall = SketchDataObjekt.GetRecordsAsList()
                    .Where(x => x.GetPicker("Gebäude") != null && x.GetPicker("Gebäude").GetChosenRec(true) == this).ToList();
                listall = listall.OrderBy(p => p.GetType().Equals(typeof(SCStockwerkRecord))).
                                OrderBy(p => p.GetType().Equals(typeof(SCTuerRecord))).
                                OrderBy(p => p.GetType().Equals(typeof(SCDachfirstRecord))).
                                ThenBy(p => p.GetType().Equals(typeof(SCRauchfangRecord))).
                                ThenBy(p => p.GetType().Equals(typeof(SCFeuerstaetteRecord))).ToList();
                for (int i = listall.Count() - 1; i >= 0; i--)
                {
                    var rec = listall[i];

                    SketchDataObjekt.Dbrh.DeleteRecord(rec);
                }
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error);
            }
            try
            {
                // Any record still pointing here afterwards is moved to the "Bezeichnung" of the
                // first other available building, or to null when there is none.
                foreach (ISCDrawRecord rec in SketchDataObjekt.GetRecordsAsList())
                {
                    if (rec?.GetPicker("Gebäude")?.GetChosenRec(true) == this)
                    {
                        rec.GetPicker("Gebäude").Value = rec.GetPicker("Gebäude")?.GetAvailableRecs()?.FirstOrDefault(x => x != this)?.GetProperty("Bezeichnung")?.Value;
                    }
                    

                }
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error);
            }
        }
        /// <summary>
        /// Brings the counted storeys to the requested number, which must be between 0 and 100.
        /// Surplus storeys are deleted from the end, never below one, and missing ones are created
        /// as standard storeys. Each new storey gets this building as "Gebäude" and, as
        /// "Reihenfolge", the value of this record's "Stockwerke" property, so all new storeys
        /// share one order value.
        /// </summary>
        public void AddStartStockwerke(int stockwerk_count)
        {
            try
            {
                int current_count = gebaeudeStockwerke().Count();
                if (stockwerk_count < 0 || stockwerk_count > 100) return;
                while (current_count > stockwerk_count)
                {
                    if (!DeleteStockwerke(ref current_count)) break;
                    if (stockwerk_count < 0 || stockwerk_count > 100) return;
                }
                // The new storeys are constructed while the FROMDB loading type is pushed; it is
                // popped before they are initialized below.
                SketchDataObjekt.Dbrh.PushLoadType(DataBaseRecordHolder.LoadingType.FROMDB);
                List<SCStockwerkRecord> stockwerke = new List<SCStockwerkRecord>();
                while (current_count < stockwerk_count)
                {
                    var st = new SCStockwerkRecord(null, STOCKWERKART.Standard);
                    stockwerke.Add(st);
                    current_count++;
                    if (stockwerk_count < 0 || stockwerk_count > 100) return;

                }
                SketchDataObjekt.Dbrh.PopLoadType();
                foreach (SCStockwerkRecord storey in stockwerke)
                {

                    try
                    {
                        storey.InitRecord();

                        // DenyLoop stays set while the storey's properties are assigned and is
                        // reset afterwards, even when the assignments throw.
                        SketchDataObjekt.Dbrh.DenyLoop = true;
                        storey.AufrissVP.ReconstructRequested = true;

                        SketchDataObjekt.Dbrh.PrepareMoveObjects(false);

                        try
                        {
                            storey.GetProperty("Reihenfolge").Value = this.GetProperty("Stockwerke").Value;
                            storey.GetProperty("Gebäude").Value = this.GetProperty("Bezeichnung").Value;
                        }
                        catch (Exception ex)
                        {
                            SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error);
                        }
                        SketchDataObjekt.Dbrh.DenyLoop = false;
                        // Aligns the new storey with the current view and zoom when both are
                        // known.
                        if (currentViewProperty != null && currentZoom != null)
                            storey.ViewChanged(currentViewProperty.VType, currentZoom);
                    }
                    catch (Exception ex)
                    {
                        SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error);
                    }

                }

                SketchDataObjekt.Dbrh.PrepareMoveObjects(false);
                GrundrissVP.ReconstructRequested = true;
                SketchDataObjekt.Dbrh.Redraw = true;
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error);
            }
        }
        /// <summary>
        /// Returns at once while any loading type is pushed. Creates a "DG" roof storey and an
        /// "über Dach" storey only when none exists among all storeys of this building; existing
        /// ones are left untouched. With current_count 3, a new roof gets Reihenfolge 3 and the new
        /// "über Dach" storey gets 4.
        /// </summary>
        public void AddDach(int current_count)
        {
            try
            {
            if (SketchDataObjekt.Dbrh.LoadTypeStack.Count > 0) return;
            List<SCStockwerkRecord> stockwerke = new List<SCStockwerkRecord>();
           
            SketchDataObjekt.Dbrh.PushLoadType(DataBaseRecordHolder.LoadingType.FROMDB);
            var dac= gebaeudeStockwerkeMitDach().FirstOrDefault(x => x.istDach);
            if (dac == null)
            {
                dac = new SCStockwerkRecord(null, STOCKWERKART.Spitzdach);
                stockwerke.Add(dac);
            }
            var warmerDach = gebaeudeStockwerkeMitDach().FirstOrDefault(x => SCPE.StrCompare(x.GetProperty("Typ"), "über Dach"));
            if (warmerDach == null)
            {
                warmerDach = new SCStockwerkRecord(null, STOCKWERKART.Überdach);
                stockwerke.Add(warmerDach);
            }
            SketchDataObjekt.Dbrh.PopLoadType();
            foreach (SCStockwerkRecord storey in stockwerke)
            {
                    storey.InitRecord();
                    storey.GetProperty("Gebäude").Value = (string)GetProperty("Bezeichnung").Value; 
            }
            if (stockwerke.Contains(dac)) {
                dac.GetProperty("Reihenfolge").Value = current_count;
                dac.GetProperty("Bezeichnung").Value = "DG";
                    dac.InitStockwerkArt();

                }

            if (stockwerke.Contains(warmerDach))
            {
                warmerDach.GetProperty("Reihenfolge").Value = current_count+1;
                warmerDach.GetProperty("Bezeichnung").Value = "über Dach";
            }
            SketchDataObjekt.Dbrh.PrepareMoveObjects(false);
            GrundrissVP.ReconstructRequested = true;
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error);
            }
        }
        /// <summary>
        /// Builds the address search with polygon output, resets tries and blocks on the result.
        /// Returns null when no centre above 0.01 degrees is found or an error occurs. A usable
        /// outline replaces the ground plan before the corner markers are returned.
        /// </summary>
        public SCCGebaeudeEcke GetOpenStreetMapData()
        {
            LongLatPoint point = null;
            try
            {

                SCProperty straßeProp = this.Properties.FirstOrDefault(x => x.Name.VisibleName.Equals("Strasse"));
                string street = string.IsNullOrEmpty(straßeProp?.Value?.ToString()) ? "" : straßeProp?.Value?.ToString().Replace(' ', '+');

                SCProperty hnrProp = this.Properties.FirstOrDefault(x => x.Name.VisibleName.Equals("Hnr"));
                string housenr = string.IsNullOrEmpty(hnrProp?.Value?.ToString()) ? "" : hnrProp?.Value?.ToString().Replace(' ', '+');

                SCProperty ortProp = this.Properties.FirstOrDefault(x => x.Name.VisibleName.Equals("Ort"));
                string village = string.IsNullOrEmpty(ortProp?.Value?.ToString()) ? "" : ortProp?.Value?.ToString().Replace(' ', '+');

                SCProperty plzProp = this.Properties.FirstOrDefault(x => x.Name.VisibleName.Equals("Plz"));
                string zipcode = string.IsNullOrEmpty(plzProp?.Value?.ToString()) ? "" : plzProp?.Value?.ToString().Replace(' ', '+');

                string url = SCOVObjekt.NominatimUrl + "search?q=" + street + ",+" + housenr + ",+" + village + ",+" + zipcode + "+&format=json&polygon_geojson=1&addressdetails=0&email=mapsATsketchapp.example";

                tries = 0;
                List<LongLatPoint> points = GetCoordinates("building", url).Result;
                List<LongLatPoint> pointsS = new List<LongLatPoint>();
                // AddRange copies references to the same LongLatPoint objects, so the centring
                // below also changes the entries of points.
                pointsS.AddRange(points);

                // The centre may come from the polygon, the stored coordinates or an address
                // lookup.
                LongLatPoint mpoint = GetCoords(points).Result;

                try
                {
                    if (mpoint!=null && Math.Abs(mpoint.latitude) > 0.01 && Math.Abs(mpoint.longitude) > 0.01)
                    {
                        point = new LongLatPoint
                        {
                            latitude = mpoint.latitude,
                            longitude = mpoint.longitude
                        };
                    }
                    else
                    {
                        point = null;

                    }
                }
                catch (Exception ex)
                {
                    SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error);
                }

                if (point == null)
                {
                    return null;
                }
                // Saves the centre as the building's coordinates.
                if (Math.Abs(point.latitude) > 0.01 && Math.Abs(point.longitude) > 0.01)
                {
                    this.GetProperty("Latitude").Value = point.latitude;
                    this.GetProperty("Longitude").Value = point.longitude;
                }

                // Centres each point on the middle of the building in path units, then scales
                // longitude by 0.67. A point 0.0001 degree east of the centre ends at 300 × 0.67 =
                // 201.
                for (int i = 0; i < pointsS.Count(); i++)
                {
                    pointsS[i].latitude -= point.latitude * LongLatFactor;
                    pointsS[i].longitude -= point.longitude * LongLatFactor;
                    pointsS[i].longitude *= 0.67;
                }

                

                // Less than two points means no usable polygon was found, and the path below needs
                // more than two points before the outline is replaced.
                if (points.Count < 2) return null;
                List<SCPoint> path = new List<SCPoint>();

                foreach (var longlat in points)
                {
                    // Latitude is negated, so north points get smaller Y values.
                    SCPoint myep = WorldToSCPoint(-longlat.latitude, longlat.longitude);
                    path.Add(myep);
                }
                if (path?.Count > 2)
                {
                    // Saves this building and every entry record linked to it through
                    // JsonRecordSaver, then deletes those entries from last to first before the
                    // outline is reset.
                    List<ISCDrawRecord> reclist = new List<ISCDrawRecord>() { this };
                    var moreRecs = SketchDataObjekt.Dbrh.GetRecordsOfType(StaticPropInfo.REC_ENTRY).Where(x => x.GetPicker("Gebäude").GetChosenRec(true) == this).ToList();
                    reclist.AddRange(moreRecs);
                    JsonRecordSaver.SaveRecords(reclist);
                    for (int i = moreRecs.Count() - 1; i >= 0; i--)
                    {
                        SketchDataObjekt.Dbrh.DeleteRecord(moreRecs[i]);
                    }
                    // Clear resets transformation and path first, so the new corners are placed
                    // relative to an untransformed container.
                    Clear(this);
                    grundrissContainer.ResetLokalTransformations();
                    this.SetCorners(path);
                }
                // Returns the markers even when the outline was not replaced.
                return ShowCorners();
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error);

                return null;
            }
        }
        /// <summary>
        /// Returns null in the elevation view. Otherwise it reuses the first corner-marker
        /// container or creates one, adds a marker per ground-plan point, links each marker to its
        /// path index, marks the building as being edited and requests a rebuild.
        /// </summary>
        public SCCGebaeudeEcke ShowCorners()
        {
            if (CurrentViewType == ViewType.Aufriss)
            {
                return null;
            }
            SCCGebaeudeEcke ecke = null;
            if (FindDrawables<SCCGebaeudeEcke>()?.Count > 0)
            {
                Markers = FindDrawables<SCCGebaeudeEcke>()?[0];
            }
            else
            {
                Markers = AddEcken(ViewType.Grundriss);
            }
            ecke = Markers;
            List<SCPoint> path = GetPath(ViewType.Grundriss, out var drawable);
            if (path != null)
            {
                foreach (var point in path)
                {
                    var marker = ecke.AddMarker(point);
                    ((SCPath)drawable).SetPointFor(marker, path.IndexOf(point));
                }
                SketchDataObjekt.Dbrh.PrepareMoveObjects(false);
                GrundrissVP.ReconstructRequested = true;
                InBearbeitung = true;
            }
            return Markers;
        }

        /// <summary>
        /// Adds room for the border on both sides: an addition of 500 with stroke width 3 gives
        /// 506.
        /// </summary>
        public void SetSpaceRequiredX(float addition)
        {
            SpaceRequiredX = addition + DependencyService.Get<ISCPlatformAdapter>(DependencyFetchTarget.GlobalInstance).GetPaint(PAINT.GEBAEUDE_BORDER_GRUNDRISS).StrokeWidth * 2;
        }
        public override void Draw(SKCanvas canvas)
        {
            base.Draw(canvas);

        }
        public override StaticPropInfo GetPropInfoType()
        {
            return PIT;
        }


        /// <summary>
        /// Property info used as the owner key when transformations are set on this record.
        /// </summary>
        public override StaticPropInfo GetDummyPropInfoType()
        {
            return StaticPropInfo.DUMMY_GEBAEUDE;
        }
        public override string GetMeaningfulName()
        {
            return SCDummyGebaeudeRecord.MEANINGFULNAME;
        }
        public override StaticPropInfo GetMenuPropInfoType()
        {
            return SCDummyGebaeudeRecord.MENUID;
        }
    }

}
