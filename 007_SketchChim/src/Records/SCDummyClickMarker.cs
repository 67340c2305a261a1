/*
 * Defines the dummy record for the Klickmarkierung. It is listed in both the Grundriss and Aufriss
 * views, with the first flag set in each. The overrides return the static name and StaticPropInfo
 * ids unchanged. Its single property is an invisible picker whose future choices are
 * SCBaseDrawRecord instances in the Grundriss view, each named and valued by its Bezeichnung. That
 * picker may stay empty.
 */
using SketchChim.SCProperties;
using SketchChim.SCProperties.InitValues;
using System.Collections.Generic;
using SketchChim.SCViewData;
using SketchChim.SCDrawables;
using SketchChim.Records.Dummies;
using MhEntityFramework;

namespace SketchChim.Records
{
    public class SCDummyClickMarker : SCDummyBaseRecord
    {
        public static readonly List<ViewProperty> VIEWPROPERTIES = new List<ViewProperty>()
        {
            new ViewProperty(ViewType.Grundriss,true,false,false,false),
            new ViewProperty(ViewType.Aufriss,true,false,false,false)
        };

        public static string MEANINGFULNAME { get { return "Klickmarkierung"; } }
        public static StaticPropInfo MENUID { get { return StaticPropInfo.MENU_CLICKMARKER; } }
        public static StaticPropInfo STATICPROPINFO { get { return StaticPropInfo.DUMMY_CLICKMARKER; } }
        /// <summary>
        /// These fields are static and not readonly, so a change made anywhere applies to every
        /// click marker. As set here, OUTERCIRCLE (10) is larger than INNERCIRCLE (7).
        /// </summary>
        public static float OUTERCIRCLE = 10;
        public static float INNERCIRCLE = 7;

        public override StaticPropInfo GetDummyPropInfoType()
        {
            return SCDummyClickMarker.STATICPROPINFO;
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
        /// The picker starts from an empty StandardInitValue, and ChosenFrom holds one entry with
        /// an empty name. Because AllowEmpty is true, the reference can stay unset without that
        /// counting as a missing choice.
        /// </summary>
        public override List<SCPropertyDescriptor> PropertyDescriptors { get; } = new List<SCPropertyDescriptor>()
        {
            new SCPropertyDescriptor(default, StaticPropInfo.REC_CLICKMARKER, "Referenz",
                new System.Collections.ObjectModel.ObservableCollection<Appearance>
                {
                    new Appearance(AppearanceEnum.INVISIBLE)
                },
                typeof(SCPicker),
                new SCPickerDummy(new StandardInitValue(""))
                    {
                        ChosenFrom = new ChosenFrom { new SCValueDescriptor("", default) },
                        FuturePickedFrom = new FutureChosenFrom()
                        {
                            PropertyConnectors = new List<PropertyConnector>
                                {
                                    new SCViewTypeConnector(ViewType.Grundriss,typeof(SCBaseDrawRecord))
                                },
                            NameChooser = "Bezeichnung",
                            ValueChooser = "Bezeichnung",
                        },

                        AllowEmpty = true,
                    },
                default)
        };
    }
}
