/*
 * Declares the overview's search panel as a dummy record, with one text field for a search name
 * and three buttons. It also supplies the tag, menu id, display name and view entry that the base
 * record class reads through the overrides. Each override returns its matching static property, so
 * both routes give the same value.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using SketchChim.SCProperties;
using SketchChim.SCProperties.InitValues;
using SketchChim.SCViewData;
using Xamarin.Forms;

namespace SketchChim.Records
{
    public class SCDummyOVViewRecord : Dummies.SCDummyBaseRecord  
    {
        public static StaticPropInfo STATICPROPINFO { get { return StaticPropInfo.DUMMY_OVERVIEW; } }
        public static StaticPropInfo MENUID { get { return StaticPropInfo.MENU_OVERVIEW; } }

        public static string MEANINGFULNAME { get {   return "Überblick";  } }

        public override StaticPropInfo GetDummyPropInfoType()
        {
            return STATICPROPINFO;
        }

        public override string GetMeaningfulName()
        {
            return MEANINGFULNAME;
        }

        /// <summary>
        /// Rebuilt for each instance because it is an instance property initializer. Suchname is a
        /// string with an SCStringPropertyDummy default. Each of the three buttons repeats its
        /// descriptor name as its label and carries a separate key in StandardInitValue (NewSearch,
        /// RemoveSearch, SaveSearch), so changing a label does not change the key.
        /// </summary>
        public override List<SCPropertyDescriptor> PropertyDescriptors { get; } = 
            new List<SCPropertyDescriptor>()
        {

            new SCPropertyDescriptor(
            null
            , StaticPropInfo.SCV_OVERVIEW
            , "Suchname"
            ,  new ObservableCollection<Appearance>(){ new Appearance( AppearanceEnum.ON_PROPERTYVIEW ) }
            , typeof(string)
            , new SCStringPropertyDummy("")
            )
        ,

            new SCPropertyDescriptor(
            null
            , StaticPropInfo.SCV_OVERVIEW
            , "Neue Suche"
            ,  new ObservableCollection<Appearance>(){ new Appearance( AppearanceEnum.ON_PROPERTYVIEW ) }
            , typeof(SCButton)
            , new SCButtonDummy("Neue Suche", new StandardInitValue("NewSearch") )
            )
            ,
            new SCPropertyDescriptor(
            null
            , StaticPropInfo.SCV_OVERVIEW
            , "Suche Löschen"
            ,  new ObservableCollection<Appearance>(){ new Appearance( AppearanceEnum.ON_PROPERTYVIEW ) }
            , typeof(SCButton)
            ,   new SCButtonDummy("Suche Löschen", new StandardInitValue("RemoveSearch") )
            )
            ,
            new SCPropertyDescriptor(
            null
            , StaticPropInfo.SCV_OVERVIEW
            , "Suche Speichern"
            ,  new ObservableCollection<Appearance>(){ new Appearance( AppearanceEnum.ON_PROPERTYVIEW ) }
            , typeof(SCButton)
            ,   new SCButtonDummy("Suche Speichern", new StandardInitValue("SaveSearch") )
            )
        };

        /// <summary>
        /// Same single Überblick entry and flag values as SCDummyOVObjekt, so both records carry
        /// identical view settings.
        /// </summary>
        public static readonly List<ViewProperty> VIEWPROPERTIES = new List<ViewProperty>()
        {
            new ViewProperty(ViewType.Überblick, true, false, false, false)
        };

        public override StaticPropInfo GetMenuPropInfoType()
        {
            return  MENUID ;
        }
    }
}
