/*
 * Describes the Stockwerk dummy record, a placeable type shown only in the Aufriss view. Its
 * static members expose its ids and name, and the overrides return them. The constructor builds
 * eight descriptors into a local list and assigns it once to the getter-only PropertyDescriptors.
 * Six of them are INVISIBLE fields; only Bezeichnung and Typ appear in the property view, and two
 * entries refer to the Gebäude descriptor by name.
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
using SketchChim.Records;
using SketchChim.SCViewData;
using SketchChim.Interfaces.ISCRecords;

namespace SketchChim.Records
{
    public class SCDummyStockwerkRecord : Dummies.SCDummyBaseRecord, ISCPlaceableDummyRecord, Dummies.ISCDummyRecord
    {
        /// <summary>
        /// This is null until the last statement of the constructor assigns the built list.
        /// </summary>
        public override List<SCPropertyDescriptor> PropertyDescriptors { get; }
        public static String MEANINGFULNAME
        {
            get
            {
                return "Stockwerk";
            }
        }

        public static StaticPropInfo STATICPROPINFO
        {
            get
            {
                return StaticPropInfo.DUMMY_STOCKWERK;
            }
        }
        public static StaticPropInfo MENUID
        {
            get
            {
                return StaticPropInfo.MENU_STOCKWERK;
            }
        }
        /// <summary>
        /// One Aufriss entry, with only its second flag true.
        /// </summary>
        public static readonly List<ViewProperty> VIEWPROPERTIES = new List<ViewProperty>()
        {
            new ViewProperty(ViewType.Aufriss, false, true, false, false)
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

        public SCDummyStockwerkRecord() : base()
        {
            List<SCPropertyDescriptor> tmpPropertyDescriptors = new List<SCPropertyDescriptor>();

            // Id has no dummy and passes null as its last argument, like the Sketch record's Id.
            tmpPropertyDescriptors.Add(new SCPropertyDescriptor(null, StaticPropInfo.REC_STOCKWERK, "Id",
                            new ObservableCollection<Appearance>() { new Appearance(AppearanceEnum.INVISIBLE)},
                                typeof(int?), null, null));

            // A nullable bool whose dummy holds false as its starting value.
            tmpPropertyDescriptors.Add(new SCPropertyDescriptor(null, StaticPropInfo.REC_STOCKWERK, "IsNew",
                            new ObservableCollection<Appearance>() { new Appearance(AppearanceEnum.INVISIBLE)},
                                typeof(bool?), new SCBoolPropertyDummy(false),
                                null));

            // Hidden picker for the owning object. It has no fixed choices and draws future
            // choices from SCObjektRecord through a connector whose view type is null. It uses
            // Nummer as both name and value, and AllowEmpty is false.
            tmpPropertyDescriptors.Add(new SCPropertyDescriptor(null, StaticPropInfo.REC_STOCKWERK, "Objekt",
                                                        new ObservableCollection<Appearance>() { new Appearance(AppearanceEnum.INVISIBLE) },
                                                            typeof(SCPicker),                                                                 new SCPickerDummy()
                                                                { ChosenFrom = new ChosenFrom(),
                                                                    FuturePickedFrom = new FutureChosenFrom()
                                                                    { PropertyConnectors = new List<PropertyConnector>()
                                                                                {new SCViewTypeConnector(null, typeof(SCObjektRecord)){ } },
                                                                        NameChooser="Nummer", ValueChooser="Nummer"},
                                                                            AllowEmpty = false}));

            // Hidden building picker that reads SCGebaeudeRecord items by Bezeichnung, with
            // AllowEmpty false. Unlike the Stiege record's Gebäude picker, it names no view and
            // sets no initial value. SCName pairs the displayed "Gebäude" with "Gebaeude".
            tmpPropertyDescriptors.Add(new SCPropertyDescriptor(null, StaticPropInfo.REC_STOCKWERK, new SCName("Gebäude", "Gebaeude"),
                            new ObservableCollection<Appearance>() { new Appearance(AppearanceEnum.INVISIBLE) },
                                typeof(SCPicker),                                     new SCPickerDummy()
                                    { ChosenFrom = new ChosenFrom(),
                                        FuturePickedFrom = new FutureChosenFrom()
                                        { PropertyConnectors = new List<PropertyConnector>()
                                                {new SCViewTypeConnector(null, typeof(SCGebaeudeRecord)){ } },
                                            NameChooser="Bezeichnung", ValueChooser="Bezeichnung"},
                                                AllowEmpty = false}));

            // Hidden nullable integer shown as Reihenfolge and paired with Lfdnr, with an integer
            // dummy that starts at 0.
            tmpPropertyDescriptors.Add(new SCPropertyDescriptor(null, StaticPropInfo.REC_STOCKWERK, new SCName("Reihenfolge", "Lfdnr"),
                                new ObservableCollection<Appearance>() { new Appearance(AppearanceEnum.INVISIBLE) },
                                    typeof(int?), new SCIntPropertyDummy(0)));

            // Its dummy names the "Gebäude" descriptor and the "Bezeichnung" chooser used by that
            // picker, so GebaeudeId depends on both strings; renaming either one breaks the match.
            tmpPropertyDescriptors.Add(new SCPropertyDescriptor(null, StaticPropInfo.REC_STOCKWERK, "GebaeudeId",
                            new ObservableCollection<Appearance>() { new Appearance(AppearanceEnum.INVISIBLE) },
                                typeof(SCRefIDForPicker), new SCRefIDForPickerDummy("Gebäude", null,"Bezeichnung")));

            // Visible in the property view and in the front view at SCPoint(-15, 0), with
            // AlignmentX RIGHT set against FromOwnerX LEFT and both vertical settings at the
            // middle. CountingInitValue takes "SW", "COUNTSTOCKWERKE" and "Gebäude"; the last
            // string matches the Gebäude descriptor above. IsUnique and InfluencesOtherRecords are
            // set as on the Stiege label.
            tmpPropertyDescriptors.Add(new SCPropertyDescriptor(null, StaticPropInfo.REC_STOCKWERK, "Bezeichnung",
                            new ObservableCollection<Appearance>() { new Appearance(AppearanceEnum.ON_PROPERTYVIEW),
                                                                                         new Appearance(AppearanceEnum.ON_FRONTVIEW, new SCPoint(-15, 0), new Positioning(){AlignmentX = ALIGNMENTX.RIGHT, AlignmentY = ALIGNMENTY.PROP_MIDDLE, FromOwnerX = ALIGNMENTX.LEFT, FromOwnerY = ALIGNMENTY.MIDDLE}) },
                                typeof(String), new SCStringPropertyDummy(new CountingInitValue("SW", "COUNTSTOCKWERKE", "Gebäude"))){InfluencesOtherRecords = true, IsUnique = true});

            // Typ is a picker over six fixed SCValueDescriptor choices. Unlike the other pickers
            // in this list, it sets neither FuturePickedFrom nor AllowEmpty.
            tmpPropertyDescriptors.Add(new SCPropertyDescriptor(null, StaticPropInfo.REC_STOCKWERK, "Typ",
                        new ObservableCollection<Appearance>() { new Appearance(AppearanceEnum.ON_PROPERTYVIEW) },
                            typeof(SCPicker),                                 new SCPickerDummy() { ChosenFrom = new ChosenFrom() { new SCValueDescriptor("Standard"),
                                                                                    new SCValueDescriptor("Keller"),
                                                                                    new SCValueDescriptor("Spitzdach"),
                                                                                    new SCValueDescriptor("Flachdach"),
                                                                                    new SCValueDescriptor("Schrägdach"),
                                                                                    new SCValueDescriptor("über Dach") } }));

            PropertyDescriptors = tmpPropertyDescriptors;
        }



    }
}
