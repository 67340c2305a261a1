/*
 * Describes a dummy record entirely through fixed data: the views it belongs to, its property and
 * menu identifiers, and the property descriptors a record of this kind carries. The static
 * identifiers hide the base class's members with `new`, and the overrides hand the same values
 * back, so callers holding an SCDummyBaseRecord reach them too. All four descriptors are tagged
 * REC_VERBINDUNGSSTUECK and invisible, so none of them appears in a property view.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

using SketchChim.SCProperties;
using SketchChim.SCProperties.InitValues;
using SketchChim.SCViewData;
using SketchChim.Records.Dummies;


namespace SketchChim.Records
{
    public class SCDummyVerbindungsstueckRecord : SCDummyBaseRecord
    {
        /// <summary>
        /// Lists only the Aufriss view, with every flag false, so this record has no Grundriss
        /// entry.
        /// </summary>
        public static readonly List<ViewProperty> VIEWPROPERTIES = new List<ViewProperty>
        {
            new ViewProperty(ViewType.Aufriss, false, false, false, false),
        };

        /// <summary>
        /// Static members cannot be overridden, so this `new` member is only seen through the
        /// derived type; GetDummyPropInfoType returns it for callers using a base reference.
        /// </summary>
        public static new StaticPropInfo STATICPROPINFO { get { return StaticPropInfo.DUMMY_VERBINDUNGSSTUECK; } }
        public static new StaticPropInfo MENUID { get { return StaticPropInfo.MENU_VERBINDUNGSSTUECK; } }
        /// <summary>
        /// Built by an instance initializer, so each record gets its own list. Id has no dummy
        /// default, IsNew defaults to false, and Feuerstätte is a picker filled from
        /// SCFeuerstaetteRecord instances in the Aufriss view, using Bezeichnung as both shown name
        /// and stored value and refusing an empty choice.
        /// </summary>
        public override List<SCPropertyDescriptor> PropertyDescriptors { get; } = new List<SCPropertyDescriptor>
        {
            new SCPropertyDescriptor(null, StaticPropInfo.REC_VERBINDUNGSSTUECK, "Id", new ObservableCollection<Appearance>{ new Appearance(AppearanceEnum.INVISIBLE) },
                typeof(int?), null),

            new SCPropertyDescriptor(null, StaticPropInfo.REC_VERBINDUNGSSTUECK, "IsNew", new ObservableCollection<Appearance>{new Appearance(AppearanceEnum.INVISIBLE) },
                typeof(bool?), new SCBoolPropertyDummy(false)),

            new SCPropertyDescriptor(null, StaticPropInfo.REC_VERBINDUNGSSTUECK, "Feuerstätte",
                new ObservableCollection<Appearance>{new Appearance(AppearanceEnum.INVISIBLE)}, typeof(SCPicker),
                new SCPickerDummy(new StandardInitValue(""))
                {
                    ChosenFrom = new ChosenFrom(),
                    FuturePickedFrom = new FutureChosenFrom
                    {
                        PropertyConnectors = new List<PropertyConnector>{
                            new SCViewTypeConnector(ViewType.Aufriss, typeof(SCFeuerstaetteRecord))
                        },
                        NameChooser = "Bezeichnung",
                        ValueChooser = "Bezeichnung"
                    },
                    AllowEmpty = false
                }),
            new SCPropertyDescriptor(null, StaticPropInfo.REC_VERBINDUNGSSTUECK, "Brennstoffart",
                new ObservableCollection<Appearance>{new Appearance(AppearanceEnum.INVISIBLE)}, typeof(SCSharedProperty),
                new SCSharedPropertyDummy(new StandardInitValue(""))
            ),
        };
        /// <summary>
        /// Returns the static identifier so the static and virtual routes agree.
        /// </summary>
        public override StaticPropInfo GetDummyPropInfoType()
        {
            return STATICPROPINFO;
        }
        public static string MEANINGFULNAME { get { return "Verbindungsstück"; } }
        public override string GetMeaningfulName()
        {
            return MEANINGFULNAME;
        }
        /// <summary>
        /// Returns MENUID, the menu entry identifier, which is kept separate from the dummy
        /// identifier.
        /// </summary>
        public override StaticPropInfo GetMenuPropInfoType()
        {
            return MENUID;
        }
    }
}
