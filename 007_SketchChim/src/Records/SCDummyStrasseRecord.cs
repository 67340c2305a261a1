/*
 * Describes the Strasse dummy record type. Its static members give its property-info id, menu id,
 * display name and a single Grundriss view setting, and the instance overrides return those
 * statics. It declares no property descriptors and, unlike the Stiege and Stockwerk records,
 * implements only the base record type.
 */
using System;
using System.Collections.Generic;
using SketchChim.SCProperties;
using SketchChim.SCDrawables;
using SketchChim.SCViewData;

namespace SketchChim.Records
{
    public class SCDummyStrasseRecord : Dummies.SCDummyBaseRecord
    {

        public static StaticPropInfo STATICPROPINFO
        {
            get
            {
                return StaticPropInfo.DUMMY_STRASSE;
            }
        }
        public static StaticPropInfo MENUID
        {
            get
            {
                return StaticPropInfo.MENU_STRASSE;
            }
        }
        public static String MEANINGFULNAME
        {
            get
            {
                return "Strasse";
            }
        }
        /// <summary>
        /// One Grundriss entry with only its first flag true, the same setting the Tür record uses.
        /// </summary>
        public static readonly List<ViewProperty> VIEWPROPERTIES = new List<ViewProperty>()
        {
            new ViewProperty(ViewType.Grundriss, true, false, false, false)
        };

        public override String GetMeaningfulName()
        {
            return MEANINGFULNAME;
        }
        public override StaticPropInfo GetDummyPropInfoType()
        {
            return STATICPROPINFO;
        }
        public override StaticPropInfo GetMenuPropInfoType()
        {
            return MENUID;
        }

        public override List<SCPropertyDescriptor> PropertyDescriptors { get; } = new List<SCPropertyDescriptor>();
        public SCDummyStrasseRecord() : base()
        {

        }


    }
}
