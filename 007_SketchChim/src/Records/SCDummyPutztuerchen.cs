/*
 * Describes a Putztürchen record placed in the Aufriss view, with a hidden Rauchfang picker, a
 * hidden shared Gebäude field and a visible Stockwerk picker. The pickers draw their choices from
 * other record types through FutureChosenFrom connectors. The overrides return the static tag,
 * menu id and display name for the base record class.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

using SketchChim.SCProperties;
using SketchChim.SCProperties.InitValues;
using SketchChim.SCViewData;

namespace SketchChim.Records
{
    public class SCDummyPutztuerchen : Dummies.SCDummyBaseRecord  
    {
        public static StaticPropInfo MENUID { get { return StaticPropInfo.MENU_PUTZTUERCHEN; } }
        public static StaticPropInfo STATICPROPINFO { get { return StaticPropInfo.DUMMY_PUTZTUERCHEN; } }

        public static string MEANINGFULNAME { get {   return "Putztürchen";  } }

        public override string GetMeaningfulName()
        {
            return MEANINGFULNAME;
        }

        public override StaticPropInfo GetDummyPropInfoType()
        {
            return STATICPROPINFO;
        }

        public override StaticPropInfo GetMenuPropInfoType()
        {
            return  MENUID ;
        }

        /// <summary>
        /// Rauchfang starts from an empty StandardInitValue and an empty ChosenFrom and draws on
        /// SCRauchfangRecord in Aufriss, with Bezeichnung as both NameChooser and ValueChooser. It
        /// sets AllowEmpty to false, which the Stockwerk picker leaves unset. Stockwerk, named by
        /// SCName with Stockwerk and LagePutztuer, starts from FirstOfInitValue over REC_STOCKWERK
        /// and Bezeichnung and holds one preset ChosenFrom entry. Its two connectors pair Gebäude
        /// with SCGebaeudeRecord and Bezeichnung, then Bezeichnung with SCStockwerkRecord and
        /// Gebäude. They name properties by string, so the compiler will not catch a rename of the
        /// Gebäude descriptor or of Bezeichnung.
        /// </summary>
        public override List<SCPropertyDescriptor> PropertyDescriptors { get; } = 
            new List<SCPropertyDescriptor>()
        {
            new SCPropertyDescriptor(
            null
            , StaticPropInfo.REC_PUTZTUERCHEN
            , "Rauchfang" 
            ,  new ObservableCollection<Appearance>() { new Appearance( AppearanceEnum.INVISIBLE ) }
            ,    typeof(SCPicker )
            ,  new SCPickerDummy( new StandardInitValue("") )
                {
                    ChosenFrom = new ChosenFrom()
                    ,
                    FuturePickedFrom = new FutureChosenFrom()
                    {
                        PropertyConnectors = new List<PropertyConnector> { new SCViewTypeConnector( ViewType.Aufriss, typeof(SCRauchfangRecord)) }
                        ,
                        NameChooser = "Bezeichnung"
                        ,
                        ValueChooser = "Bezeichnung"
                    }
                    ,
                    AllowEmpty = false
                }
            )
        ,

            new SCPropertyDescriptor(
            null
            , StaticPropInfo.REC_PUTZTUERCHEN
            , "Gebäude"
            ,  new ObservableCollection<Appearance>() { new Appearance( AppearanceEnum.INVISIBLE ) }
            , typeof(SCSharedProperty)
            , new SCSharedPropertyDummy( new StandardInitValue(""))
            )
        ,

            new SCPropertyDescriptor(
            null
            , StaticPropInfo.REC_PUTZTUERCHEN
            , new SCName("Stockwerk", "LagePutztuer")
            ,  new ObservableCollection<Appearance>() { new Appearance( AppearanceEnum.ON_PROPERTYVIEW ) }
            , typeof( SCPicker )
            , new SCPickerDummy( new FirstOfInitValue( StaticPropInfo.REC_STOCKWERK, "Bezeichnung" ) )
                {
                    ChosenFrom = new ChosenFrom() { new SCValueDescriptor("", null ) }
                    ,
                    FuturePickedFrom = new FutureChosenFrom()
                    {
                        PropertyConnectors = new List<PropertyConnector>()
                        {
                            new SCTypePropertyCombination("Gebäude", typeof(SCGebaeudeRecord), "Bezeichnung", ViewType.Aufriss  )
                            ,
                            new SCTypePropertyCombination("Bezeichnung", typeof(SCStockwerkRecord), "Gebäude", ViewType.Aufriss  )
                        }
                        ,

                        NameChooser = "Bezeichnung"
                        ,
                        ValueChooser = "Bezeichnung"
                    }
                }
            )
        };
        /// <summary>
        /// The only view entry, Aufriss, sets the second flag and sets FixedInX through an object
        /// initializer; no other record here sets FixedInX.
        /// </summary>
        public static readonly List<ViewProperty> VIEWPROPERTIES = new List<ViewProperty>()
        {
            new ViewProperty(ViewType.Aufriss, false, true, false, false){ FixedInX = true }
        };
    }
}
