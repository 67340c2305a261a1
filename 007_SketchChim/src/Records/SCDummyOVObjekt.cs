/*
 * Describes the fields of an overview object record as a fixed set of descriptors. It also exposes
 * the tag, menu id and display name that the base record class reads through its overrides. Each
 * Get override returns one of the static properties, so the static route and the instance route
 * give the same value.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using SketchChim.SCProperties;
using SketchChim.SCViewData;

namespace SketchChim.Records
{
    public class SCDummyOVObjekt : Dummies.SCDummyBaseRecord  
    {
        public static StaticPropInfo STATICPROPINFO { get { return StaticPropInfo.DUMMY_OVOBJEKT; } }
        public static StaticPropInfo MENUID { get { return StaticPropInfo.MENU_OVOBJEKT; } }

        /// <summary>
        /// Same text as SCDummyObjektRecord.MEANINGFULNAME, so the name alone does not tell the two
        /// record types apart; STATICPROPINFO does.
        /// </summary>
        public static string MEANINGFULNAME { get {   return "Objekt";  } }

        public override StaticPropInfo GetDummyPropInfoType()
        {
            return STATICPROPINFO;
        }

        public override string GetMeaningfulName()
        {
            return MEANINGFULNAME;
        }

        /// <summary>
        /// This is an instance auto-property with an initializer, so every new instance builds its
        /// own list and descriptor objects. Latitude and Longitude are typed double, start at 0 and
        /// carry ON_PROPERTYVIEW. Nummer, Hnr, Strasse, Ort and Plz pass only a record tag and a
        /// name.
        /// </summary>
        public override List<SCPropertyDescriptor> PropertyDescriptors { get; } = 
            new List<SCPropertyDescriptor>()
        {

            new SCPropertyDescriptor(
            null
            , StaticPropInfo.REC_OVOBJEKT
            , "Nummer"
            )
        ,

            new SCPropertyDescriptor(
            null
            , StaticPropInfo.REC_OVOBJEKT
            , "Latitude"
            ,  new ObservableCollection<Appearance>() { new Appearance(AppearanceEnum.ON_PROPERTYVIEW)}
            , typeof(double)
            , new SCDoublelPropertyDummy(0))
        ,

            new SCPropertyDescriptor(
            null
            , StaticPropInfo.REC_OVOBJEKT
            , "Longitude"
            ,  new ObservableCollection<Appearance>() { new Appearance(AppearanceEnum.ON_PROPERTYVIEW)}
            , typeof(double)
            , new SCDoublelPropertyDummy(0))
        ,
            new SCPropertyDescriptor(
            null
            , StaticPropInfo.REC_OVOBJEKT
            , "Hnr"
            )
        ,


            new SCPropertyDescriptor(
            null
            , StaticPropInfo.REC_OVOBJEKT
            , "Strasse"
            )
        ,

            new SCPropertyDescriptor(
            null
            , StaticPropInfo.REC_OVOBJEKT
            , "Ort"
            )
        ,

            new SCPropertyDescriptor(
            null
            , StaticPropInfo.REC_OVOBJEKT
            , "Plz"
            )
        };


        public override StaticPropInfo GetMenuPropInfoType()
        {
            return  MENUID ;
        }

        /// <summary>
        /// Being static, this field is not reached through the overrides, only through the class
        /// itself. It holds one Überblick entry with the same flags as SCDummyOVViewRecord.
        /// </summary>
        public static readonly List<ViewProperty> VIEWPROPERTIES = new List<ViewProperty>()
        {
            new ViewProperty(ViewType.Überblick, true, false, false, false)
        };
    }
}
