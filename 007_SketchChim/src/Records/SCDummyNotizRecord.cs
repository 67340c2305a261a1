/*
 * Defines a serializable dummy record that also implements ISCPlaceableDummyRecord and appears in
 * both Grundriss and Aufriss. Its constructor fills the read-only PropertyDescriptors with four
 * entries. The first is a unique counted name and the second a multiline text; both are drawn on
 * the ground plan and front view as well as the property view. The last two are a boolean "Zeige
 * ganze Notiz" and a "Gebäude" picker. The instance overrides return the static identity members
 * unchanged.
 */
using System;
using System.Collections.Generic;
using SketchChim.Interfaces.ISCRecords;
using SketchChim.SCProperties;
using SketchChim.SCProperties.InitValues;
using SketchChim.SCViewData;

namespace SketchChim.Records
{
    [Serializable]
    public class SCDummyNotizRecord : Dummies.SCDummyBaseRecord, ISCPlaceableDummyRecord
    {
        /// <summary>
        /// Both entries set the first two flags and point RecordMenu at MENU_NOTIZ, the same key
        /// MENUID returns, so change them together.
        /// </summary>
        public static readonly List<ViewProperty> VIEWPROPERTIES = new List<ViewProperty>
        {
            new ViewProperty(ViewType.Grundriss, true, true, false, false)
            {
                RecordMenu = StaticPropInfo.MENU_NOTIZ
            },
            new ViewProperty(ViewType.Aufriss, true, true, false, false)
            {
                RecordMenu = StaticPropInfo.MENU_NOTIZ
            },
        };
        /// <summary>
        /// Null until the constructor assigns the finished list at its end.
        /// </summary>
        public override List<SCPropertyDescriptor> PropertyDescriptors { get; }
        public static StaticPropInfo STATICPROPINFO
        {
            get
            {
                return StaticPropInfo.DUMMY_NOTIZ;
            }
        }

        public static StaticPropInfo MENUID
        {
            get
            {
                return StaticPropInfo.MENU_NOTIZ;
            }
        }

        public static string MEANINGFULNAME
        {
            get
            {
                return "Notiz";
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
        /// Adds the descriptors in a fixed order to a local list, then assigns it once.
        /// </summary>
        public SCDummyNotizRecord()
        {
            List<SCPropertyDescriptor> list = new List<SCPropertyDescriptor>();
            // The name starts from CountingInitValue("N", "COUNT", "Gebäude") and IsUnique is set.
            // On the ground plan and front view it is drawn with an SCPoint offset of (0, 18). X
            // uses CENTER alignment both for itself and from the owner, and Y uses PROP_BOTTOM
            // against the owner's BOTTOM.
            list.Add(new SCPropertyDescriptor(null,
                  StaticPropInfo.REC_NOTIZ,
                  "Bezeichnung",
                  new System.Collections.ObjectModel.ObservableCollection<Appearance>
                  {
                      new Appearance(AppearanceEnum.ON_PROPERTYVIEW),
                      new Appearance(AppearanceEnum.ON_GROUNDPLAN, new SCDrawables.SCPoint(0, 18), new Positioning()
                      {
                          AlignmentX = ALIGNMENTX.CENTER,
                          AlignmentY = ALIGNMENTY.PROP_BOTTOM,
                          FromOwnerX = ALIGNMENTX.CENTER,
                          FromOwnerY = ALIGNMENTY.BOTTOM
                      }),
                      new Appearance(AppearanceEnum.ON_FRONTVIEW, new SCDrawables.SCPoint(0, 18), new Positioning()
                      {
                          AlignmentX = ALIGNMENTX.CENTER,
                          AlignmentY = ALIGNMENTY.PROP_BOTTOM,
                          FromOwnerX = ALIGNMENTX.CENTER,
                          FromOwnerY = ALIGNMENTY.BOTTOM
                      })
                  },
                  typeof(string), new SCStringPropertyDummy(new CountingInitValue("N", "COUNT", "Gebäude"))) { IsUnique = true });

            // Uses the same offset and Positioning as the name but marks every appearance
            // Multiline, so all three views are set up for multi-line text. It starts as an empty
            // string.
            list.Add(new SCPropertyDescriptor(null,
                StaticPropInfo.REC_NOTIZ,
                "Text",
                 new System.Collections.ObjectModel.ObservableCollection<Appearance>
                 {
                    new Appearance(AppearanceEnum.ON_PROPERTYVIEW)
                    {
                        Multiline =true
                    },
                    new Appearance(AppearanceEnum.ON_GROUNDPLAN, new SCDrawables.SCPoint(0, 18), new Positioning()
                    {
                        AlignmentX = ALIGNMENTX.CENTER,
                        AlignmentY = ALIGNMENTY.PROP_BOTTOM,
                        FromOwnerX = ALIGNMENTX.CENTER,
                        FromOwnerY = ALIGNMENTY.BOTTOM
                    }){Multiline = true},
                    new Appearance(AppearanceEnum.ON_FRONTVIEW, new SCDrawables.SCPoint(0, 18), new Positioning()
                    {
                        AlignmentX = ALIGNMENTX.CENTER,
                        AlignmentY = ALIGNMENTY.PROP_BOTTOM,
                        FromOwnerX = ALIGNMENTX.CENTER,
                        FromOwnerY = ALIGNMENTY.BOTTOM
                    }){Multiline = true}
          },
                typeof(string), new SCStringPropertyDummy("")));

            // Plain boolean shown on the property view only, false by default.
            list.Add(new SCPropertyDescriptor(null,
                StaticPropInfo.REC_NOTIZ,
                "Zeige ganze Notiz",
                new System.Collections.ObjectModel.ObservableCollection<Appearance>
                {
                    new Appearance(AppearanceEnum.ON_PROPERTYVIEW),
                },
                typeof(bool), new SCBoolPropertyDummy(false)));

            // Picker with the two names "Gebäude" and "Gebaeude". It is seeded with one ChosenFrom
            // entry of empty string and null value, plus a FirstOfInitValue over REC_GEBAEUDE and
            // "Bezeichnung". Choices come from SCGebaeudeRecord records through a Grundriss
            // connector. AllowEmpty is true here, whereas the "Rauchfang" picker sets it false.
            list.Add(new SCPropertyDescriptor(null,
                  StaticPropInfo.REC_NOTIZ,
                  new SCName("Gebäude", "Gebaeude"),
                  new System.Collections.ObjectModel.ObservableCollection<Appearance>
                  {
                      new Appearance(AppearanceEnum.ON_PROPERTYVIEW),
                  },
                  typeof(SCPicker),
                  new SCPickerDummy(new FirstOfInitValue(StaticPropInfo.REC_GEBAEUDE, "Bezeichnung"))
                  {
                      ChosenFrom = new ChosenFrom() { new SCValueDescriptor("", null) },
                      FuturePickedFrom = new FutureChosenFrom
                      {
                          NameChooser = "Bezeichnung",
                          ValueChooser = "Bezeichnung",
                          PropertyConnectors = new List<PropertyConnector>
                          {
                              new SCViewTypeConnector
                              (
                                  ViewType.Grundriss,
                                  typeof(SCGebaeudeRecord)
                              )
                          }
                      },
                      AllowEmpty = true
                  }));

            PropertyDescriptors = list;
        }
    }
}
