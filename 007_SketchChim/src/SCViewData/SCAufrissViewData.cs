/*
 * View data for the Aufriss view: it fixes a static paint order of dummy records, builds its
 * add-record menu on first access, and seeds the shown records from that paint order. None of
 * these properties is serialized to JSON, so after loading they are rebuilt on first read. The
 * parameterless constructor serves JSON deserialization and sets no Zoom, while the other
 * constructor passes the view type and menu name to the base and sets up the zoom range.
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
    public class SCAufrissViewData : SCBasePaintedViewData, ISCMenusHolder
    {
        /// <summary>
        /// Die Reihenfolge, in der die Records begeichnet werden sollen
        /// </summary>
        [JsonIgnore]
        public static List<ISCDrawRecord> PAINTORDER = new List<ISCDrawRecord>()
        {
            new SCDummyClickMarker(), new SCDummyFotoRecord(), new SCDummyNotizRecord(), new SCDummyZeichnungRecord(), new SCDummyVerbindungsstueckRecord(),
            new SCDummyKehrtuerchen(), new SCDummyPutztuerchen(), new SCDummyFeuerstaetteRecord(), new SCDummyRauchfangRecord(), new SCDummyStockwerkRecord(), new SCDummyGebaeudeRecord(),
            new SCDummyAufrissHintergrund(), new SCDummyPropertiesView()
        };

        [JsonIgnore]
        public override List<ISCVisibleMenu> InnerMenus
        {
            get
            {
                // The templates list is built once on first read and then reused. The four
                // ADD_FEUER entries share one action id and differ only in label, icon and the
                // Brennstoffart value handed to their dummy record.
                if (templates == null)
                    this.templates = new List<ISCVisibleMenu> {
                        new SCMAddRecord(MENUACTIONID.ADD_STOCKWERK,this, "Stockwerk", new SCFileInfo(FILETYPE.FROMRESOURCES, "Stockwerk.png"), new SCDummyStockwerkRecord()),
                        new SCMAddRecord(MENUACTIONID.ADD_FEUER,this,"Fest-Feuerstätte", new SCFileInfo(FILETYPE.FROMRESOURCES, "Feuerstaette_Fest.png"), new SCDummyFeuerstaetteRecord(new List<SCProperty>{new SCTemplateProperty{Name = new SCName("Brennstoffart"), Value = "F"} })),
                        new SCMAddRecord(MENUACTIONID.ADD_FEUER,this, "Öl-Feuerstätte", new SCFileInfo(FILETYPE.FROMRESOURCES, "Feuerstaette_Oel.png"), new SCDummyFeuerstaetteRecord(new List<SCProperty>{new SCTemplateProperty{Name = new SCName("Brennstoffart"), Value = "Ö"} })),
                        new SCMAddRecord(MENUACTIONID.ADD_FEUER,this, "Gas-Feuerstätte", new SCFileInfo(FILETYPE.FROMRESOURCES, "Feuerstaette_Gas.png"), new SCDummyFeuerstaetteRecord(new List<SCProperty>{new SCTemplateProperty{Name = new SCName("Brennstoffart"), Value = "G"} })),
                        new SCMAddRecord(MENUACTIONID.ADD_FEUER,this,"Feuerstätte (frei)", new SCFileInfo(FILETYPE.FROMRESOURCES, "Feuerstaette.png"), new SCDummyFeuerstaetteRecord(new List<SCProperty>{new SCTemplateProperty{Name = new SCName("Brennstoffart"), Value = "-"} })),
                        new SCMAddRecord(MENUACTIONID.ADD_FOTO, this, "Foto veknüpfen", new SCFileInfo(FILETYPE.FROMRESOURCES, "Foto.png"), new SCDummyFotoRecord()),
                        new SCMAddRecord(MENUACTIONID.ADD_NOTIZ, this,"Notiz", new SCFileInfo(FILETYPE.FROMRESOURCES, "Note.png"), new SCDummyNotizRecord()),
                        new SCMAddZeichnung(this)
                    };
                
                return templates;
            }
        }

        [JsonIgnore]
        public override List<ISCDrawRecord> PaintOrder
        {
            // Returns the static list itself, so the base class's lazy seeding of ShownRecords,
            // which reads PaintOrder, also picks up PAINTORDER.
            get { return PAINTORDER; }
        }

        [JsonIgnore]
        public override SynchronizedCollection<ISCDrawRecord> ShownRecords
        {
            get
            {
                // Filled from PAINTORDER on the first read; assigning null through the setter
                // makes the next read seed it again.
                if (shownRecords == null)
                {
                    shownRecords = new SynchronizedCollection<ISCDrawRecord>();
                    foreach (var k in PAINTORDER)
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

        [JsonConstructor]
        public SCAufrissViewData()
        {
        }

        public SCAufrissViewData(bool fromFile) : base(ViewType.Aufriss, "Aufriss-Hauptmenu")
        {
            // Limits and window factor are set first and the starting ZoomFactor of 100 next, so
            // Init receives this view data only once all of them are in place.
            this.Zoom = new Zoom { WindowFactor = 1, MaxZoom = 150, MinZoom = 27 };
            this.Zoom.ZoomFactor = 100;
            this.Zoom.Init(this);
        }
    } 
}
