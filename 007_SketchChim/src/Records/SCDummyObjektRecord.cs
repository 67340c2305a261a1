/*
 * Describes an object record made of an internal id, address fields and coordinates. It also
 * supplies the tag, menu id and display name that the base record class obtains through its
 * overrides. The address fields carry the ON_PDF appearance, while the id and the coordinates are
 * marked INVISIBLE. Its view list names the Grundriss and PDF views.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

using SketchChim.SCProperties;
using SketchChim.SCViewData;

namespace SketchChim.Records
{
    public class SCDummyObjektRecord : Dummies.SCDummyBaseRecord  
    {
        public static StaticPropInfo STATICPROPINFO { get { return StaticPropInfo.DUMMY_OBJEKT; } }
        public static StaticPropInfo MENUID { get { return StaticPropInfo.MENU_OBJEKT; } }

        /// <summary>
        /// Same text as SCDummyOVObjekt, so code that tells these records apart needs
        /// STATICPROPINFO or MENUID rather than this name.
        /// </summary>
        public static string MEANINGFULNAME { get {   return "Objekt";  } }

        public override string GetMeaningfulName()
        {
            return MEANINGFULNAME;
        }



        /// <summary>
        /// SCId is a nullable int whose dummy argument is null, so no default object is given,
        /// while Latitude and Longitude default to 0 as doubles. Nummer, Strasse, Hnr, Ort and Plz
        /// give only a tag, a name and ON_PDF. Being an instance initializer, this list is created
        /// anew for each instance.
        /// </summary>
        public override List<SCPropertyDescriptor> PropertyDescriptors { get; } = 
            new List<SCPropertyDescriptor>()
        {
              new SCPropertyDescriptor(
            null
            , StaticPropInfo.REC_OBJEKT
            , "SCId"
            ,  new ObservableCollection<Appearance>() { new Appearance( AppearanceEnum.INVISIBLE ) }
            , typeof(int?)
            , null)
        ,
            new SCPropertyDescriptor(
            null
            , StaticPropInfo.REC_OBJEKT
            , "Nummer"
            ,  new ObservableCollection<Appearance>() { new Appearance(AppearanceEnum.ON_PDF)}
            )
        ,
            new SCPropertyDescriptor(
            null
            , StaticPropInfo.REC_OBJEKT
            , "Strasse"
            ,  new ObservableCollection<Appearance>() { new Appearance(AppearanceEnum.ON_PDF)}
            )
        ,
            new SCPropertyDescriptor(
            null
            , StaticPropInfo.REC_OBJEKT
            , "Hnr"
            ,  new ObservableCollection<Appearance>() { new Appearance(AppearanceEnum.ON_PDF)}
            )
        ,

            new SCPropertyDescriptor(
            null
            , StaticPropInfo.REC_OBJEKT
            , "Ort"
            ,  new ObservableCollection<Appearance>() { new Appearance(AppearanceEnum.ON_PDF)}
            )
        ,

            new SCPropertyDescriptor(
            null
            , StaticPropInfo.REC_OBJEKT
            , "Plz"
            ,  new ObservableCollection<Appearance>() { new Appearance(AppearanceEnum.ON_PDF)}
            )
        ,

            new SCPropertyDescriptor(
            null
            , StaticPropInfo.REC_OBJEKT
            , "Latitude"
            ,  new ObservableCollection<Appearance>() { new Appearance(AppearanceEnum.INVISIBLE)}
            , typeof(double)
            , new SCDoublelPropertyDummy(0))
        ,

            new SCPropertyDescriptor(
            null
            , StaticPropInfo.REC_OBJEKT
            , "Longitude"
            ,  new ObservableCollection<Appearance>() { new Appearance(AppearanceEnum.INVISIBLE) }
            , typeof(double)
            , new SCDoublelPropertyDummy(0))
        };


        /// <summary>
        /// Two entries, one for Grundriss and one for PDF, each with the same flag values.
        /// </summary>
        public static readonly List<ViewProperty> VIEWPROPERTIES = new List<ViewProperty>()
        {
            new ViewProperty(ViewType.Grundriss, true, false, false, false),
            new ViewProperty(ViewType.PDF, true, false, false, false)
        };

        /// <summary>
        /// Empty parameterless constructor; the field and property initializers above,
        /// PropertyDescriptors included, still run for each new instance.
        /// </summary>
        public SCDummyObjektRecord()
        {
        }

        public override StaticPropInfo GetDummyPropInfoType()
        {
            return  STATICPROPINFO ;
        }

        public override StaticPropInfo GetMenuPropInfoType()
        {
            return  MENUID ;
        }

    }
}
