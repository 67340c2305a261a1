/*
 * Dummy record for Dachfirst, shown only in the Grundriss view. Besides its name and
 * StaticPropInfo ids, it carries two hidden property descriptors. The first is a Bezeichnung
 * seeded by a CountingInitValue. The second is a required picker that links this record to an
 * SCGebaeudeRecord, choosing that record by its Bezeichnung. Only the first descriptor is flagged
 * IsUnique and InfluencesOtherRecords.
 */
using SketchChim.SCProperties;
using System.Collections.Generic;
using SketchChim.SCViewData;
using Xamarin.Forms;
using SketchChim.Interfaces;
using SketchChim.Records.Dummies;

namespace SketchChim.Records
{
    public class SCDummyDachfirstRecord : SCDummyBaseRecord
    {
        /// <summary>
        /// Only Grundriss is listed, so this dummy has no presence in the Aufriss view.
        /// </summary>
        public static readonly List<ViewProperty> VIEWPROPERTIES = new List<ViewProperty>()
        {
            new ViewProperty(ViewType.Grundriss,true,false,false,false)
        };

        public static StaticPropInfo STATICPROPINFO { get { return StaticPropInfo.DUMMY_RIDGE; } }
        public static string MEANINGFULNAME { get { return "Dachfirst"; } }
        public static StaticPropInfo MENUID { get { return StaticPropInfo.MENU_RIDGE; } }


        public override StaticPropInfo GetDummyPropInfoType()
        {
            return STATICPROPINFO;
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
        /// The first descriptor gets its initial value from CountingInitValue, built with "DF",
        /// "COUNT" and "Gebäude". The second descriptor's SCViewTypeConnector passes a null view
        /// type, so its candidates are not limited to Grundriss. Its ChosenFrom starts empty, and
        /// AllowEmpty false means a Gebäude must be picked.
        /// </summary>
        public override List<SCPropertyDescriptor> PropertyDescriptors { get; } = new List<SCPropertyDescriptor>()
        {
            new SCPropertyDescriptor(default, StaticPropInfo.REC_RIDGE, "Bezeichnung",
                new System.Collections.ObjectModel.ObservableCollection<Appearance>
                {
                        new Appearance(AppearanceEnum.INVISIBLE)
                },
                typeof(string),
                new SCStringPropertyDummy(new CountingInitValue("DF","COUNT","Gebäude")) { },
                default)
                { InfluencesOtherRecords = true, IsUnique = true },

            new SCPropertyDescriptor(default, StaticPropInfo.REC_RIDGE, new SCName("Gebäude","Gebaeude"),
                new System.Collections.ObjectModel.ObservableCollection<Appearance>
                {
                    new Appearance(AppearanceEnum.INVISIBLE)
                },
                typeof(SCPicker),
                new SCPickerDummy
                {
                    ChosenFrom = new ChosenFrom(),
                    FuturePickedFrom =new FutureChosenFrom()
                        {
                            PropertyConnectors = new List<PropertyConnector>
                                {
                                    new SCViewTypeConnector(default(ViewType?),typeof(SCGebaeudeRecord))
                                },
                            NameChooser = "Bezeichnung",
                            ValueChooser = "Bezeichnung",

                        },

                    AllowEmpty = false,
                },
                default)
        };
    }
}
