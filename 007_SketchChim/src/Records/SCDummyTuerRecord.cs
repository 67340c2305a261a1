/*
 * Describes the Tür dummy record type, whose static ids are the ENTRY members of StaticPropInfo
 * rather than ones named like the class. Its static members give its ids, display name and a
 * single Grundriss view setting, and the overrides return them. The constructor builds two
 * descriptors into a local list and assigns it once to the getter-only PropertyDescriptors.
 */
using System;
using System.Collections.Generic;
using SketchChim.SCDrawables;
using SketchChim.SCProperties;
using SketchChim.Interfaces;
using System.Collections.ObjectModel;
using static SketchChim.SCProperties.SCPropertiesConfiguration;
using SketchChim.Records.Dummies;
using SketchChim.SCProperties.InitValues;
using SketchChim.SCViewData;
using SketchChim.Interfaces.ISCRecords;

namespace SketchChim.Records
{
    public class SCDummyTuerRecord : Dummies.SCDummyBaseRecord
    {
        /// <summary>
        /// This stays null until the constructor's final assignment.
        /// </summary>
        public override List<SCPropertyDescriptor> PropertyDescriptors { get; }

        public static StaticPropInfo STATICPROPINFO
        {
            get
            {
                return StaticPropInfo.DUMMY_ENTRY;
            }
        }
        public static StaticPropInfo MENUID
        {
            get
            {
                return StaticPropInfo.MENU_ENTRY;
            }
        }
        public static String MEANINGFULNAME
        {
            get
            {
                return "Tür";
            }
        }
        public static readonly List<ViewProperty> VIEWPROPERTIES = new List<ViewProperty>()
        {
            new ViewProperty(ViewType.Grundriss, true, false, false, false)
        };

        public override String GetMeaningfulName()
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

        public SCDummyTuerRecord() : base()
        {
            List<SCPropertyDescriptor> tmpPropertyDescriptors = new List<SCPropertyDescriptor>();




            // The label appears in the property view and on the ground plan at SCPoint(0, 5), with
            // the same centred, bottom-based positioning the Stiege label uses at SCPoint(0, 1).
            // It starts from a fixed string dummy instead of a counter, and it sets IsUnique
            // without InfluencesOtherRecords.
            tmpPropertyDescriptors.Add(new SCPropertyDescriptor(null, StaticPropInfo.REC_ENTRY, "Bezeichnung",
                            new ObservableCollection<Appearance>() { new Appearance(AppearanceEnum.ON_PROPERTYVIEW),
                                                                                new Appearance(AppearanceEnum.ON_GROUNDPLAN, new SCPoint(0, 5), new Positioning(){AlignmentX = ALIGNMENTX.CENTER, AlignmentY = ALIGNMENTY.PROP_BOTTOM, FromOwnerX = ALIGNMENTX.CENTER, FromOwnerY = ALIGNMENTY.BOTTOM}) },
                                typeof(String), new SCStringPropertyDummy("")){IsUnique=true});

            // Hidden building picker with no fixed choices. It reads SCGebaeudeRecord items by
            // Bezeichnung through a connector with a null view type, and AllowEmpty is false,
            // matching the Stockwerk record's Gebäude picker.
            tmpPropertyDescriptors.Add(new SCPropertyDescriptor(null, StaticPropInfo.REC_ENTRY, new SCName("Gebäude", "Gebaeude"),
                            new ObservableCollection<Appearance>() { new Appearance(AppearanceEnum.INVISIBLE) },
                                typeof(SCPicker),                                     new SCPickerDummy()
                                    { ChosenFrom = new ChosenFrom(),
                                        FuturePickedFrom = new FutureChosenFrom()
                                        { PropertyConnectors = new List<PropertyConnector>()
                                                {new SCViewTypeConnector(null, typeof(SCGebaeudeRecord)){ } },
                                            NameChooser="Bezeichnung", ValueChooser="Bezeichnung"},
                                                AllowEmpty = false}));

            PropertyDescriptors = tmpPropertyDescriptors;
        }


    }
}
