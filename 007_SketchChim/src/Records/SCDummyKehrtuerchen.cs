/*
 * Defines a serializable dummy record for the Aufriss view that links SCRauchfangRecord,
 * SCGebaeudeRecord and SCStockwerkRecord records through pickers. Its read-only
 * PropertyDescriptors is filled in the constructor, not by an initializer. The constructor adds
 * four descriptors in order. The first two are hidden: a "Rauchfang" picker and a "Gebäude" shared
 * property. The last two appear on the property view: a "Stockwerk" picker and a "Kehrtürchen"
 * shared property. The instance overrides return the static identity members unchanged.
 */
using SketchChim.SCProperties;
using SketchChim.SCProperties.InitValues;
using SketchChim.SCViewData;
using SketchChim.Interfaces.ISCRecords;
using System;
using System.Collections.Generic;

namespace SketchChim.Records
{
    [Serializable]
    public class SCDummyKehrtuerchen : Dummies.SCDummyBaseRecord
    {
        /// <summary>
        /// The object initializer sets FixedInX on the single Aufriss entry after the constructor's
        /// four flags, of which only the second is true.
        /// </summary>
        public static readonly List<ViewProperty> VIEWPROPERTIES = new List<ViewProperty>
        {
            new ViewProperty(ViewType.Aufriss, false, true, false, false)
            {
                FixedInX = true
            },
        };
        /// <summary>
        /// Get-only with no initializer, so it stays null until the constructor assigns it at its
        /// end.
        /// </summary>
        public override List<SCProperties.SCPropertyDescriptor> PropertyDescriptors { get; }
        public static StaticPropInfo STATICPROPINFO
        {
            get
            {
                return StaticPropInfo.DUMMY_KEHRTUERCHEN;
            }
        }

        public static StaticPropInfo MENUID
        {
            get
            {
                return StaticPropInfo.MENU_KEHRTUERCHEN;
            }
        }

        public static string MEANINGFULNAME
        {
            get
            {
                return "Kehrtürchen";
            }
        }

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

        /// <summary>
        /// Builds the list locally and publishes it only after all four entries are added.
        /// </summary>
        public SCDummyKehrtuerchen()
        {
            List<SCPropertyDescriptor> list = new List<SCPropertyDescriptor>();
            // Hidden "Rauchfang" picker. ChosenFrom starts empty, and choices come from
            // SCRauchfangRecord records in the Aufriss view, with "Bezeichnung" used as both name
            // and value chooser. AllowEmpty is false and the descriptor is marked IsUnique.
            list.Add(new SCPropertyDescriptor(null,
                  StaticPropInfo.REC_KEHRTUERCHEN,
                  "Rauchfang",
                  new System.Collections.ObjectModel.ObservableCollection<Appearance>
                  {
                      new Appearance(AppearanceEnum.INVISIBLE),
                  },
                  typeof(SCPicker),
                  new SCPickerDummy
                  {
                      ChosenFrom = new ChosenFrom() { },
                      FuturePickedFrom = new FutureChosenFrom()
                      {
                          NameChooser = "Bezeichnung",
                          ValueChooser = "Bezeichnung",
                          PropertyConnectors = new List<PropertyConnector>
                          {
                              new SCViewTypeConnector
                              (
                                  ViewType.Aufriss,
                                  typeof(SCRauchfangRecord)
                              )
                          }
                      },
                      AllowEmpty = false,
                  })
            { IsUnique = true });


            // Hidden shared property, starting as an empty string. Its name "Gebäude" is the same
            // string the Stockwerk picker's connectors use, so keep them in step when renaming.
            list.Add(new SCPropertyDescriptor(null,
                  StaticPropInfo.REC_KEHRTUERCHEN,
                  "Gebäude",
                  new System.Collections.ObjectModel.ObservableCollection<Appearance>
                  {
                      new Appearance(AppearanceEnum.INVISIBLE),
                  },
                  typeof(SCSharedProperty),
                  new SCSharedPropertyDummy(new StandardInitValue(""))));
            // SCName gives this descriptor two names, "Stockwerk" and "LageKehrtuer". ChosenFrom
            // is seeded with one entry whose string is empty and whose value is null. The initial
            // value comes from FirstOfInitValue over REC_STOCKWERK and "Bezeichnung". The two
            // Aufriss connectors combine SCGebaeudeRecord with the names "Gebäude" and
            // "Bezeichnung", and SCStockwerkRecord with the same two names in reverse order.
            list.Add(new SCPropertyDescriptor(null,
                StaticPropInfo.REC_KEHRTUERCHEN,
                new SCName("Stockwerk", "LageKehrtuer"),
                new System.Collections.ObjectModel.ObservableCollection<Appearance>
                {
                    new Appearance(AppearanceEnum.ON_PROPERTYVIEW),
                },
                typeof(SCPicker),
                new SCPickerDummy(new FirstOfInitValue(StaticPropInfo.REC_STOCKWERK, "Bezeichnung"))
                {
                    ChosenFrom = new ChosenFrom() { new SCValueDescriptor("", null) },
                    FuturePickedFrom = new FutureChosenFrom
                    {
                        NameChooser = "Bezeichnung",
                        ValueChooser = "Bezeichnung",
                        PropertyConnectors = new List<PropertyConnector>
                        {
                            new SCTypePropertyCombination(
                                "Gebäude",
                                typeof(SCGebaeudeRecord),
                                "Bezeichnung",
                                ViewType.Aufriss),
                            new SCTypePropertyCombination(
                                "Bezeichnung",
                                typeof(SCStockwerkRecord),
                                "Gebäude",
                                ViewType.Aufriss),
                        }
                    }
                }));

            // Visible "Kehrtürchen" shared property, starting as an empty string like the hidden
            // "Gebäude" entry.
            list.Add(new SCPropertyDescriptor(null,
                  StaticPropInfo.REC_KEHRTUERCHEN,
                  "Kehrtürchen",
                  new System.Collections.ObjectModel.ObservableCollection<Appearance>
                  {
                      new Appearance(AppearanceEnum.ON_PROPERTYVIEW),
                  },
                  typeof(SCSharedProperty),
                  new SCSharedPropertyDummy(new StandardInitValue(""))));

            PropertyDescriptors = list;
        }
    }
}
