/*
 * Defines the placeholder record type shown as "Rauchfanggruppe", whose content is a fixed set of
 * property descriptors and view settings rather than behaviour. Both constructors build the same
 * seven descriptors: two hidden bookkeeping fields, a building picker tied to SCGebaeudeRecord
 * with its hidden id reference, a counted label drawn on the ground plan, a minimise flag and a
 * rotation slider. Static members hold the record's type id, menu id and display name. The three
 * overrides return those same statics, so code holding only a base-class reference gets the values
 * the statics give.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using SketchChim.Interfaces.ISCRecords;
using SketchChim.Records.Dummies;
using SketchChim.SCDrawables;
using SketchChim.SCProperties;
using SketchChim.SCViewData;
using SharedChim;

namespace SketchChim.Records
{
    /// <summary>
    /// A placeable dummy record that only declares which properties a chimney-group record has and
    /// how they appear; the SCDummyBaseRecord constructors receive either the given initial
    /// properties or nothing.
    /// </summary>
    public class SCDummyRauchfangGruppeRecord : SCDummyBaseRecord, ISCPlaceableDummyRecord
    {
        /// <summary>
        /// Get-only, so it is assigned just in the constructors; each instance gets its own new
        /// list, and list order follows the order the descriptors are written.
        /// </summary>
        public override List<SCPropertyDescriptor> PropertyDescriptors { get; }
        /// <summary>
        /// Static and shared by every instance: one entry for the ground-plan view with its first
        /// two flags set, and one for the PDF view with all four flags cleared.
        /// </summary>
        readonly public static List<ViewProperty> VIEWPROPERTIES = new List<ViewProperty>()
        { new ViewProperty(ViewType.Grundriss, true, true, false, false),
          new ViewProperty(ViewType.PDF, false, false, false, false) };

        /// <summary>
        /// Identifies this dummy type; the instance override GetDummyPropInfoType returns this same
        /// value.
        /// </summary>
        public static StaticPropInfo STATICPROPINFO { get { return StaticPropInfo.DUMMY_RAUCHFANGGRUPPE; } }
        public static string MEANINGFULNAME { get { return ("Rauchfanggruppe"); } }
        /// <summary>
        /// Menu identifier, distinct from the record identifier used in every descriptor below
        /// (REC_RAUCHFANGGRUPPE).
        /// </summary>
        public static StaticPropInfo MENUID { get { return StaticPropInfo.MENU_RAUCHFANGGRUPPE; } }


        //Constructor
        public SCDummyRauchfangGruppeRecord(List<SketchChim.SCProperties.SCProperty> initProps) : base(initProps)
        {
            // Seven descriptors: Id and IsNew are invisible, with IsNew defaulting to false. The
            // Gebäude picker offers SCGebaeudeRecord entries by Bezeichnung and does not allow an
            // empty choice. GebaeudeId names "Gebäude", the picker's display name, and stays
            // hidden. Bezeichnung starts from a counting initial value built from "RG", "COUNT"
            // and "Gebäude", and is drawn on the ground plan 5 units off, centred on its owner's
            // bottom. It is flagged as influencing other records. Rotation slides from 0 to 360 in
            // steps of 1, starting at 0.
            PropertyDescriptors = new List<SCPropertyDescriptor>()
            {
                new SCPropertyDescriptor(null ,  StaticPropInfo.REC_RAUCHFANGGRUPPE, "Id",
                        new ObservableCollection<Appearance>(){new Appearance(AppearanceEnum.INVISIBLE)}, typeof(int?)),
                new SCPropertyDescriptor(null,  StaticPropInfo.REC_RAUCHFANGGRUPPE, "IsNew",
                        new ObservableCollection<Appearance>(){new Appearance(AppearanceEnum.INVISIBLE)}, typeof(bool?),
                        new SCBoolPropertyDummy(false)),
                new SCPropertyDescriptor(null,  StaticPropInfo.REC_RAUCHFANGGRUPPE, new SCName("Gebäude","Gebaeude"),
                        new ObservableCollection<Appearance>(){new Appearance(AppearanceEnum.ON_PDF), new Appearance(AppearanceEnum.INVISIBLE)}, typeof(SCPicker),
                        new SCPickerDummy()
                        {
                            ChosenFrom = new ChosenFrom(),
                            FuturePickedFrom = new FutureChosenFrom() {
                                                        PropertyConnectors = new List<PropertyConnector>() {new SCViewTypeConnector(null,typeof(SCGebaeudeRecord))},
                                                        NameChooser = "Bezeichnung", ValueChooser = "Bezeichnung"},
                            AllowEmpty = false
                        } ),
                new SCPropertyDescriptor(null,  StaticPropInfo.REC_RAUCHFANGGRUPPE, "GebaeudeId",
                        new ObservableCollection<Appearance>(){new Appearance(AppearanceEnum.INVISIBLE)}, typeof(SCRefIDForPicker), 
                        new SCRefIDForPickerDummy("Gebäude" , null, "Bezeichnung")),
                new SCPropertyDescriptor(null,  StaticPropInfo.REC_RAUCHFANGGRUPPE, "Bezeichnung",
                        new ObservableCollection<Appearance>(){new Appearance(AppearanceEnum.ON_PROPERTYVIEW),
                                                               new Appearance(AppearanceEnum.ON_GROUNDPLAN, new SCPoint(0f,5f),
                                                                              new Positioning(){AlignmentX = ALIGNMENTX.CENTER, AlignmentY = ALIGNMENTY.PROP_BOTTOM,
                                                                                               FromOwnerX = ALIGNMENTX.CENTER, FromOwnerY = ALIGNMENTY.BOTTOM})}, typeof(string),
                        new SCStringPropertyDummy(new CountingInitValue("RG", "COUNT", "Gebäude"))){InfluencesOtherRecords = true},
                new SCPropertyDescriptor(null,  StaticPropInfo.REC_RAUCHFANGGRUPPE, "Minimieren",
                        new ObservableCollection<Appearance>(){ new Appearance(AppearanceEnum.ON_PROPERTYVIEW)}, typeof(Boolean),
                        new SCBoolPropertyDummy(false)),
                new SCPropertyDescriptor(null,  StaticPropInfo.REC_RAUCHFANGGRUPPE, "Rotation",
                        new ObservableCollection<Appearance>(){ new Appearance(AppearanceEnum.ON_PROPERTYVIEW)}, typeof(SCSlideable),
                        new SCSlideableDummy(0f, 360f, 1f, new SketchChim.SCProperties.InitValues.StandardInitValue(0))),
            };
        }

        //Constructor
        public SCDummyRauchfangGruppeRecord() : base()
        {
            // Builds exactly the same list as the constructor taking initProps, so any change to
            // one descriptor must be made in both lists or the two construction paths will
            // describe different records.
            PropertyDescriptors = new List<SCPropertyDescriptor>()
            {
                new SCPropertyDescriptor(null,  StaticPropInfo.REC_RAUCHFANGGRUPPE, "Id",
                        new ObservableCollection<Appearance>(){new Appearance(AppearanceEnum.INVISIBLE)}, typeof(int?)),
                new SCPropertyDescriptor(null,  StaticPropInfo.REC_RAUCHFANGGRUPPE, "IsNew",
                        new ObservableCollection<Appearance>(){new Appearance(AppearanceEnum.INVISIBLE)}, typeof(bool?),
                        new SCBoolPropertyDummy(false)),
                new SCPropertyDescriptor(null,  StaticPropInfo.REC_RAUCHFANGGRUPPE, new SCName("Gebäude","Gebaeude"),
                        new ObservableCollection<Appearance>(){new Appearance(AppearanceEnum.ON_PDF), new Appearance(AppearanceEnum.INVISIBLE)}, typeof(SCPicker),
                        new SCPickerDummy() 
                        { 
                            ChosenFrom = new ChosenFrom(),
                            FuturePickedFrom = new FutureChosenFrom() {
                                                        PropertyConnectors = new List<PropertyConnector>() {new SCViewTypeConnector(null,typeof(SCGebaeudeRecord))},
                                                        NameChooser = "Bezeichnung", ValueChooser = "Bezeichnung"},
                            AllowEmpty = false
                        }),
                new SCPropertyDescriptor(null,  StaticPropInfo.REC_RAUCHFANGGRUPPE, "GebaeudeId",
                        new ObservableCollection<Appearance>(){new Appearance(AppearanceEnum.INVISIBLE)}, typeof(SCRefIDForPicker), 
                        new SCRefIDForPickerDummy("Gebäude" , null, "Bezeichnung")),
                new SCPropertyDescriptor(null,  StaticPropInfo.REC_RAUCHFANGGRUPPE, "Bezeichnung",
                        new ObservableCollection<Appearance>(){new Appearance(AppearanceEnum.ON_PROPERTYVIEW),
                                                               new Appearance(AppearanceEnum.ON_GROUNDPLAN, new SCPoint(0f,5f),
                                                                              new Positioning(){AlignmentX = ALIGNMENTX.CENTER, AlignmentY = ALIGNMENTY.PROP_BOTTOM,
                                                                                               FromOwnerX = ALIGNMENTX.CENTER, FromOwnerY = ALIGNMENTY.BOTTOM})}, typeof(string),
                        new SCStringPropertyDummy(new CountingInitValue("RG", "COUNT", "Gebäude"))){InfluencesOtherRecords = true},
                new SCPropertyDescriptor(null,  StaticPropInfo.REC_RAUCHFANGGRUPPE, "Minimieren",
                        new ObservableCollection<Appearance>(){ new Appearance(AppearanceEnum.ON_PROPERTYVIEW)}, typeof(Boolean),
                        new SCBoolPropertyDummy(false)),
                new SCPropertyDescriptor(null,  StaticPropInfo.REC_RAUCHFANGGRUPPE, "Rotation",
                        new ObservableCollection<Appearance>(){ new Appearance(AppearanceEnum.ON_PROPERTYVIEW)}, typeof(SCSlideable),
                        new SCSlideableDummy(0f, 360f, 1f, new SketchChim.SCProperties.InitValues.StandardInitValue(0))),
            };
        }

        /// <summary>
        /// Returns the static display name, so the instance and static access always agree.
        /// </summary>
        public override string GetMeaningfulName()
        {
            return MEANINGFULNAME;
        }

        /// <summary>
        /// Exposes STATICPROPINFO through the base-class contract.
        /// </summary>
        public override StaticPropInfo GetDummyPropInfoType()
        {
            return STATICPROPINFO;
        }

        /// <summary>
        /// Exposes MENUID through the base-class contract.
        /// </summary>
        public override StaticPropInfo GetMenuPropInfoType()
        {
            return MENUID;
        }
    }
}
