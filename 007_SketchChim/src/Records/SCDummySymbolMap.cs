/*
 * Describes the symbol-map dummy record: three property-view buttons plus static identifiers and a
 * display name. The instance overrides return the static members, so callers holding only an
 * SCDummyBaseRecord get the same values as static access.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using SketchChim.Records.Dummies;
using SketchChim.SCProperties;
using SketchChim.SCProperties.InitValues;
using SketchChim.SCViewData;

namespace SketchChim.Records
{
    public class SCDummySymbolMap : SCDummyBaseRecord
    {
        /// <summary>
        /// All three descriptors use SCV_SYMBOLMAP and one ON_PROPERTYVIEW appearance; they differ
        /// only in label and in the StandardInitValue string each button dummy holds.
        /// </summary>
        public override List<SCPropertyDescriptor> PropertyDescriptors { get; } = new List<SCPropertyDescriptor>
        {
            new SCPropertyDescriptor(null, StaticPropInfo.SCV_SYMBOLMAP, "Symbol Hinzufügen",
                new ObservableCollection<Appearance>(new[] { new Appearance(AppearanceEnum.ON_PROPERTYVIEW) }),
                typeof(SCButton), new SCButtonDummy("Symbol Hinzufügen", new StandardInitValue("AddSelection"))),
            new SCPropertyDescriptor(null, StaticPropInfo.SCV_SYMBOLMAP, "Filter Hinzufügen",
                new ObservableCollection<Appearance>(new[] { new Appearance(AppearanceEnum.ON_PROPERTYVIEW) }),
                typeof(SCButton), new SCButtonDummy("Filter Hinzufügen", new StandardInitValue("AddFilter"))),
            new SCPropertyDescriptor(null, StaticPropInfo.SCV_SYMBOLMAP, "Zeitraffer Hinzufügen",
                new ObservableCollection<Appearance>(new[] { new Appearance(AppearanceEnum.ON_PROPERTYVIEW) }),
                typeof(SCButton), new SCButtonDummy("Zeitraffer Hinzufügen", new StandardInitValue("AddTime")))
        };


        /// <summary>
        /// Static, so one list is shared by every instance; it holds a single Überblick entry.
        /// </summary>
        public static readonly List<ViewProperty> VIEWPROPERTIES = new List<ViewProperty>()
        {
            new ViewProperty(ViewType.Überblick, false, false, false, false)
        };
        public static StaticPropInfo STATICPROPINFO => StaticPropInfo.DUMMY_SYMBOLMAP;
        public static StaticPropInfo MENUID => StaticPropInfo.MENU_SYMBOLMAP;
        
        public static string MEANINGFULNAME => "Symbol-Map";

        /// <summary>
        /// This and the two overrides below forward to the static members, so base-class lookups
        /// match static access.
        /// </summary>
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
    }
}
