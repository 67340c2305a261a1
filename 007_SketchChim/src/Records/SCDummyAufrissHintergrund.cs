/*
 * Describes a dummy record that belongs to the Aufriss view only. Its static values give the
 * display name and the dummy and menu StaticPropInfo ids, and the overrides return those same
 * values, so static lookups and instance calls agree. It has one property, a bool shown on the
 * property view that starts as true.
 */
using SketchChim.SCProperties;
using System.Collections.Generic;
using SketchChim.SCViewData;
using SketchChim.Records.Dummies;

namespace SketchChim.Records
{
    public class SCDummyAufrissHintergrund : SCDummyBaseRecord
    {
        /// <summary>
        /// There is one entry, so this record takes part in the Aufriss view and in no other view.
        /// </summary>
        public static readonly List<ViewProperty> VIEWPROPERTIES = new List<ViewProperty>()
        {
            new ViewProperty(ViewType.Aufriss , false, false, false,false),
        };

        public static string MEANINGFULNAME { get { return "Aufriss-Hintergrund"; } }
        public static StaticPropInfo STATICPROPINFO { get { return StaticPropInfo.DUMMY_FRONTBACKGROUND; } }

        public override string GetMeaningfulName()
        {
            return MEANINGFULNAME;
        }

        public override StaticPropInfo GetDummyPropInfoType()
        {
            return STATICPROPINFO;
        }

        public static StaticPropInfo MENUID { get { return StaticPropInfo.MENU_FRONTBACKGROUND; } }

        public override StaticPropInfo GetMenuPropInfoType()
        {
            return MENUID;
        }

        /// <summary>
        /// The descriptor is tagged REC_FRONTBACKGROUND, which differs from the DUMMY_ and MENU_
        /// ids returned above.
        /// </summary>
        public override List<SCPropertyDescriptor> PropertyDescriptors { get; } = new List<SCPropertyDescriptor>()
        {
            new SCPropertyDescriptor(default, StaticPropInfo.REC_FRONTBACKGROUND, "Zeige Hintergrund",
                new System.Collections.ObjectModel.ObservableCollection<Appearance>
                {
                    new Appearance(AppearanceEnum.ON_PROPERTYVIEW)
                },
                typeof(bool),
                new SCBoolPropertyDummy(true),
                default)

        };
    }
}
