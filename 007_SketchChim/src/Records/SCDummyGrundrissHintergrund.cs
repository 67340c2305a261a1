/*
 * Defines a serializable dummy record for the Grundriss view, built on SCDummyBaseRecord. Its
 * identity values exist twice: as static members that can be read from the type alone, and as
 * overrides that return those same values from an instance, so both paths give the same keys.
 * PropertyDescriptors defines three settings, two booleans and one slideable value. All three are
 * keyed to StaticPropInfo.REC_GOOGLEBACKGROUND and appear only on the property view.
 */
using System;
using System.Collections.Generic;
using SketchChim.SCProperties;
using SketchChim.SCProperties.InitValues;
using SketchChim.SCViewData;

namespace SketchChim.Records
{
    [Serializable]
    public class SCDummyGrundrissHintergrund : Dummies.SCDummyBaseRecord
    {
        /// <summary>
        /// Static readonly fixes the list reference but not its contents. Every instance shares
        /// this one list, which holds a single Grundriss entry with only the first flag set.
        /// </summary>
        public static readonly List<ViewProperty> VIEWPROPERTIES = new List<ViewProperty>
        {
            new ViewProperty(ViewType.Grundriss, true, false, false, false),
        };
        public static string MEANINGFULNAME
        {
            get
            {
                return "Grundriss-Hintergrund";
            }
        }

        public static StaticPropInfo STATICPROPINFO
        {
            get
            {
                return StaticPropInfo.DUMMY_GOOGLEBACKGROUND;
            }
        }

        /// <summary>
        /// Returns the static value, so a lookup by type and a lookup by instance give the same
        /// name.
        /// </summary>
        public override string GetMeaningfulName()
        {
            return MEANINGFULNAME;
        }

        public override StaticPropInfo GetDummyPropInfoType()
        {
            return STATICPROPINFO;
        }

        public static StaticPropInfo MENUID
        {
            get
            {
                return StaticPropInfo.MENU_GOOGLEBACKGROUND;
            }
        }

        public override StaticPropInfo GetMenuPropInfoType()
        {
            return MENUID;
        }

        /// <summary>
        /// The initializer runs for each new instance, so each record gets its own descriptor list.
        /// Both boolean settings start as true. "Skalierung" passes 0.05, 2 and 0.05 to
        /// SCSlideableDummy as they stand and starts from a StandardInitValue of 1.
        /// </summary>
        public override List<SCProperties.SCPropertyDescriptor> PropertyDescriptors { get; } = new List<SCPropertyDescriptor>
        {
            new SCPropertyDescriptor(null,
                StaticPropInfo.REC_GOOGLEBACKGROUND,
                "Zeige Maps",
                new System.Collections.ObjectModel.ObservableCollection<Appearance>
                {
                    new Appearance(AppearanceEnum.ON_PROPERTYVIEW)
                },
                typeof(bool), new SCBoolPropertyDummy(true)),
            new SCPropertyDescriptor(null,
                StaticPropInfo.REC_GOOGLEBACKGROUND,
                "Satellitenhintergrund",
                new System.Collections.ObjectModel.ObservableCollection<Appearance>
                {
                    new Appearance(AppearanceEnum.ON_PROPERTYVIEW)
                },
                typeof(bool), new SCBoolPropertyDummy(true)),
            new SCPropertyDescriptor(null,
                StaticPropInfo.REC_GOOGLEBACKGROUND,
                "Skalierung",
                new System.Collections.ObjectModel.ObservableCollection<Appearance>
                {
                    new Appearance(AppearanceEnum.ON_PROPERTYVIEW)
                },
                typeof(SCSlideable), new SCSlideableDummy(0.05f, 2f, 0.05f, new StandardInitValue(1f)))
        };
    }
}
