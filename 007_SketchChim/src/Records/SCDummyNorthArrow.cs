/*
 * Defines a serializable dummy record for the Grundriss view with two settings, "Rotation" and
 * "Fixiert". Both appear on the property view and are keyed to StaticPropInfo.REC_NORD. The
 * instance overrides return the static identity members, so type-level and instance lookups agree.
 * MEANINGFULNAME is "Kompass", while the menu and dummy keys use the NORD names.
 */
using System;
using System.Collections.Generic;
using SketchChim.SCProperties;
using SketchChim.SCProperties.InitValues;
using SketchChim.SCViewData;

namespace SketchChim.Records
{
    [Serializable]
    public class SCDummyNorthArrow : Dummies.SCDummyBaseRecord
    {
        /// <summary>
        /// One Grundriss entry with only the third flag set.
        /// </summary>
        public static readonly List<ViewProperty> VIEWPROPERTIES = new List<ViewProperty>
        {
            new ViewProperty(ViewType.Grundriss, false, false, true, false),
        };
        public static StaticPropInfo STATICPROPINFO
        {
            get
            {
                return StaticPropInfo.DUMMY_NORD;
            }
        }

        public static StaticPropInfo MENUID
        {
            get
            {
                return StaticPropInfo.MENU_NORD;
            }
        }

        public static string MEANINGFULNAME
        {
            get
            {
                return "Kompass";
            }
        }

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
            return MENUID;
        }

        /// <summary>
        /// Built once per instance. "Rotation" passes 0, 360 and 1 to SCSlideableDummy as they
        /// stand and starts from a StandardInitValue of 0. "Fixiert" is a plain boolean that starts
        /// false.
        /// </summary>
        public override List<SCProperties.SCPropertyDescriptor> PropertyDescriptors { get; } = new List<SCPropertyDescriptor>
        {
            new SCPropertyDescriptor(null,
                StaticPropInfo.REC_NORD,
                "Rotation",
                new System.Collections.ObjectModel.ObservableCollection<Appearance>
                {
                    new Appearance(AppearanceEnum.ON_PROPERTYVIEW),
                },
                typeof(SCSlideable), new SCSlideableDummy(0, 360, 1, new StandardInitValue(0))),
            new SCPropertyDescriptor(null,
                StaticPropInfo.REC_NORD,
                "Fixiert",
                new System.Collections.ObjectModel.ObservableCollection<Appearance>
                {
                    new Appearance(AppearanceEnum.ON_PROPERTYVIEW),
                },
                typeof(bool), new SCBoolPropertyDummy(false))
        };
    }
}
