/*
 * Defines the floor-plan view: which record types it paints, and in what order, plus the add menus
 * it offers. Its zoom is set up on creation. The static PAINTORDER list feeds both PaintOrder and
 * the lazily built ShownRecords, so a fresh view shows one dummy record per entry, in list order.
 * InnerMenus builds its four add menus on first access and then keeps returning that same cached
 * list.
 */
using SketchChim.Menus;
using SketchChim.Records;
using System.Collections.Generic;
using System.Collections.Concurrent;
using Newtonsoft.Json;


namespace SketchChim.SCViewData
{
    public class SCGrundrissViewData : SCBasePaintedViewData
    {
        [JsonConstructor]
        public SCGrundrissViewData() : base()
        {
           
        }

        /// <summary>
        /// Used for a new view: sets the Grundriss view type and the main menu name on the base.
        /// The parameterless JSON constructor leaves zoom setup to deserialization.
        /// </summary>
        public SCGrundrissViewData(bool fromFile) : base(ViewType.Grundriss, "Grundriss-Hauptmenu")
        {
            Zoom = new Zoom { WindowFactor = 1, MinZoom = 27, MaxZoom = 300 };
            // ZoomFactor is assigned after the object initializer and before Init, so Init sees
            // the start value of 100. That value lies inside the 27 to 300 range.
            Zoom.ZoomFactor = 100;
            Zoom.Init(this);
        }
        
        
        /// <summary>
        /// Static, so every floor-plan instance shares this one list, and editing it changes the
        /// order for all of them.
        /// </summary>
        [JsonIgnore]
        public static List<ISCDrawRecord> PAINTORDER = new List<ISCDrawRecord>()
        {
            new SCDummyNorthArrow(),
            new SCDummyClickMarker(),
            new SCDummyFotoRecord(),
            new SCDummyNotizRecord(),
            new SCDummyZeichnungRecord(),
            new SCDummyFeuerstaetteRecord(),
            new SCDummyRauchfangRecord(),
            new SCDummyRauchfangGruppeRecord(),
            new SCDummyTuerRecord(),
            new SCDummyDachfirstRecord(),
            new SCDummyStiegeRecord(),
            new SCDummyDachlukeRecord(),

            new SCDummyGebaeudeRecord(),

            new SCDummyStrasseRecord(),
            new SCDummyGrundrissHintergrund(),
            new SCDummyPropertiesView()
        };
        [JsonIgnore]
        public override List<ISCDrawRecord> PaintOrder
        {
            get { return PAINTORDER; }
        }


        [JsonIgnore]
        public override List<ISCVisibleMenu> InnerMenus
        {
            get
            {
                // Built once per instance, so the menu objects keep their state across calls; each
                // one is bound to this view.
                if (templates == null)
                {
                    SCMGGebauedeAdd so = new SCMGGebauedeAdd(this, "Nebengebäude hinzufügen", new FileSync.SCFileInfo(FileSync.FILETYPE.FROMRESOURCES, "Plus.png"), new SCDummyGebaeudeRecord());
                    SCMAddRecord foto = new SCMAddRecord(MENUACTIONID.ADD_FOTO, this, "Foto veknüpfen", new FileSync.SCFileInfo(FileSync.FILETYPE.FROMRESOURCES, "Image.png"), new SCDummyFotoRecord());
                    SCMAddRecord notiz = new SCMAddRecord(MENUACTIONID.ADD_NOTIZ, this, "Notiz", new FileSync.SCFileInfo(FileSync.FILETYPE.FROMRESOURCES, "Note.png"), new SCDummyNotizRecord());
                    SCMAddZeichnung z = new SCMAddZeichnung(this);

                    templates = new List<ISCVisibleMenu>()
                    {
                        so,                        
                        foto,
                        notiz,
                        z
                    };

                }
                return templates;
            }
           
        }

        [JsonIgnore] public override SynchronizedCollection<ISCDrawRecord> ShownRecords
        {
            get
            {
                // A null collection, whether never built or set to null, is rebuilt from
                // PaintOrder on the next read. A collection passed to the setter is used as given.
                if (shownRecords == null)
                {
                    shownRecords = new SynchronizedCollection<ISCDrawRecord>();                    
                    foreach (var sr in PaintOrder)
                    {
                        shownRecords.Add(sr);
                    }

                }
                return shownRecords;
            }
            set { shownRecords = value; }
        }

      
    }
}
