/*
 * Describes the Stiege dummy record, a placeable type shown only in the Grundriss view. Its static
 * members give its ids and display name, and the overrides return them. The constructor assembles
 * five property descriptors into a local list and assigns it once to the getter-only
 * PropertyDescriptors. The Bezeichnung descriptor's counter names the Gebäude descriptor, which
 * ties those two entries together by string.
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
    public class SCDummyStiegeRecord : Dummies.SCDummyBaseRecord, ISCPlaceableDummyRecord, Dummies.ISCDummyRecord
    {
        /// <summary>
        /// There is no initializer, so this stays null until the last statement of the constructor
        /// assigns the built list.
        /// </summary>
        public override List<SCPropertyDescriptor> PropertyDescriptors { get; }

        public static StaticPropInfo STATICPROPINFO
        {
            get
            {
                return StaticPropInfo.DUMMY_STIEGE;
            }
        }
        public static StaticPropInfo MENUID
        {
            get
            {
                return StaticPropInfo.MENU_STIEGE;
            }
        }
        public static String MEANINGFULNAME
        {
            get
            {
                return "Stiege";
            }
        }
        /// <summary>
        /// A single Grundriss entry, with its first two flags true.
        /// </summary>
        public static readonly List<ViewProperty> VIEWPROPERTIES = new List<ViewProperty>()
        {
            new ViewProperty(ViewType.Grundriss, true, true, false, false)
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

        public SCDummyStiegeRecord() : base()
        {
            List<SCPropertyDescriptor> tmpPropertyDescriptors = new List<SCPropertyDescriptor>();


            // Building picker. Its initial value comes from FirstOfInitValue over REC_GEBAEUDE
            // records by Bezeichnung, and its fixed choices hold one SCValueDescriptor. Future
            // choices come from SCGebaeudeRecord items in Grundriss, with Bezeichnung as both name
            // and value. AllowEmpty lets it stay unset, unlike the building pickers of the
            // Stockwerk and Tür records.
            tmpPropertyDescriptors.Add(new SCPropertyDescriptor(null, StaticPropInfo.REC_STIEGE, "Gebäude",
                            new ObservableCollection<Appearance>() { new Appearance(AppearanceEnum.ON_PROPERTYVIEW)},
                                typeof(SCPicker), new SCPickerDummy(new FirstOfInitValue(StaticPropInfo.REC_GEBAEUDE, "Bezeichnung"))
                                { ChosenFrom = new ChosenFrom() {new SCValueDescriptor("", null)},
                                                        FuturePickedFrom = new FutureChosenFrom() {PropertyConnectors = new List<PropertyConnector>() { new SCViewTypeConnector(ViewType.Grundriss, typeof(SCGebaeudeRecord)) }, NameChooser="Bezeichnung", ValueChooser="Bezeichnung"}, AllowEmpty = true}) );

            // Shown in the property view and on the ground plan at SCPoint(0, 1), centred
            // horizontally on the owner and placed against its bottom. Its start value comes from
            // CountingInitValue with "ST", "COUNT" and "Gebäude"; the last string matches the
            // first descriptor's name, so renaming either one puts them out of step. It is flagged
            // IsUnique and InfluencesOtherRecords.
            tmpPropertyDescriptors.Add(new SCPropertyDescriptor(null, StaticPropInfo.REC_STIEGE, "Bezeichnung",
                            new ObservableCollection<Appearance>() { new Appearance(AppearanceEnum.ON_PROPERTYVIEW),
                                                                                new Appearance(AppearanceEnum.ON_GROUNDPLAN, new SCPoint(0, 1), new Positioning(){AlignmentX = ALIGNMENTX.CENTER, AlignmentY = ALIGNMENTY.PROP_BOTTOM, FromOwnerX = ALIGNMENTX.CENTER, FromOwnerY = ALIGNMENTY.BOTTOM}) },
                                typeof(String), new SCStringPropertyDummy(new CountingInitValue("ST", "COUNT", "Gebäude"))){InfluencesOtherRecords = true, IsUnique = true});

            tmpPropertyDescriptors.Add(new SCPropertyDescriptor(null, StaticPropInfo.REC_STIEGE, "Breite",
                            new ObservableCollection<Appearance>() { new Appearance(AppearanceEnum.ON_PROPERTYVIEW) },
                                typeof(SCSlideable), new SCSlideableDummy(5, 200, 1, new StandardInitValue(60))));

            tmpPropertyDescriptors.Add(new SCPropertyDescriptor(null, StaticPropInfo.REC_STIEGE, "Höhe",
                            new ObservableCollection<Appearance>() { new Appearance(AppearanceEnum.ON_PROPERTYVIEW) },
                                typeof(SCSlideable), new SCSlideableDummy(5, 200, 1, new StandardInitValue(40))));


            tmpPropertyDescriptors.Add(new SCPropertyDescriptor(null, StaticPropInfo.REC_STIEGE, "Rotation",
                                                                        new ObservableCollection<Appearance>() { new Appearance(AppearanceEnum.ON_PROPERTYVIEW) },
                                                                            typeof(SCSlideable), new SCSlideableDummy(0, 360, 1, new StandardInitValue(0))));


            PropertyDescriptors = tmpPropertyDescriptors;
        }


    }
}
