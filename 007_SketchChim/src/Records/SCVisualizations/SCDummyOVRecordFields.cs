/*
 * Declares the dummy record named "Felder", which exists only in the Überblick view and carries no
 * property descriptors.
 */
using SketchChim.Records.Dummies;
using SketchChim.SCProperties;
using System.Collections.Generic;

namespace SketchChim.Records.SCVisualizations
{
    public class SCDummyOVRecordFields : SCDummyBaseRecord
    {
        public static string MEANINGFULNAME => "Felder";
        /// <summary>
        /// A single static list shared by every instance and caller, holding one Überblick entry.
        /// </summary>
        public static readonly List<SCViewData.ViewProperty> VIEWPROPERTIES = new() {
            new SCViewData.ViewProperty(SCViewData.ViewType.Überblick, true, false, false, false)
        };
        public override SCProperties.StaticPropInfo GetDummyPropInfoType()
        {
            return STATICPROPINFO;
        }

        /// <summary>
        /// These static members hide the base ones with new, and the instance overrides return
        /// them, so static and virtual lookups give the same ids.
        /// </summary>
        public static new StaticPropInfo STATICPROPINFO => StaticPropInfo.DUMMY_OVRECORDFIELDS;
        public static new StaticPropInfo MENUID => StaticPropInfo.MENU_OVRECORDFIELDS;

        public override string GetMeaningfulName()
        {
            return MEANINGFULNAME;
        }

        public override StaticPropInfo GetMenuPropInfoType()
        {
            return MENUID;
        }

        /// <summary>
        /// Each instance gets its own empty list, so this dummy describes no properties.
        /// </summary>
        public override List<SCPropertyDescriptor> PropertyDescriptors { get; } = new();

        public SCDummyOVRecordFields()
        {
        }
    }
}
