/*
 * Declares the property schema and static metadata for a placeable dummy record of the Rauchfang
 * kind. Each instance builds its own list of property descriptors. A descriptor gives a property
 * its name, where it appears (property view, PDF, ground plan, front view or drawn on a canvas),
 * its value type and a default-value dummy. Several picker properties take their choices from
 * SCGebaeudeRecord, SCStockwerkRecord, SCParteiRecord and SCRauchfangGruppeRecord records, while
 * others list literal options. The static members hold the type's identifier, display name, menu
 * id, view list and PDF sort number, and the three overrides return those statics so instance and
 * type-level lookups agree.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using SketchChim.SCProperties;
using SketchChim.Interfaces.ISCRecords;

using SketchChim.FileSync;
using SketchChim.Records.Dummies;
using SketchChim.SCDrawables;
using SketchChim.SCProperties.Appearances;
using SketchChim.SCProperties.InitValues;
using SketchChim.SCViewData;
using static SketchChim.SCProperties.ALIGNMENTX;
using static SketchChim.SCProperties.ALIGNMENTY;
using static SketchChim.SCViewData.ViewType;

namespace SketchChim.Records
{
    /// <summary>
    /// Gebäude, Stockwerk, Partei and Rauchfanggruppe are pickers that get their options from other
    /// records through FuturePickedFrom, each starting from a single empty ChosenFrom entry;
    /// Brennstoffart, Schalung and Luftschächte list fixed options instead. Of the record-fed
    /// pickers, only Stockwerk leaves AllowEmpty unset, and both of its connectors pair a property
    /// name with SCGebaeudeRecord or SCStockwerkRecord in the Aufriss view. Only Partei sets
    /// SetsSecondaryRecord, and it is the only picker whose ValueChooser ("Titelname") differs from
    /// its NameChooser ("Name"). Brennstoffart pairs each label with a one-character second value,
    /// for example "Gas" with "G".
    /// </summary>
    public class SCDummyRauchfangRecord : SCDummyBaseRecord, ISCPlaceableDummyRecord
    {

        #region Properties Descriptors

        /// <summary>
        /// Built by an instance initializer, so each record gets its own list, and C# runs it
        /// before the base constructor, so the list is already filled while base construction runs.
        /// Every entry is tagged REC_RAUCHFANG and names its property with either a plain string or
        /// an SCName holding two spellings, such as "Gebäude" and "Gebaeude". Names also act as
        /// string keys within this list. The Kehrtürchen canvas (80 by 100 on property view and
        /// PDF) is the host named by the Bezeichnung, Skia_, Sohlenstockwerk and Anschlussstockwerk
        /// appearances. The two SCRefIDForPicker entries name Stockwerk and Rauchfanggruppe.
        /// Renaming a property means updating each of these references.
        /// </summary>
        public override List<SCPropertyDescriptor> PropertyDescriptors { get; } = new List<SCPropertyDescriptor>()
        {
            new SCPropertyDescriptor(null, StaticPropInfo.REC_RAUCHFANG, "Id",
                new ObservableCollection<Appearance>(new Appearance[] { new Appearance(AppearanceEnum.INVISIBLE) }),
                typeof(int?), null, null),
            new SCPropertyDescriptor(null, StaticPropInfo.REC_RAUCHFANG, "IsNew",
                new ObservableCollection<Appearance>(new Appearance[] { new Appearance(AppearanceEnum.INVISIBLE) }),
                typeof(bool?), new SCBoolPropertyDummy(false), null),

            new SCPropertyDescriptor(null, StaticPropInfo.REC_RAUCHFANG, "Bezeichnung",
                new ObservableCollection<Appearance>(new Appearance[]
                {
                    new Appearance(AppearanceEnum.ON_PROPERTYVIEW),
                    new Appearance(AppearanceEnum.ON_PROPSKIA_AS_TEXT, "Kehrtürchen", new SCPoint(5, 5), new Positioning() { FromOwnerX = LEFT, FromOwnerY = PROP_TOP, AlignmentY = PROP_BOTTOM, AlignmentX = LEFT }),
                    new Appearance(AppearanceEnum.ON_GROUNDPLAN, new SCPoint(0, 0), new Positioning() { AlignmentX = CENTER, AlignmentY = PROP_BOTTOM, FromOwnerX = CENTER, FromOwnerY = BOTTOM }),
                    new Appearance(AppearanceEnum.ON_FRONTVIEW, new SCPoint(0, -8), new Positioning() { AlignmentX = CENTER, AlignmentY = TOP, FromOwnerX = CENTER, FromOwnerY = TOP })
                }),
                typeof(string), new SCStringPropertyDummy(new CountingInitValue("RF", "COUNT", "Gebäude")), null)
            {
                // Bezeichnung is the only descriptor here marked unique and as influencing other
                // records. Its default comes from a CountingInitValue built with "RF", "COUNT" and
                // "Gebäude", the last being the name of the picker declared next in this list. It
                // appears in four places: the property view, as text on the Kehrtürchen canvas
                // anchored LEFT/PROP_TOP with offset (5,5), on the ground plan anchored
                // centre/bottom of its owner with no offset, and on the front view anchored
                // centre/top with offset (0,-8).
                InfluencesOtherRecords = true,
                IsUnique = true
            },

            new SCPropertyDescriptor(null, StaticPropInfo.REC_RAUCHFANG, new SCName("Gebäude", "Gebaeude"),
                new ObservableCollection<Appearance>(new Appearance[] { new Appearance(AppearanceEnum.ON_PDF), new Appearance(AppearanceEnum.ON_PROPERTYVIEW) }),
                typeof(SCPicker),
                new SCPickerDummy(new FirstOfInitValue(StaticPropInfo.REC_GEBAEUDE, "Bezeichnung"))
                {
                    ChosenFrom = new ChosenFrom() { new SCValueDescriptor("", null) },
                    FuturePickedFrom = new FutureChosenFrom()
                    {
                        PropertyConnectors = new List<PropertyConnector>()
                        {
                            new SCViewTypeConnector(Grundriss, typeof(SCGebaeudeRecord))
                        },
                        NameChooser = "Bezeichnung",
                        ValueChooser = "Bezeichnung"
                    },
                    AllowEmpty = true
                }, null),
            new SCPropertyDescriptor(null, StaticPropInfo.REC_RAUCHFANG, new SCName("Objekt", "Objekt"),
                new ObservableCollection<Appearance>(new Appearance[] { new Appearance(AppearanceEnum.INVISIBLE) }),
                typeof(string), new SCStringPropertyDummy(""), null),
            new SCPropertyDescriptor(null, StaticPropInfo.REC_RAUCHFANG, new SCName("Stockwerk", "Stockwerk"),
                new ObservableCollection<Appearance>(new Appearance[] { new Appearance(AppearanceEnum.ON_PDF), new Appearance(AppearanceEnum.ON_PROPERTYVIEW) }),
                typeof(SCPicker),
                new SCPickerDummy(new FirstOfInitValue(StaticPropInfo.REC_STOCKWERK, "Bezeichnung"))
                {
                    ChosenFrom = new ChosenFrom() { new SCValueDescriptor("", null) },
                    FuturePickedFrom = new FutureChosenFrom()
                    {
                        PropertyConnectors = new List<PropertyConnector>()
                        {
                            new SCTypePropertyCombination(
                               "Gebäude",
                               typeof(SCGebaeudeRecord),
                               "Bezeichnung", Aufriss),
                            new SCTypePropertyCombination(
                               "Bezeichnung",
                               typeof(SCStockwerkRecord),
                               "Gebäude", Aufriss)
                        },
                        NameChooser = "Bezeichnung",
                        ValueChooser = "Bezeichnung"
                    }
                }, null),

            new SCPropertyDescriptor(null, StaticPropInfo.REC_RAUCHFANG, new SCName("Partei", "ParteiId"),
                new ObservableCollection<Appearance>(new Appearance[] { new Appearance(AppearanceEnum.ON_PDF), new Appearance(AppearanceEnum.ON_PROPERTYVIEW) }),
                typeof(SCPicker),
                new SCPickerDummy(new FirstOfInitValue(StaticPropInfo.REC_PARTEI, "Name"))
                {
                    SetsSecondaryRecord = true,
                    ChosenFrom = new ChosenFrom() { new SCValueDescriptor("", null) },
                    FuturePickedFrom = new FutureChosenFrom()
                    {
                        PropertyConnectors = new List<PropertyConnector>()
                        {
                            new SCViewTypeConnector(null, typeof(SCParteiRecord))
                        },
                        NameChooser = "Name",
                        ValueChooser = "Titelname"
                    },
                    AllowEmpty = true
                }, null),
            new SCPropertyDescriptor(null, StaticPropInfo.REC_RAUCHFANG, "StockwerkId",
                new ObservableCollection<Appearance>(new Appearance[] { new Appearance(AppearanceEnum.INVISIBLE) }),
                typeof(SCRefIDForPicker), new SCRefIDForPickerDummy("Stockwerk", null, "Bezeichnung"), null),

            new SCPropertyDescriptor(null, StaticPropInfo.REC_RAUCHFANG, "Brennstoffart",
                new ObservableCollection<Appearance>(new Appearance[] { new Appearance(AppearanceEnum.ON_PROPERTYVIEW) }),
                typeof(SCPicker),
                new SCPickerDummy()
                {
                    ChosenFrom = new ChosenFrom()
                    {
                        new SCValueDescriptor("Frei", "-"),
                        new SCValueDescriptor("Fest", "F"),
                        new SCValueDescriptor("Gas", "G"),
                        new SCValueDescriptor("Öl", "Ö")
                    }
                }, null),

            new SCPropertyDescriptor(null, StaticPropInfo.REC_RAUCHFANG, "Durchmesser1",
                new ObservableCollection<Appearance>(new Appearance[] { new Appearance(AppearanceEnum.ON_PDF), new Appearance(AppearanceEnum.ON_PROPERTYVIEW) }),
                typeof(float), new SCFloatPropertyDummy(0), null),
            new SCPropertyDescriptor(null, StaticPropInfo.REC_RAUCHFANG, "Durchmesser2",
                new ObservableCollection<Appearance>(new Appearance[] { new Appearance(AppearanceEnum.ON_PDF), new Appearance(AppearanceEnum.ON_PROPERTYVIEW) }),
                typeof(float), new SCFloatPropertyDummy(0), null),
            new SCPropertyDescriptor(null, StaticPropInfo.REC_RAUCHFANG, "Schalung",
                new ObservableCollection<Appearance>(new Appearance[] { new Appearance(AppearanceEnum.ON_PDF), new Appearance(AppearanceEnum.ON_PROPERTYVIEW) }),
                typeof(SCPicker),
                new SCPickerDummy()
                {
                    AllowEmpty = true,
                    ChosenFrom = new ChosenFrom()
                    {
                        new SCValueDescriptor(""),
                        new SCValueDescriptor("Gemauert Rund"),
                        new SCValueDescriptor("Gemauert Eckig"),
                        new SCValueDescriptor("Einschalig Rund"),
                        new SCValueDescriptor("Einschalig Eckig"),
                        new SCValueDescriptor("Mehrschalig Rund/Rund"),
                        new SCValueDescriptor("Mehrschalig Rund/Eckig"),
                        new SCValueDescriptor("Mehrschalig Eckig/Rund"),
                        new SCValueDescriptor("Mehrschalig Eckig/Eckig")
                    }
                }, null),
            new SCPropertyDescriptor(null, StaticPropInfo.REC_RAUCHFANG, "Rauchfanggruppe",
                new ObservableCollection<Appearance>(new Appearance[] { new Appearance(AppearanceEnum.ON_PDF) { ShowAlwaysInPdf = false }, new Appearance(AppearanceEnum.ON_PROPERTYVIEW) }),
                typeof(SCPicker),
                new SCPickerDummy()
                {
                    ChosenFrom = new ChosenFrom() { new SCValueDescriptor("") },
                    FuturePickedFrom = new FutureChosenFrom()
                    {
                        PropertyConnectors = new List<PropertyConnector>()
                        {
                            new SCViewTypeConnector(Grundriss, typeof(SCRauchfangGruppeRecord))
                        },
                        NameChooser = "Bezeichnung",
                        ValueChooser = "Bezeichnung"
                    },
                    AllowEmpty = true
                }, null),
            new SCPropertyDescriptor(null, StaticPropInfo.REC_RAUCHFANG, "Rauchfanggruppeid",
                new ObservableCollection<Appearance>(new Appearance[] { new Appearance(AppearanceEnum.INVISIBLE) }),
                typeof(SCRefIDForPicker), new SCRefIDForPickerDummy("Rauchfanggruppe", null, "Bezeichnung"), null),
            new SCPropertyDescriptor(null, StaticPropInfo.REC_RAUCHFANG, "Fangaufsatz",
                new ObservableCollection<Appearance>(new Appearance[] { new Appearance(AppearanceEnum.ON_PROPERTYVIEW) }),
                typeof(bool), null, null),

            new SCPropertyDescriptor(null, StaticPropInfo.REC_RAUCHFANG, "Luftschächte",
                new ObservableCollection<Appearance>(new Appearance[] { new Appearance(AppearanceEnum.ON_PDF), new Appearance(AppearanceEnum.ON_PROPERTYVIEW) }),
                typeof(SCPicker),
                new SCPickerDummy(new StandardInitValue(""))
                {
                    AllowEmpty = true,
                    ChosenFrom = new ChosenFrom()
                    {
                        new SCValueDescriptor(""),
                        new SCValueDescriptor("Abluft thermisch"),
                        new SCValueDescriptor("Abluft mechanisch"),
                        new SCValueDescriptor("Zuluft thermisch"),
                        new SCValueDescriptor("Zuluft mechanisch")
                    }
                }, null),
            new SCPropertyDescriptor(null, StaticPropInfo.REC_RAUCHFANG, new SCName("Putztürchen vorhanden", "Putztuer"),
                new ObservableCollection<Appearance>(new Appearance[] { new Appearance(AppearanceEnum.ON_PDF), new Appearance(AppearanceEnum.ON_PROPERTYVIEW) }),
                typeof(bool), new SCBoolPropertyDummy(false), null),
            new SCPropertyDescriptor(null, StaticPropInfo.REC_RAUCHFANG, new SCName("Kehrtürchen vorhanden", "Kehrtuer"),
                new ObservableCollection<Appearance>(new Appearance[] { new Appearance(AppearanceEnum.ON_PDF), new Appearance(AppearanceEnum.ON_PROPERTYVIEW) }),
                typeof(bool), new SCBoolPropertyDummy(false), null),
            new SCPropertyDescriptor(null, StaticPropInfo.REC_RAUCHFANG, "Außen",
                new ObservableCollection<Appearance>(new Appearance[] { new Appearance(AppearanceEnum.ON_PDF), new Appearance(AppearanceEnum.ON_PROPERTYVIEW) }),
                typeof(bool), new SCBoolPropertyDummy(false), null),
            new SCPropertyDescriptor(null, StaticPropInfo.REC_RAUCHFANG, "Rotation",
                new ObservableCollection<Appearance>(new Appearance[] { new Appearance(AppearanceEnum.INVISIBLE), new Appearance(AppearanceEnum.ON_PROPERTYVIEW_GROUNDPLAN) }),
                typeof(SCSlideable), new SCSlideableDummy(0, 360, 1, new StandardInitValue(0)), null),

            new SCPropertyDescriptor(null, StaticPropInfo.REC_RAUCHFANG, "SCID",
                new ObservableCollection<Appearance>(new Appearance[] { new Appearance(AppearanceEnum.INVISIBLE) }),
                typeof(int?), null, null),

            new SCPropertyDescriptor(null, StaticPropInfo.REC_RAUCHFANG, "Kehrtürchen",
                new ObservableCollection<Appearance>(new SCAPropertyCanvas[]
                {
                    new SCAPropertyCanvas(AppearanceEnum.ON_PROPERTYVIEW, new SCSize(80, 100)),
                    new SCAPropertyCanvas(AppearanceEnum.ON_PDF, new SCSize(80, 100))
                }),
                typeof(SCBaseDrawable), null, null),

            new SCPropertyDescriptor(null, StaticPropInfo.REC_RAUCHFANG, "Skia_Brennstoffart",
                new ObservableCollection<Appearance>(new Appearance[]
                {
                    new Appearance(AppearanceEnum.ON_PROPSKIA_AS_TEXT, "Kehrtürchen", new SCPoint(-5, 0), new Positioning() { FromOwnerX = RIGHT, FromOwnerY = MIDDLE, AlignmentY = PROP_MIDDLE, AlignmentX = RIGHT })
                }),
                null, null, null),

            new SCPropertyDescriptor(null, StaticPropInfo.REC_RAUCHFANG, "Skia_Symbol",
                new ObservableCollection<Appearance>(new SCAImageInProperties[]
                {
                    new SCAImageInProperties("Kehrtürchen", new SCPoint(0, 0),
                        new SCFileInfo(FILETYPE.FROMRESOURCES, ""),
                        new SCFileInfo(FILETYPE.FROMRESOURCES, "Error.png"),
                        new SCSize(30, 30),
                        new Positioning() { FromOwnerX = CENTER, FromOwnerY = MIDDLE, AlignmentY = MIDDLE, AlignmentX = CENTER }, false)
                }),
                typeof(string), new SCStringPropertyDummy(SCAImageInProperties.INVISIBLE), null),

            new SCPropertyDescriptor(null, StaticPropInfo.REC_RAUCHFANG, "Skia_Fangaufsatz",
                new ObservableCollection<Appearance>(new Appearance[]
                {
                    new Appearance(AppearanceEnum.ON_PROPSKIA_AS_TEXT, "Kehrtürchen", new SCPoint(0, 0), new Positioning() { FromOwnerX = CENTER, FromOwnerY = MIDDLE, AlignmentY = PROP_MIDDLE, AlignmentX = CENTER })
                }),
                null, null, null),
            new SCPropertyDescriptor(null, StaticPropInfo.REC_RAUCHFANG, "Skia_Fang_unbenuetzt",
                new ObservableCollection<Appearance>(new SCAImageInProperties[]
                {
                    new SCAImageInProperties("Kehrtürchen", new SCPoint(0, 0),
                        new SCFileInfo(FILETYPE.FROMRESOURCES, "Fang_Unbenuetzt.png"),
                        new SCFileInfo(FILETYPE.FROMRESOURCES, "Error.png"),
                        new SCSize(30, 30),
                        new Positioning() { FromOwnerX = CENTER, FromOwnerY = MIDDLE, AlignmentY = MIDDLE, AlignmentX = CENTER }, false)
                }),
                typeof(string), new SCStringPropertyDummy("Fang_Unbenuetzt.png"), null),

            new SCPropertyDescriptor(null, StaticPropInfo.REC_RAUCHFANG, "Sohlenstockwerk",
                new ObservableCollection<Appearance>(new Appearance[]
                {
                    new Appearance(AppearanceEnum.ON_PROPSKIA_AS_TEXT, "Kehrtürchen", new SCPoint(-5, -5), new Positioning() { FromOwnerX = RIGHT, FromOwnerY = BOTTOM, AlignmentY = PROP_TOP, AlignmentX = RIGHT })
                }),
                typeof(string), new SCStringPropertyDummy(""), null),

            new SCPropertyDescriptor(null, StaticPropInfo.REC_RAUCHFANG, "Anschlussstockwerk",
                new ObservableCollection<Appearance>(new Appearance[]
                {
                    new Appearance(AppearanceEnum.ON_PROPSKIA_AS_TEXT, "Kehrtürchen", new SCPoint(-5, 5), new Positioning() { FromOwnerX = RIGHT, FromOwnerY = TOP, AlignmentY = PROP_BOTTOM, AlignmentX = RIGHT })
                }),
                typeof(string), new SCStringPropertyDummy(""), null)
        };

        /// <summary>
        /// Type identifier for the dummy itself, DUMMY_RAUCHFANG, which differs from the
        /// REC_RAUCHFANG tag carried by every descriptor. Because it is static, it can be read
        /// without constructing an instance and its descriptor list.
        /// </summary>
        public static StaticPropInfo STATICPROPINFO { get => StaticPropInfo.DUMMY_RAUCHFANG; }
        /// <summary>
        /// Display name for the type, returned by GetMeaningfulName.
        /// </summary>
        public static string MEANINGFULNAME { get => "Rauchfang"; }
        /// <summary>
        /// Menu identifier returned by GetMenuPropInfoType. The Grundriss and Aufriss entries of
        /// VIEWPROPERTIES repeat the same value as their RecordMenu, so changing one without the
        /// others leaves them out of step.
        /// </summary>
        public static StaticPropInfo MENUID { get => StaticPropInfo.MENU_RAUCHFANG; }

        /// <summary>
        /// Three views for this type: Grundriss with its first two flags set, and Aufriss and PDF
        /// with all four flags cleared. Only the two drawing views carry a RecordMenu. The field is
        /// readonly, but the list itself can still be modified and is shared by every instance.
        /// </summary>
        public static readonly List<ViewProperty> VIEWPROPERTIES = new List<ViewProperty>()
        {
            new ViewProperty(Grundriss, true, true,false,false){RecordMenu = SCProperties.StaticPropInfo.MENU_RAUCHFANG},
            new ViewProperty(Aufriss, false,false,false,false){RecordMenu = SCProperties.StaticPropInfo.MENU_RAUCHFANG},
            new ViewProperty(ViewType.PDF, false,false,false,false),
        };

        /// <summary>
        /// Static and settable, so a change applies to the whole type rather than to one record; it
        /// starts at 2.
        /// </summary>
        public static int PDFSortingNumber { get; set; } = 2;

        /// <summary>
        /// Passes initProps straight to the base constructor; this class does nothing else with it.
        /// PropertyDescriptors is already filled at that point because instance initializers run
        /// before the base constructor.
        /// </summary>
        public SCDummyRauchfangRecord(List<SCProperty> initProps)
            : base(initProps)
        {
        }

        /// <summary>
        /// Relies on the implicit parameterless base constructor; the descriptor list is still
        /// built by its initializer.
        /// </summary>
        public SCDummyRauchfangRecord()
        {
        }

        /// <summary>
        /// Returns the static MEANINGFULNAME, so callers working through the base type get the same
        /// value as type-level callers.
        /// </summary>
        public override string GetMeaningfulName()
        {
            return MEANINGFULNAME;
        }

        /// <summary>
        /// Returns STATICPROPINFO, the dummy identifier, not the REC_RAUCHFANG tag on the
        /// descriptors.
        /// </summary>
        public override StaticPropInfo GetDummyPropInfoType()
        {
            return STATICPROPINFO;
        }
        /// <summary>
        /// Returns MENUID, the same value VIEWPROPERTIES assigns as RecordMenu for the Grundriss
        /// and Aufriss views.
        /// </summary>
        public override StaticPropInfo GetMenuPropInfoType()
        {
            return MENUID;
        }

        #endregion
    }
}
