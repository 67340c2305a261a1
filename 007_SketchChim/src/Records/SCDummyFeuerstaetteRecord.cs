/*
 * Describes one dummy record kind to the rest of the program. Static members give its type id,
 * menu id, display name, PDF sort position and per-view settings, and the overrides return those
 * statics so code holding only the base type still gets this kind's values. Each instance also
 * carries a list of eleven property descriptors. For every property they declare its name, where
 * it appears, its value type and an initial dummy value; for pickers they add the fixed choices
 * and the connectors to other record types. Both constructors build that list with identical
 * content, so a change to any descriptor has to be made in both.
 */
using SketchChim.Interfaces.ISCRecords;
using SketchChim.Records.Dummies;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using SketchChim.Interfaces;
using SketchChim.Records;
using SketchChim.SCDrawables;
using SketchChim.SCProperties;
using SketchChim.SCProperties.InitValues;
using SketchChim.SCViewData;

namespace SketchChim.Records
{
    /// <summary>
    /// Derives from SCDummyBaseRecord and lists ISCPlaceableDummyRecord and ISCDummyRecord. The
    /// only members declared here are static metadata, four overrides and the two constructors.
    /// </summary>
    public class SCDummyFeuerstaetteRecord : SCDummyBaseRecord, ISCPlaceableDummyRecord, ISCDummyRecord
    {
        /// <summary>
        /// Expression-bodied, so every read returns the same enum member, DUMMY_FEUERSTAETTE, which
        /// GetDummyPropInfoType hands out. It differs from REC_FEUERSTAETTE, the value every
        /// descriptor below is tagged with. The dummy kind and the record kind its descriptors
        /// belong to are therefore identified by separate values.
        /// </summary>
        public static StaticPropInfo STATICPROPINFO => StaticPropInfo.DUMMY_FEUERSTAETTE;
        /// <summary>
        /// Fixed display name returned by GetMeaningfulName; being static, it can be read without
        /// an instance. The literal contains an umlaut, so any exact comparison against it depends
        /// on the text matching character for character.
        /// </summary>
        public static string MEANINGFULNAME
        {
            get
            {
                return "Feuerstätte";
            }
        }

        /// <summary>
        /// Menu identifier returned by GetMenuPropInfoType. It is kept apart from STATICPROPINFO,
        /// so the menu entry and the dummy type are looked up by different values.
        /// </summary>
        public static StaticPropInfo MENUID => StaticPropInfo.MENU_FEUERSTAETTE;

        /// <summary>
        /// Static with a public setter and a start value of 3. A new value assigned anywhere
        /// applies to the whole type for the rest of the process, not to one instance. Nothing in
        /// this class reads it.
        /// </summary>
        public static int PDFSortingNumber { get; set; } = 3;

        /// <summary>
        /// Shared by all instances. readonly only stops the field from being reassigned; the list
        /// and its entries can still be changed, and every reader sees such changes. There are two
        /// entries: Aufriss with its second flag true and the other three false, and PDF with all
        /// four flags false.
        /// </summary>
        public static readonly List<ViewProperty> VIEWPROPERTIES = 
            new List<ViewProperty>()
            {
                new ViewProperty( ViewType.Aufriss, false, true, false, false ),
                new ViewProperty( ViewType.PDF, false, false, false, false )
            };

        /// <summary>
        /// Returns the static name through the virtual member. Code holding an SCDummyBaseRecord
        /// reference thus gets this type's name without knowing the concrete type.
        /// </summary>
        public override string GetMeaningfulName()
        {
            return MEANINGFULNAME;
        }

        /// <summary>
        /// Gives out the dummy type id, STATICPROPINFO, through the base-class contract, not the
        /// REC_FEUERSTAETTE id used by the descriptors.
        /// </summary>
        public override StaticPropInfo GetDummyPropInfoType()
        {
            return STATICPROPINFO;
        }

