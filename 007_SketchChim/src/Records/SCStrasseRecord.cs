using MhEntityFramework;
using SketchChim.Menus;
using SketchChim.SCDrawables;
using SketchChim.SCDrawables.Paths;
using SketchChim.SCProperties;
using SketchChim.SCProperties.InitValues;
using SketchChim.SCViewData;
using System;
using System.Collections.Generic;
using SkiaSharp;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Newtonsoft.Json.Linq;
using SketchChim.Records.Dummies;
using SketchChim.Interfaces.IPlatformAdapters;
using Newtonsoft.Json;
using System.Linq;
using System.Globalization;
using System.Text.RegularExpressions;

namespace SketchChim.Records
{
    /// <summary>
    /// this class represents the street and creates its object in the grundriss.
    /// here we also download the coordinates from the server
    /// </summary>
    public class SCStrasseRecord : SCBaseDrawRecord
    {
        /// <summary>
        /// Null when there is no Grundriss view property. The cast relies on Initialize having put
        /// an SCCStrasse there.
        /// </summary>
        private SCCStrasse strasseContainer => (SCCStrasse)GrundrissVP?.GetContainer();

        //First step is to initialize this class
        protected override void Initialize()
        {
            base.Initialize();
            // The container is only created when none exists, so one that is already present is
            // kept.
            if (GrundrissVP != null && GrundrissVP.GetContainer() == null)
            {
                SCPathDrawableData strassepath = new SCPathDrawableData(ViewType.Grundriss, PAINT.STREET_BORDER_GRUNDRISS, CLICKTYPE.Border, PAINT.STREET_BORDER_GRUNDRISS);

                GrundrissVP.SetContainer(new SCCStrasse(ViewType.Grundriss, strassepath), this);
            }
        }

        /// <summary>
        /// this is a helper function to convert world coordinates to a drawing point
        /// </summary>
        /// <param name="lon"></param>
        /// <param name="lat"></param>
        /// <param name="zoom"></param>
        /// <returns></returns>
        private SCPoint WorldToSCPoint(double lon, double lat, int zoom)
        {
            // The arguments are stored swapped: X receives lat and Y receives lon.
            return new SCPoint(Convert.ToSingle(lat), Convert.ToSingle(lon));
        }

        private async Task<List<LongLatPoint>> GetCoordinates(string type, string url)
        {
            List<LongLatPoint> points = new List<LongLatPoint>();
            // Only the first search result is used. The request goes through the platform's
            // IMyOwnNetService handler and asks for JSON.
            JArray jsonVal = JArray.Parse((await new HttpClient(DependencyService.Get<IMyOwnNetService>().GetHttpClientHandler()) { DefaultRequestHeaders = { { "Accept", "application/json" } } }.GetAsync(url)).Content.ReadAsStringAsync().Result);
            // If the json array is empty, or there are fewer than three polygonpoints; leave it
            if (jsonVal == null || jsonVal.Count == 0 || jsonVal[0]["polygonpoints"] == null || jsonVal[0]["polygonpoints"].ToArray().Count() < 3)
            {
                // Fewer than three points cannot form a polygon. An empty list is returned, never
                // null.
                return new List<LongLatPoint>();
            }
            string[] box = jsonVal[0]["polygonpoints"].ToArray().Select(item => item.ToString()).ToArray();
            // A first result of another class than the requested type is discarded, for example
            // when "highway" is asked for.
            if (!jsonVal[0]["class"].ToString().Equals(type))
            {
                return new List<LongLatPoint>();
            }

            // Removes everything except digits, dot, comma and minus, so the brackets and spaces
            // around each point disappear before splitting.
            Regex rgx = new Regex(@"[^\d\.\,\-]");
            CultureInfo originalCulture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            //preprocessing - 3D is not supported, so split and remove the 3. coordinate
            foreach (string coordinate in box)
            {
                // Example: "[7.1, 50.7]" becomes "7.1,50.7". Only the first two values are read,
                // so a third height value is dropped.
                string cleanCoordinate = rgx.Replace(coordinate, "");
                LongLatPoint ll = new LongLatPoint
                {
                    longitude = Convert.ToDouble(cleanCoordinate.Split(',')[0]),
                    latitude = Convert.ToDouble(cleanCoordinate.Split(',')[1])
                };
                points.Add(ll);

            } //add x/y to the points array

            foreach (LongLatPoint p in points)
            {
                //multiply by 3,000,000
                p.latitude = p.latitude * 3000000;
                // Example: 0.0001 degrees becomes 300 drawing units.
                p.longitude = p.longitude * 3000000;
            }

            CultureInfo.CurrentCulture = originalCulture;
            return points;
        }

        [JsonConstructor]
        public SCStrasseRecord()
        {
        }

        public SCStrasseRecord(bool x) : base(SCDummyStrasseRecord.VIEWPROPERTIES, StaticPropInfo.REC_OBJEKT)
        {
        }

        /// <summary>
        /// this retrieves the street from the map service
        /// </summary>
        /// <param name="objekt"></param>
        /// <param name="scale"></param>
        /// <returns></returns>
        public async Task GetOpenStreetMapData(SimpleSCObjekt objekt, LongLatPoint scale)
        {
            // Without a reference point there is nothing to offset against, so nothing is loaded.
            if (scale == null)
            {
                return;
            }

            // Strasse and Plz must not be null. A null Ort just leaves its part of the query
            // empty.
            List<LongLatPoint> longlatlist = await GetCoordinates("highway", SCOVObjekt.NominatimUrl + "search?q=" + objekt.Strasse.Replace(' ', '+') + ",+" +
                objekt.Ort?.Replace(' ', '+') + ",+" + objekt.Plz.Replace(' ', '+') + "+&format=json&polygon=1&email=mapuserATmail.example");
            //empty or an empty polygon?
            if (longlatlist == null || longlatlist.Count < 2) { return; }


            List<LongLatPoint> longlatlist2 = new List<LongLatPoint>();
            // longlatlist2 holds the same LongLatPoint objects. The offset and factor below
            // therefore also change the points in longlatlist that are drawn.
            longlatlist2.AddRange(longlatlist);


            for (int count = 0; count < longlatlist2.Count(); count++)
            {
                longlatlist2[count].latitude = longlatlist2[count].latitude - scale.latitude;
                longlatlist2[count].longitude = longlatlist2[count].longitude - scale.longitude;
                // Shifts each point relative to scale, then compresses longitude. Example: a
                // longitude offset of 1000 becomes 630.
                longlatlist2[count].longitude = longlatlist2[count].longitude * 0.63;
            }

            var myCoordList = new List<SCPoint>();

            //different way needed to convert coordinates to screen coordinates
            foreach (var t in longlatlist)
            {
                // Together with the swap in WorldToSCPoint this gives X = longitude and Y =
                // -latitude. Northern points therefore end up higher on a canvas whose Y grows
                // downward.
                SCPoint p = WorldToSCPoint(-t.latitude, t.longitude, 1);
                myCoordList.Add(p);
            }

            //use this as container data (SCPoint)
            strasseContainer.SetPath(myCoordList);

        }

        public override StaticPropInfo GetPropInfoType()
        {
            return StaticPropInfo.REC_STRASSE;
        }

        public override StaticPropInfo GetDummyPropInfoType()
        {
            return StaticPropInfo.DUMMY_STRASSE;
        }

        public override string GetMeaningfulName()
        {
            return SCDummyStrasseRecord.MEANINGFULNAME;
        }

        public override StaticPropInfo GetMenuPropInfoType()
        {
            return SCDummyStrasseRecord.MENUID;
        }
    }
}
