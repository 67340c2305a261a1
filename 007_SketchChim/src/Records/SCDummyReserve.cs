/*
 * Describes the Reserve dummy record type. Its static members give its property-info id, menu id,
 * display name and per-view settings, and the instance overrides return those same static values,
 * so code holding only a base reference reads identical data. It declares no property descriptors.
 */
using System;
using System.Collections.Generic;
using SketchChim.SCProperties;
using SketchChim.SCDrawables;
using SketchChim.SCViewData;

namespace SketchChim.Records
{
    public class SCDummyReserve : Dummies.SCDummyBaseRecord
    {
        public static StaticPropInfo STATICPROPINFO
        {
            get
            {
                return StaticPropInfo.DUMMY_RESERVE;
            }
        }

        public static String MEANINGFULNAME
        {
            get
            {
                return "Reserve";
            }
        }
        /// <summary>
        /// There are two entries, for Grundriss and Aufriss, and they differ only in view type;
        /// each passes true as its fourth flag.
        /// </summary>
        public static readonly List<ViewProperty> VIEWPROPERTIES = new List<ViewProperty>()
        {
            new ViewProperty(ViewType.Grundriss, false, false, true, false),
            new ViewProperty(ViewType.Aufriss, false, false, true, false)
        };

        public override String GetMeaningfulName()
        {
            return MEANINGFULNAME;
        }
        public static StaticPropInfo MENUID
        {
            get
            {
                return StaticPropInfo.MENU_RESERVE;
            }
        }
        public override StaticPropInfo GetDummyPropInfoType()
        {
            return STATICPROPINFO;
        }
        public override StaticPropInfo GetMenuPropInfoType()
        {
            return MENUID;
        }

        /// <summary>
        /// The initializer runs once per instance, so each record gets its own empty list rather
        /// than one shared list.
        /// </summary>
        public override List<SCPropertyDescriptor> PropertyDescriptors { get; } = new List<SCPropertyDescriptor>();
        public SCDummyReserve() : base()
        {
        }


    }

}
