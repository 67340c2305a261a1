/*
 * Describes a drawing dummy record through fixed data. It is listed in both the Grundriss and the
 * Aufriss views and carries two properties shown in the property view: a slider for line width,
 * starting at 15, and a colour that starts at black. Static identifiers hide the base members, and
 * the overrides return them for callers using a base reference.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

using SketchChim.SCProperties;
using SketchChim.SCProperties.Color;
using SketchChim.SCProperties.InitValues;
using SketchChim.SCViewData;
using SketchChim.Records.Dummies;


namespace SketchChim.Records
{
    public class SCDummyZeichnungRecord : SCDummyBaseRecord
    {
        /// <summary>
        /// Both views set their first two flags to true and the last two to false.
        /// </summary>
        public static readonly List<ViewProperty> VIEWPROPERTIES = new List<ViewProperty>
        {
            new ViewProperty(ViewType.Grundriss, true, true, false, false),
            new ViewProperty(ViewType.Aufriss, true, true, false, false),
        };

        public static string MEANINGFULNAME { get { return "Zeichnung"; } }
        public static new StaticPropInfo MENUID { get { return StaticPropInfo.MENU_ZEICHNUNG; } }
        public static new StaticPropInfo STATICPROPINFO { get { return StaticPropInfo.DUMMY_ZEICHNUNG; } }
        /// <summary>
        /// Each instance gets its own list; the slider dummy receives 2, 60 and 2 before its
        /// initial value.
        /// </summary>
        public override List<SCPropertyDescriptor> PropertyDescriptors { get; } = new List<SCPropertyDescriptor>
        {
            new SCPropertyDescriptor(null, StaticPropInfo.REC_ZEICHNUNG, "Linienstärke", new ObservableCollection<Appearance>{ new Appearance(AppearanceEnum.ON_PROPERTYVIEW) },
                typeof(SCSlideable), new SCSlideableDummy(2,60,2, new StandardInitValue(15))),
            new SCPropertyDescriptor(null, StaticPropInfo.REC_ZEICHNUNG, "Linienfarbe", new ObservableCollection<Appearance>{new Appearance(AppearanceEnum.ON_PROPERTYVIEW) },
                typeof(SCColorProperty), new SCColorPropertyDummy(new StandardInitValue(new SCColor("#000000")))),
        };
        public override StaticPropInfo GetDummyPropInfoType() { return STATICPROPINFO; }
        public override string GetMeaningfulName()
        {
            return MEANINGFULNAME;
        }

        /// <summary>
        /// Keeps the menu identifier apart from the dummy identifier returned by
        /// GetDummyPropInfoType.
        /// </summary>
        public override StaticPropInfo GetMenuPropInfoType()
        {
            return MENUID;
        }
    }
}
