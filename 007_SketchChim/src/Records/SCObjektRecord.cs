/*
 * Holds an object's address properties and builds static map request URLs for Google and HERE.
 * Each URL is centred either on the address or on the coordinate in scale. Initialize makes sure a
 * building record exists: if none is found, it creates a default square building carrying this
 * object's number. It also clears scale when no plan background record is present. The address
 * getters feed the search patterns, and GetLastGebaeude finds the newest building owned by this
 * record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Newtonsoft.Json;
using SketchChim.FileSync;
using SketchChim.Interfaces.ISCDrawables;
using SketchChim.SCDrawables;
using SketchChim.SCEngine;
using SketchChim.SCProperties;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;
using SketchChim.Menus;
using SkiaSharp;
using SketchChim.Htmls;
using MDPlattformAdapter;
using SketchChim.PlatformAdapter;


namespace SketchChim.Records
{
    public class SCObjektRecord : SCBaseDBRecord 
    {
        /// <summary>
        /// Coordinate used to centre map requests; while it is null, both URLs search by address
        /// instead.
        /// </summary>
        private LongLatPoint scale;

        private string googleImageConfig { get => "&zoom=18&size=1300x1300&scale=2&key=" + HtmlHelper.GOOGLE_API_KEY + "&format=jpg"; }
        private string hereImageConfig { get => "apiKey=" + HtmlHelper.HERE_API_KEY + "&z=18&w=1300&h=1300&"; }
        /// <summary>
        /// Null parts leave empty fields. For example, street "Main+St", no number, city "City" and
        /// postcode "1234" give "Main+St,,City,1234,Austria".
        /// </summary>
        private string searchpattern { get => strasse + "," + hnr + "," + ort + "," + plz + ",Austria"; }
        private string heresearchAddress { get => "co=austria&ci=" + ort + "&zi=" + plz + "&s=" + strasse + "&n=" + hnr; }

        /// <summary>
        /// Value of the property whose visible name is Hnr, with spaces turned into '+' and dots
        /// removed, so "12 a." becomes "12+a". Returns null when the property is missing or empty,
        /// and the string cast throws for a non-string value. The getters for Plz, Ort and Strasse
        /// follow the same pattern.
        /// </summary>
        private string hnr
        {
            get
            {
                var prop = Properties.FirstOrDefault(x => x.Name?.VisibleName != null && x.Name.VisibleName.Equals("Hnr"));
                if (prop == null || string.IsNullOrEmpty((string)prop.Value))
                {
                    return null;
                }
                return prop.Value.ToString()?.Replace(" ","+")?.Replace(".",string.Empty);
            }
        }

        private string plz
        {
            get
            {
                var prop = Properties.FirstOrDefault(x => x.Name?.VisibleName != null && x.Name.VisibleName.Equals("Plz"));
                if (prop == null || string.IsNullOrEmpty((string)prop.Value))
                {
                    return null;
                }
                return prop.Value.ToString()?.Replace(" ", "+")?.Replace(".", string.Empty);
            }
        }

        private string ort
        {
            get
            {
                var prop = Properties.FirstOrDefault(x => x.Name?.VisibleName != null && x.Name.VisibleName.Equals("Ort"));
                if (prop == null || string.IsNullOrEmpty((string)prop.Value))
                {
                    return null;
                }
                return prop.Value.ToString()?.Replace(" ", "+")?.Replace(".", string.Empty);
            }
        }

        private string strasse
        {
            get
            {
                var prop = Properties.FirstOrDefault(x => x.Name?.VisibleName != null && x.Name.VisibleName.Equals("Strasse"));
                if (prop == null || string.IsNullOrEmpty((string)prop.Value))
                {
                    return null;
                }
                return prop.Value.ToString()?.Replace(" ", "+")?.Replace(".", string.Empty);
            }
        }

        /// <summary>
        /// First plan background record among all records, or null.
        /// </summary>
        private SCGrundrissHintergrund background
        {
            get
            {
                return SCViewModel.SketchDataObjekt.GetRecordsAsList().OfType<SCGrundrissHintergrund>().FirstOrDefault();
            }
        }

        protected override void Initialize()
        {
            try
            {
                base.Initialize();
                // The inner try stops a failure while creating the building from skipping the
                // scale reset below.
                try
                {
                    var gebde = SCViewModel.SketchDataObjekt.GetRecordsAsList().OfType<SCGebaeudeRecord>()?.FirstOrDefault();
                    if (gebde == null)
                    {
                        SCViewModel.SketchDataObjekt.Dbrh.PushLoadType(DataBaseRecordHolder.LoadingType.FROMDB); // Darf nicht neue ID kriegen wenn geladen wird
                        var obj1 = new SCGebaeudeRecord(null);
                        // Popped before InitRecord, so only the constructor runs under the FROMDB
                        // load type.
                        SCViewModel.SketchDataObjekt.Dbrh.PopLoadType();
                        obj1.InitRecord();
                        // Five points, the last repeating the first, close a 200 × 200 square
                        // centred on the origin.
                        obj1.SetCorners(new List<SCPoint>()
                        {
                            new SCPoint(-100, -100), new SCPoint(100f, -100f), new SCPoint(100f, 100f), new SCPoint(-100f, 100f), new SCPoint(-100f, -100f)
                        });
                        // Copies this object's Nummer into the new building's ObjektNr.
                        obj1.GetProperty("ObjektNr").Value = GetProperty("Nummer").Value;
                    }
                }
                catch (Exception e)
                {
                    BraneRa.SingletonProvider<BraneRa.MhErrorLogger>.Instance.Add(e);
                }

                if (background == null)
                {
                    scale = null;
                }
            }
            catch (Exception e)
            {
                BraneRa.SingletonProvider<BraneRa.MhErrorLogger>.Instance.Add(e);
            }
        }

        public SCObjektRecord(int id) : base(SCDummyObjektRecord.VIEWPROPERTIES, StaticPropInfo.REC_OBJEKT, id) { }

        [JsonConstructor]
        public SCObjektRecord() { }

        public SCGebaeudeRecord GetLastGebaeude()
        {
            // Last building whose DB owner is this record, or null if there is none.
            return SCViewModel.SketchDataObjekt.GetRecordsAsList().OfType<SCGebaeudeRecord>()?.LastOrDefault(x => x.GetDBOwner() == this);
        }

        public string GetGoogleUrl()
        {
            if (scale == null)
            {
                // Without scale, the centre is the address pattern. With scale, for example
                // latitude 48.2 and longitude 16.3, the centre becomes "48.2,16.3".
                return SCOVObjekt.GoogleMapsUrl + "maps/api/staticmap?center=" + searchpattern + googleImageConfig;
            }
            else
            {
                return SCOVObjekt.GoogleMapsUrl + "maps/api/staticmap?center=" + scale.latitude + "," + scale.longitude + googleImageConfig;
            }
        }
        
        public string GetObjektNumber()
        {
            // Requires a Nummer property; spaces and dots are removed, so "12 34.5" becomes
            // "12345".
            return Properties.FirstOrDefault(x => x.Name.VisibleName.Equals("Nummer")).Value.ToString().Replace(" ",string.Empty).Replace(".", string.Empty);
        }

        /// <summary>
        /// The map image service the background is downloaded from: the setting
        /// SKETCHCHIM_HERE_MAPS_URL, else the public service. Google's is SCOVObjekt.GoogleMapsUrl.
        /// </summary>
        public static string HereMapsUrl => Environment.GetEnvironmentVariable("SKETCHCHIM_HERE_MAPS_URL") ?? "https://image.maps.ls.hereapi.com/";

        public string GetHereUrl()
        {
            if (scale == null)
            {
                // hereImageConfig ends with '&', so the address parameters that follow form
                // separate query fields.
                return HereMapsUrl + "mia/1.6/mapview?"+ hereImageConfig + heresearchAddress;
            }
            else
            {
                return HereMapsUrl + "mia/1.6/mapview?c=" + scale.latitude + "," + scale.longitude + hereImageConfig;
            }
        }

        public override StaticPropInfo GetPropInfoType()
        {
            return StaticPropInfo.REC_OBJEKT;
        }

        public override void RefreshDBProperties()
        {

        }

        public override StaticPropInfo GetMenuPropInfoType()
        {
            return StaticPropInfo.REC_OBJEKT;
        }

        public override StaticPropInfo GetDummyPropInfoType()
        {
            return StaticPropInfo.DUMMY_OBJEKT;
        }

        public override string GetMeaningfulName() => SCDummyObjektRecord.MEANINGFULNAME;
    }
}
