/*
 * Defines a serializable dummy record for the Überblick view whose properties are three buttons
 * rather than stored values. The SCDummyBaseRecord overrides return the static STATICPROPINFO,
 * MEANINGFULNAME and MENUID unchanged. As a result, a caller holding only the type and a caller
 * holding an instance read the same keys.
 */
using System;
using System.Collections.Generic;
using SketchChim.SCProperties;
using SketchChim.SCProperties.InitValues;
using SketchChim.SCViewData;

namespace SketchChim.Records
{
    [Serializable]
    public class SCDummyHeatmap : Dummies.SCDummyBaseRecord
    {
        /// <summary>
        /// A single view entry, for Überblick, with all four flags false.
        /// </summary>
        public static readonly List<ViewProperty> VIEWPROPERTIES = new List<ViewProperty>
        {
            new ViewProperty(ViewType.Überblick, false, false, false, false),
        };
        public static StaticPropInfo STATICPROPINFO
        {
            get
            {
                return StaticPropInfo.DUMMY_HEATMAP;
            }
        }

        public static string MEANINGFULNAME
        {
            get
            {
                return "Heatmap";
            }
        }

        /// <summary>
        /// Returns the same static key, so overriding code and static lookups cannot disagree.
        /// </summary>
        public override StaticPropInfo GetDummyPropInfoType()
        {
            return STATICPROPINFO;
        }

        public override string GetMeaningfulName()
        {
            return MEANINGFULNAME;
        }

        public static StaticPropInfo MENUID
        {
            get
            {
                return StaticPropInfo.MENU_HEATMAP;
            }
        }

        public override StaticPropInfo GetMenuPropInfoType()
        {
            return MENUID;
        }

        /// <summary>
        /// Each button descriptor is keyed to StaticPropInfo.SCV_HEATMAP rather than a REC_ key.
        /// Each carries its label twice, once as the descriptor name and once inside SCButtonDummy.
        /// Its StandardInitValue holds a string: "AddSelection", "AddFilter" or "AddTime". The list
        /// is built anew for each instance.
        /// </summary>
        public override List<SCProperties.SCPropertyDescriptor> PropertyDescriptors { get; } = new List<SCPropertyDescriptor>
        {
            new SCPropertyDescriptor(null,
                StaticPropInfo.SCV_HEATMAP,
                "Symbol Hinzufügen",
                new System.Collections.ObjectModel.ObservableCollection<Appearance>
                {
                    new Appearance(AppearanceEnum.ON_PROPERTYVIEW),
                },
                typeof(SCButton),
                new SCButtonDummy("Symbol Hinzufügen", new StandardInitValue("AddSelection"))),
            new SCPropertyDescriptor(null,
                StaticPropInfo.SCV_HEATMAP,
                "Filter Hinzufügen",
                new System.Collections.ObjectModel.ObservableCollection<Appearance>
                {
                    new Appearance(AppearanceEnum.ON_PROPERTYVIEW),
                },
                typeof(SCButton),
                new SCButtonDummy("Filter Hinzufügen", new StandardInitValue("AddFilter"))),
            new SCPropertyDescriptor(null,
                StaticPropInfo.SCV_HEATMAP,
                "Zeitraffer Hinzufügen",
                new System.Collections.ObjectModel.ObservableCollection<Appearance>
                {
                    new Appearance(AppearanceEnum.ON_PROPERTYVIEW),
                },
                typeof(SCButton),
                new SCButtonDummy("Zeitraffer Hinzufügen", new StandardInitValue("AddTime")))
        };
    }
}
