/*
 * A record type that identifies a properties entry. Its overrides return the static dummy and menu
 * property identifiers and the display name, so callers get the same answers from an instance as
 * from the type. It carries an empty descriptor list and a static table of view settings for the
 * floor-plan and elevation view types.
 */
using System.Collections.Generic;
using SketchChim.Records.Dummies;
using SketchChim.Records;
using SketchChim.SCProperties;

namespace SketchChim.SCViewData
{
    public class SCDummyPropertiesView : SCDummyBaseRecord
    {
        public override StaticPropInfo GetDummyPropInfoType()
        {
            return STATICPROPINFO;
        }

        public static StaticPropInfo STATICPROPINFO
        {
            get
            {
                return StaticPropInfo.DUMMY_PROPERTY;
            }
        }

        public static StaticPropInfo MENUID
        {
            get
            {
                return StaticPropInfo.MENU_PROPERTY;
            }
        }

        public static string MEANINGFULNAME
        {
            get
            {
                return "Eigenschaften";
            }
        }

        public override string GetMeaningfulName()
        {
            return MEANINGFULNAME;
        }

        public override StaticPropInfo GetMenuPropInfoType()
        {
            return MENUID;
        }

        /// <summary>
        /// Created once per instance and empty; being getter-only, the list can be filled but never
        /// replaced.
        /// </summary>
        public override List<SCPropertyDescriptor> PropertyDescriptors { get; } = new List<SCPropertyDescriptor>();

        /// <summary>
        /// One entry per view type; what the four flags mean is fixed by the ViewProperty
        /// constructor.
        /// </summary>
        public static readonly List<ViewProperty> VIEWPROPERTIES = new List<ViewProperty>()
        {
            new ViewProperty(ViewType.Grundriss, false, false, true, false),
            new ViewProperty(ViewType.Aufriss, false, false, true, false)
        };


        public SCDummyPropertiesView() { }



    }
}
