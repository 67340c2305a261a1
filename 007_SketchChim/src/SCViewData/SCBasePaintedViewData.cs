/*
 * Abstract base for painted views that supplies a default paint order and the list of records to
 * show, leaving view type and menu setup to SCBaseViewData. The shown-record collection is filled
 * lazily from the virtual PaintOrder, so a subclass that overrides PaintOrder changes the initial
 * contents without overriding ShownRecords. Both members are kept out of JSON and rebuilt on first
 * read.
 */
using SkiaSharp;
using SketchChim.Menus;
using SketchChim.Records;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.PlatformConfiguration;
using SketchChim.SCDrawables;
using Newtonsoft.Json;
using SketchChim.FileSync;
using SketchChim.SCProperties;

namespace SketchChim.SCViewData
{
    public abstract class SCBasePaintedViewData : SCBaseViewData
    {
        #region properties
        [JsonIgnore]
        public override List<ISCDrawRecord> PaintOrder
        {
            // Builds a new one-element list holding a new click marker on every read, so callers
            // never share this default list.
            get { return new List<ISCDrawRecord> { new SCDummyClickMarker() }; }
        }

        //hier wird gespeichert, welche records gezeigt werden sollen
        [JsonIgnore]
        public override SynchronizedCollection<ISCDrawRecord> ShownRecords
        {
            get
            {
                // Seeded on first read with each entry of PaintOrder in order; setting null makes
                // the next read seed it again.
                if (shownRecords == null)
                {
                    shownRecords = new SynchronizedCollection<ISCDrawRecord>();
                    foreach (var k in PaintOrder)
                    {
                        shownRecords.Add(k);
                    }
                }

                return shownRecords;
            }

            set
            {
                shownRecords = value;
            }
        }
        #endregion
        #region constructor
        [JsonConstructor]
        public SCBasePaintedViewData() : base()
        {
            
        }

        /// <summary>
        /// Passes the view type and parent menu name on to SCBaseViewData.
        /// </summary>
        public SCBasePaintedViewData(ViewType viewType, string parentName) : base(viewType, parentName)
        {
            
        }
        #endregion
    }
}
