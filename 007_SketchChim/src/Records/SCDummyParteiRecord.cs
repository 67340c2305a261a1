/*
 * Describes a Partei record whose visible fields carry ON_PERMPROPERTYVIEW, and marks it with
 * ISCPlaceableDummyRecord, for which this class declares no members of its own. The overrides hand
 * back the static tag, menu id and display name. As a result, the base record class and static
 * callers see the same values.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using SketchChim.Interfaces.ISCRecords;
using SketchChim.SCProperties;
using SketchChim.SCViewData;

namespace SketchChim.Records
{
    public class SCDummyParteiRecord : Dummies.SCDummyBaseRecord, ISCPlaceableDummyRecord  
    {
        public static string MEANINGFULNAME { get {   return "Partei";  } }

        public static StaticPropInfo STATICPROPINFO { get { return StaticPropInfo.DUMMY_PARTEI; } }
        public static StaticPropInfo MENUID { get { return StaticPropInfo.MENU_PARTEI; } }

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
        /// Id is a hidden nullable int built with five arguments and no dummy. The other four use
        /// SCName with two strings: for Name they differ (Name and Titelname), while for Geschoss,
        /// Stiege and Wgsnr they are equal. Only Name sets Unchangeable, through an object
        /// initializer on its descriptor. A new list is built per instance.
        /// </summary>
        public override List<SCPropertyDescriptor> PropertyDescriptors { get; } = 
            new List<SCPropertyDescriptor>()
        {
              new SCPropertyDescriptor(
            null
            , StaticPropInfo.REC_PARTEI
            , "Id"
            ,  new ObservableCollection<Appearance>() { new Appearance( AppearanceEnum.INVISIBLE ) }
            , typeof(int?)
            )
        ,
            new SCPropertyDescriptor(
            null
            , StaticPropInfo.REC_PARTEI
            , new SCName( "Name", "Titelname")
            ,  new ObservableCollection<Appearance>() { new Appearance(AppearanceEnum.ON_PERMPROPERTYVIEW) }
            , typeof(string)
             )
            { Unchangeable = true }
        ,
                    new SCPropertyDescriptor(
                    null
                    , StaticPropInfo.REC_PARTEI
                    , new SCName( "Geschoss", "Geschoss")
                    ,  new ObservableCollection<Appearance>() { new Appearance(AppearanceEnum.ON_PERMPROPERTYVIEW) }
                    , typeof(string)
                     )

        ,

                    new SCPropertyDescriptor(
                    null
                    , StaticPropInfo.REC_PARTEI
                    , new SCName( "Stiege", "Stiege")
                    ,  new ObservableCollection<Appearance>() { new Appearance(AppearanceEnum.ON_PERMPROPERTYVIEW) }
                    , typeof(string)
                     )
        ,

                    new SCPropertyDescriptor(
                    null
                    , StaticPropInfo.REC_PARTEI
                    , new SCName( "Wgsnr", "Wgsnr")
                    ,  new ObservableCollection<Appearance>() { new Appearance(AppearanceEnum.ON_PERMPROPERTYVIEW) }
                    , typeof(string)
                     )


        };


        /// <summary>
        /// Both entries, Grundriss and Aufriss, set only the last flag. The object and overview
        /// records set only the first.
        /// </summary>
        public static readonly List<ViewProperty> VIEWPROPERTIES = new List<ViewProperty>()
        {
            new ViewProperty(ViewType.Grundriss, false, false, false, true),
            new ViewProperty(ViewType.Aufriss, false, false, false, true)
        };
    }
}