        /// <summary>
        /// Get-only auto-property, so it can be set only inside a constructor; both constructors
        /// set it, so it is never null after construction. Each instance gets a fresh list of newly
        /// created descriptor objects, so changing one instance's list leaves another's alone. List
        /// order: Id, IsNew, Bezeichnung, Nennleistung, Gebäude, Objekt, Rauchfang, Stockwerk,
        /// Partei, Brennstoffart, Brennstofftyp.
        /// </summary>
        public override List<SCPropertyDescriptor> PropertyDescriptors { get; }

        /// <summary>
        /// Returns MENUID, the menu identifier, rather than the dummy type id.
        /// </summary>
        public override StaticPropInfo GetMenuPropInfoType()
        {
            return MENUID;
        }

        /// <summary>
        /// Forwards initProps unchanged to the base constructor. C# runs that base constructor
        /// before this body, so PropertyDescriptors is still null for anything the base constructor
        /// does. The descriptor list exists only once this body has run.
        /// </summary>
        public SCDummyFeuerstaetteRecord( List<SCProperty> initProps ) :
            base( initProps )
        {
            // Each descriptor takes a null first argument, the record id REC_FEUERSTAETTE, a name,
            // an appearance set, a value type, a dummy default and a final null. Id, IsNew and
            // Objekt are INVISIBLE; IsNew starts as false and Objekt as an empty string.
            // Bezeichnung shows on the property view and on the front view at point (0,0), centred
            // and bottom-aligned both on itself and against its owner. Its default comes from
            // CountingInitValue("F", "COUNT", "Gebäude"), and it is flagged IsUnique and
            // InfluencesOtherRecords. Nennleistung and Brennstofftyp pass null for type and dummy.
            PropertyDescriptors = new List<SCPropertyDescriptor>() {
                new SCPropertyDescriptor( null, StaticPropInfo.REC_FEUERSTAETTE, "Id", new ObservableCollection<Appearance>( new Appearance[] { new Appearance( AppearanceEnum.INVISIBLE ) } ), typeof( int? ), null, null ),
                new SCPropertyDescriptor( null, StaticPropInfo.REC_FEUERSTAETTE, "IsNew", new ObservableCollection<Appearance>( new Appearance[] { new Appearance( AppearanceEnum.INVISIBLE ) } ), typeof( bool? ), new SCBoolPropertyDummy( false ), null ),
                new SCPropertyDescriptor( null, StaticPropInfo.REC_FEUERSTAETTE, "Bezeichnung", new ObservableCollection<Appearance>( new Appearance[] { new Appearance( AppearanceEnum.ON_PROPERTYVIEW),  new Appearance(  AppearanceEnum.ON_FRONTVIEW, new SCPoint(0f, 0f), 
                                                                                                                                                            new Positioning() {
                                                                                                                                                                AlignmentX =  ALIGNMENTX.CENTER, AlignmentY = ALIGNMENTY.BOTTOM,
                                                                                                                                                                FromOwnerX = ALIGNMENTX.CENTER, FromOwnerY = ALIGNMENTY.BOTTOM} ) } ), typeof( string ),
                                                                                            new SCStringPropertyDummy( new CountingInitValue( "F", "COUNT", "Gebäude" ) ), null )
                                                                                            { InfluencesOtherRecords = true, IsUnique = true },
                new SCPropertyDescriptor( null, StaticPropInfo.REC_FEUERSTAETTE, new SCName( "Nennleistung", "Nennleistung_max" ),
                                            new ObservableCollection<Appearance>( new Appearance[] { new Appearance( AppearanceEnum.ON_PDF), new Appearance(  AppearanceEnum.ON_PROPERTYVIEW) } ), null, null, null ),
                new SCPropertyDescriptor( null, StaticPropInfo.REC_FEUERSTAETTE, "Gebäude", new ObservableCollection<Appearance>( new Appearance[] { new Appearance( AppearanceEnum.ON_PDF), new Appearance(  AppearanceEnum.ON_PROPERTYVIEW) } ), typeof( SketchChim.SCProperties.SCPicker ),
                                            new SCPickerDummy( new FirstOfInitValue( StaticPropInfo.REC_GEBAEUDE, "Bezeichnung" ) )
                                            {
                                                ChosenFrom = new ChosenFrom() { new SCValueDescriptor( "", null ) },
                                                FuturePickedFrom = new FutureChosenFrom()
                                                {
                                                    PropertyConnectors = new List<PropertyConnector>()
                                                    {
                                                        new SCViewTypeConnector(ViewType.Aufriss, typeof( SCGebaeudeRecord ))
                                                    },
                                                    NameChooser = "Bezeichnung",
                                                    ValueChooser = "Bezeichnung"
                                                },
                                                AllowEmpty = false
                                            }, null ),
                new SCPropertyDescriptor( null, StaticPropInfo.REC_FEUERSTAETTE, new SCName( "Objekt", "Objekt" ),
                                            new ObservableCollection<Appearance>( new Appearance[] { new Appearance( AppearanceEnum.INVISIBLE) } ),
                                            typeof( string ),
                                            new SCStringPropertyDummy(""), null ),
                new SCPropertyDescriptor( null, StaticPropInfo.REC_FEUERSTAETTE, "Rauchfang", new ObservableCollection<Appearance>( new Appearance[] { new Appearance( AppearanceEnum.ON_PDF), new Appearance(  AppearanceEnum.ON_PROPERTYVIEW) } ), typeof( SCPicker ), 
                                            new SCPickerDummy( new StandardInitValue( "" ) )
                                            {
                                                ChosenFrom = new ChosenFrom(),
                                                FuturePickedFrom = new FutureChosenFrom()
                                                {
                                                    PropertyConnectors = new List<PropertyConnector>()
                                                    {
                                                        new SCTypePropertyCombination("Gebäude", typeof(SCGebaeudeRecord), "Bezeichnung", ViewType.Aufriss),
                                                        new SCTypePropertyCombination( "Bezeichnung", typeof(SCRauchfangRecord), "Gebäude", ViewType.Aufriss),
                                                    },
                                                    NameChooser = "Bezeichnung",
                                                    ValueChooser = "Bezeichnung"
                                                },
                                                AllowEmpty = true
                                            }, null ),
                new SCPropertyDescriptor( null, StaticPropInfo.REC_FEUERSTAETTE, new SCName( "Stockwerk", "StockwerkId" ),
                                           new ObservableCollection<Appearance>( new Appearance[] { new Appearance( AppearanceEnum.ON_PDF), new Appearance(  AppearanceEnum.ON_PROPERTYVIEW) } ), typeof( SCPicker ),
                                           new SCPickerDummy( new FirstOfInitValue( StaticPropInfo.REC_STOCKWERK, "Id" ) )
                                           {
                                               ChosenFrom = new ChosenFrom() { new SCValueDescriptor( "", null ) },
                                               FuturePickedFrom = new FutureChosenFrom()
                                               {
                                                   PropertyConnectors = new List<PropertyConnector>()
                                                   {
                                                       new SCTypePropertyCombination("Gebäude", typeof(SCGebaeudeRecord), "Bezeichnung", ViewType.Aufriss),
                                                       new SCTypePropertyCombination( "Bezeichnung", typeof(SCStockwerkRecord), "Gebäude", ViewType.Aufriss),
                                                   },
                                                   NameChooser = "Bezeichnung",
                                                   ValueChooser = "Id"
                                               }
                                           }, null ),
                new SCPropertyDescriptor( null, StaticPropInfo.REC_FEUERSTAETTE, new SCName( "Partei", "ParteiId" ),
                                           new ObservableCollection<Appearance>( new Appearance[] { new Appearance( AppearanceEnum.ON_PDF), new Appearance(  AppearanceEnum.ON_PROPERTYVIEW) } ), typeof( SCPicker ),
                                           new SCPickerDummy( new FirstOfInitValue( StaticPropInfo.REC_PARTEI, "Name" ) )
                                           {
                                                SetsSecondaryRecord = true,
                                                ChosenFrom = new ChosenFrom() { new SCValueDescriptor( "", null ) },
                                                FuturePickedFrom = new FutureChosenFrom()
                                                {
                                                    PropertyConnectors = new List<PropertyConnector>()
                                                    {
                                                        new SCViewTypeConnector(null, typeof( SCParteiRecord ))
                                                    },
                                                    NameChooser = "Name",
                                                    ValueChooser = "Titelname"
                                                },
                                                AllowEmpty = true
                                           }, null ),
                new SCPropertyDescriptor( null, StaticPropInfo.REC_FEUERSTAETTE, "Brennstoffart",  new ObservableCollection<Appearance>( new Appearance[] { new Appearance(  AppearanceEnum.ON_PDF), new Appearance(  AppearanceEnum.ON_PROPERTYVIEW) } ), typeof( SketchChim.SCProperties.SCPicker ), new
                                        SCPickerDummy( new StandardInitValue( new SCValueDescriptor("Fest", "F" )) )
                                        {
                                            // The four fixed Brennstoffart choices, each a display
                                            // text with a short stored value: Frei/-, Fest/F,
                                            // Gas/G and Öl/Ö. The StandardInitValue above starts
                                            // the picker at Fest/F, the second entry. Changing
                                            // that stored code here without changing the default
                                            // would leave the start value outside this list.
                                            // Unlike the other pickers, no FuturePickedFrom is set
                                            // here.
                                            ChosenFrom = new ChosenFrom()
                                            {
                                                new SCValueDescriptor("Frei", "-" ),
                                                new SCValueDescriptor("Fest", "F"),
                                                new SCValueDescriptor("Gas","G"),
                                                new SCValueDescriptor("Öl","Ö")
                                            }
                                        }, null ),
           new SCPropertyDescriptor( null, StaticPropInfo.REC_FEUERSTAETTE, "Brennstofftyp", new ObservableCollection<Appearance>( new Appearance[] { new Appearance(AppearanceEnum.ON_PDF), new Appearance( AppearanceEnum.ON_PROPERTYVIEW) } ), null, null, null )

            };
        }
        /// <summary>
        /// Parameterless constructor. The base is set up through its parameterless constructor with
        /// no initial properties, and this constructor builds the same eleven descriptors as the
        /// other one. The two lists are written out separately, so any added, removed or changed
        /// descriptor must be edited in both places to keep instances from either constructor
        /// alike.
        /// </summary>
        public SCDummyFeuerstaetteRecord() {
            // Gebäude starts from FirstOfInitValue(REC_GEBAEUDE, "Bezeichnung"), offers one empty
            // entry at first and draws further choices from SCGebaeudeRecord in the Aufriss view,
            // with AllowEmpty false. Rauchfang and Stockwerk each carry two
            // SCTypePropertyCombination connectors in Aufriss: first SCGebaeudeRecord, then
            // SCRauchfangRecord or SCStockwerkRecord. Stockwerk shows Bezeichnung but stores Id,
            // and leaves AllowEmpty at the picker's default. Partei sets SetsSecondaryRecord, uses
            // a connector with no view type for SCParteiRecord, and shows Name while storing
            // Titelname.
            PropertyDescriptors = new List<SCPropertyDescriptor>() {
                new SCPropertyDescriptor( null, StaticPropInfo.REC_FEUERSTAETTE, "Id", new ObservableCollection<Appearance>( new Appearance[] { new Appearance( AppearanceEnum.INVISIBLE ) } ), typeof( int? ), null, null ),
                new SCPropertyDescriptor( null, StaticPropInfo.REC_FEUERSTAETTE, "IsNew", new ObservableCollection<Appearance>( new Appearance[] { new Appearance( AppearanceEnum.INVISIBLE ) } ), typeof( bool? ), new SCBoolPropertyDummy( false ), null ),
                new SCPropertyDescriptor( null, StaticPropInfo.REC_FEUERSTAETTE, "Bezeichnung", new ObservableCollection<Appearance>( new Appearance[] { new Appearance( AppearanceEnum.ON_PROPERTYVIEW),  new Appearance(  AppearanceEnum.ON_FRONTVIEW, new SCPoint(0f, 0f),
                                                                                                                                                            new Positioning() {
                                                                                                                                                                AlignmentX =  ALIGNMENTX.CENTER, AlignmentY = ALIGNMENTY.BOTTOM,
                                                                                                                                                                FromOwnerX = ALIGNMENTX.CENTER, FromOwnerY = ALIGNMENTY.BOTTOM} ) } ), typeof( string ),
                                                                                            new SCStringPropertyDummy( new CountingInitValue( "F", "COUNT", "Gebäude" ) ), null )
                                                                                            { InfluencesOtherRecords = true, IsUnique = true },
                new SCPropertyDescriptor( null, StaticPropInfo.REC_FEUERSTAETTE, new SCName( "Nennleistung", "Nennleistung_max" ),
                                            new ObservableCollection<Appearance>( new Appearance[] { new Appearance( AppearanceEnum.ON_PDF), new Appearance(  AppearanceEnum.ON_PROPERTYVIEW) } ), null, null, null ),
                new SCPropertyDescriptor( null, StaticPropInfo.REC_FEUERSTAETTE, "Gebäude", new ObservableCollection<Appearance>( new Appearance[] { new Appearance( AppearanceEnum.ON_PDF), new Appearance(  AppearanceEnum.ON_PROPERTYVIEW) } ), typeof( SketchChim.SCProperties.SCPicker ),
                                            new SCPickerDummy( new FirstOfInitValue( StaticPropInfo.REC_GEBAEUDE, "Bezeichnung" ) )
                                            {
                                                ChosenFrom = new ChosenFrom() { new SCValueDescriptor( "", null ) },
                                                FuturePickedFrom = new FutureChosenFrom()
                                                {
                                                    PropertyConnectors = new List<PropertyConnector>()
                                                    {
                                                        new SCViewTypeConnector(ViewType.Aufriss, typeof( SCGebaeudeRecord ))
                                                    },
                                                    NameChooser = "Bezeichnung",
                                                    ValueChooser = "Bezeichnung"
                                                },
                                                AllowEmpty = false
                                            }, null ),
                new SCPropertyDescriptor( null, StaticPropInfo.REC_FEUERSTAETTE, new SCName( "Objekt", "Objekt" ),
                                            new ObservableCollection<Appearance>( new Appearance[] { new Appearance( AppearanceEnum.INVISIBLE) } ),
                                            typeof( string ),
                                            new SCStringPropertyDummy(""), null ),
                new SCPropertyDescriptor( null, StaticPropInfo.REC_FEUERSTAETTE, "Rauchfang", new ObservableCollection<Appearance>( new Appearance[] { new Appearance( AppearanceEnum.ON_PDF), new Appearance(  AppearanceEnum.ON_PROPERTYVIEW) } ), typeof( SCPicker ),
                                            new SCPickerDummy( new StandardInitValue( "" ) )
                                            {
                                                ChosenFrom = new ChosenFrom(),
                                                FuturePickedFrom = new FutureChosenFrom()
                                                {
                                                    PropertyConnectors = new List<PropertyConnector>()
                                                    {
                                                        new SCTypePropertyCombination("Gebäude", typeof(SCGebaeudeRecord), "Bezeichnung", ViewType.Aufriss),
                                                        new SCTypePropertyCombination( "Bezeichnung", typeof(SCRauchfangRecord), "Gebäude", ViewType.Aufriss),
                                                    },
                                                    NameChooser = "Bezeichnung",
                                                    ValueChooser = "Bezeichnung"
                                                },
                                                AllowEmpty = true
                                            }, null ),
                new SCPropertyDescriptor( null, StaticPropInfo.REC_FEUERSTAETTE, new SCName( "Stockwerk", "StockwerkId" ),
                                           new ObservableCollection<Appearance>( new Appearance[] { new Appearance( AppearanceEnum.ON_PDF), new Appearance(  AppearanceEnum.ON_PROPERTYVIEW) } ), typeof( SCPicker ), 
                                           new SCPickerDummy( new FirstOfInitValue( StaticPropInfo.REC_STOCKWERK, "Id" ) )
                                           {
                                               ChosenFrom = new ChosenFrom() { new SCValueDescriptor( "", null ) },
                                               FuturePickedFrom = new FutureChosenFrom()
                                               {
                                                   PropertyConnectors = new List<PropertyConnector>()
                                                   {
                                                       new SCTypePropertyCombination("Gebäude", typeof(SCGebaeudeRecord), "Bezeichnung", ViewType.Aufriss),
                                                       new SCTypePropertyCombination( "Bezeichnung", typeof(SCStockwerkRecord), "Gebäude", ViewType.Aufriss),
                                                   },
                                                   NameChooser = "Bezeichnung",
                                                   ValueChooser = "Id"
                                               }
                                           }, null ),
                new SCPropertyDescriptor( null, StaticPropInfo.REC_FEUERSTAETTE, new SCName( "Partei", "ParteiId" ),
                                           new ObservableCollection<Appearance>( new Appearance[] { new Appearance( AppearanceEnum.ON_PDF), new Appearance(  AppearanceEnum.ON_PROPERTYVIEW) } ), typeof( SCPicker ),
                                           new SCPickerDummy( new FirstOfInitValue( StaticPropInfo.REC_PARTEI, "Name" ) )
                                           {
                                                SetsSecondaryRecord = true,
                                                ChosenFrom = new ChosenFrom() { new SCValueDescriptor( "", null ) },
                                                FuturePickedFrom = new FutureChosenFrom()
                                                {
                                                    PropertyConnectors = new List<PropertyConnector>()
                                                    {
                                                        new SCViewTypeConnector(null, typeof( SCParteiRecord ))
                                                    },
                                                    NameChooser = "Name",
                                                    ValueChooser = "Titelname"
                                                },
                                                AllowEmpty = true
                                           }, null ),
                new SCPropertyDescriptor( null, StaticPropInfo.REC_FEUERSTAETTE, "Brennstoffart",  new ObservableCollection<Appearance>( new Appearance[] { new Appearance(  AppearanceEnum.ON_PDF), new Appearance(  AppearanceEnum.ON_PROPERTYVIEW) } ), typeof( SketchChim.SCProperties.SCPicker ), new
                                        SCPickerDummy( new StandardInitValue( new SCValueDescriptor("Fest", "F" )) )
                                        {
                                            // Same Brennstoffart choices as in the other
                                            // constructor. Edit both together so the fixed list
                                            // and the Fest/F default above it match, whichever
                                            // constructor creates the record.
                                            ChosenFrom = new ChosenFrom()
                                            {
                                                new SCValueDescriptor("Frei", "-" ),
                                                new SCValueDescriptor("Fest", "F"),
                                                new SCValueDescriptor("Gas","G"),
                                                new SCValueDescriptor("Öl","Ö")
                                            }
                                        }, null ),
           new SCPropertyDescriptor( null, StaticPropInfo.REC_FEUERSTAETTE, "Brennstofftyp", new ObservableCollection<Appearance>( new Appearance[] { new Appearance(AppearanceEnum.ON_PDF), new Appearance( AppearanceEnum.ON_PROPERTYVIEW) } ), null, null, null )

            };
        }
    }
}
