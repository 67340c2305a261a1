/*
 * Defines the dummy record for a Dachluke. Static members name its linked record type, its display
 * name and its menu entry, and instance overrides return those same values so code holding a
 * base-class reference can reach them. The constructor builds the property descriptors in a fixed
 * order: a Gebäude picker, a counted Bezeichnung, then Breite, Höhe and Rotation sliders. Each
 * descriptor is owned by REC_DACHLUKE. VIEWPROPERTIES is one static list shared by every instance.
 */
using SharedChim;
using SketchChim.SCDrawables;
using SketchChim.Interfaces;
using SketchChim.Interfaces.ISCRecords;
using SketchChim.Records;
using SketchChim.Records.Dummies;
using SketchChim.SCProperties;
using SketchChim.SCProperties.InitValues;
using SketchChim.SCViewData;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace SketchChim.Records
{
    public class SCDummyDachlukeRecord : SCDummyBaseRecord, ISCPlaceableDummyRecord
    {
        //Statische SPI-ID: wird genutzt um die Verknüpfung zum DummyRecord herzustellen
        public static StaticPropInfo STATICPROPINFO
        {
            get { return StaticPropInfo.DUMMY_DACHLUKE; }
        }
        //Statische Bedeutung wenn z.B. als Menüpunkt ausgewählt
        public static string MEANINGFULNAME { get { return "Dachluke"; } }
        //Statische SPI-ID des Menüpunktes
        public static StaticPropInfo MENUID
        {
            get { return StaticPropInfo.MENU_DACHLUKE; }
        }

        /*
         * nichtstatische Analoga der statischen Eigenschaften: notwendig wegen Basisklassenverweisen
         */
        public override List<SCPropertyDescriptor> PropertyDescriptors { get; }
        public override string GetMeaningfulName ()
        {
            return MEANINGFULNAME;
        }
        public override StaticPropInfo GetDummyPropInfoType ()
        {
            return STATICPROPINFO;
        }
        public override StaticPropInfo GetMenuPropInfoType ()
        {
            return MENUID;
        }

        /// <summary>
        /// Shared by all instances; readonly fixes only the reference, so changes to the list's
        /// contents affect every Dachluke dummy. It holds a single Grundriss entry.
        /// </summary>
        public static readonly List<ViewProperty> VIEWPROPERTIES = new List<ViewProperty>
        {
            new ViewProperty(ViewType.Grundriss, true, true, false, false)
        };

        public SCDummyDachlukeRecord()
        {
            // Descriptors are collected here and published at the end of the constructor, so their
            // order in PropertyDescriptors is the order of the Add calls below.
            var ppd = new List<SCPropertyDescriptor>();
            #region Gebaeude

            // The same variable pd is reused for every section. Each section assigns a fresh
            // descriptor before setting fields, so descriptors already added to ppd are not
            // altered.
            var pd = new SCPropertyDescriptor();

            pd.OwningSPI = StaticPropInfo.REC_DACHLUKE;
            pd.PropertyName = "Gebäude";
            pd.AppearanceList = new ObservableCollection<Appearance>
            {
                new Appearance(AppearanceEnum.ON_PROPERTYVIEW)
            };
            pd.PropType = typeof(SCPicker);
            // The initial value is taken from REC_GEBAEUDE using "Bezeichnung". Later choices come
            // from SCGebaeudeRecord instances in the Grundriss view, using Bezeichnung for both
            // the shown name and the stored value. AllowEmpty lets the field stay unset.
            pd.PropDummy = new SCPickerDummy(new FirstOfInitValue(StaticPropInfo.REC_GEBAEUDE, "Bezeichnung"))
            {
                ChosenFrom = new ChosenFrom
                {
                    new SCValueDescriptor("", null),
                },
                FuturePickedFrom = new FutureChosenFrom
                {
                    PropertyConnectors = new List<PropertyConnector>
                        {
                            new SCViewTypeConnector(ViewType.Grundriss, typeof(SCGebaeudeRecord)),
                        },
                    NameChooser = "Bezeichnung",   
                    ValueChooser = "Bezeichnung",
                },
                AllowEmpty = true,
            };
            pd.PreferredWidth = null;

            ppd.Add(pd);

            #endregion
            #region Bezeichnung
            pd = new SCPropertyDescriptor();

            pd.OwningSPI = StaticPropInfo.REC_DACHLUKE;
            pd.PropertyName = "Bezeichnung";
            // This descriptor, unlike the others, also appears on the ground plan. It is placed at
            // offset (0, 1), centred horizontally, and anchored to the owner's bottom edge.
            pd.AppearanceList = new ObservableCollection<Appearance>
            {
                new Appearance(AppearanceEnum.ON_PROPERTYVIEW),
                new Appearance(AppearanceEnum.ON_GROUNDPLAN,
                        new SCPoint(0, 1),
                        new Positioning
                        {
                            AlignmentX = ALIGNMENTX.CENTER,
                            AlignmentY = ALIGNMENTY.PROP_BOTTOM,
                            FromOwnerX = ALIGNMENTX.CENTER,
                            FromOwnerY = ALIGNMENTY.BOTTOM,
                        })
            };
            pd.PropType = typeof(string);
            // The third argument matches the PropertyName "Gebäude" of the first descriptor.
            // Renaming that property without updating this string breaks the link.
            pd.PropDummy = new SCStringPropertyDummy(new CountingInitValue("DL", "COUNT", "Gebäude"));
            pd.InfluencesOtherRecords = false;
            // Uniqueness applies only to this descriptor; the sliders below do not set it.
            pd.IsUnique = true;
            pd.PreferredWidth = null;

            ppd.Add(pd);

            #endregion
            #region Breite
            pd = new SCPropertyDescriptor();

            pd.OwningSPI = StaticPropInfo.REC_DACHLUKE;
            pd.PropertyName = "Breite";
            pd.AppearanceList = new ObservableCollection<Appearance>
            {
                new Appearance(AppearanceEnum.ON_PROPERTYVIEW)
            };
            pd.PropType = typeof(SCSlideable);
            // Breite and Höhe are built with identical arguments: 5, 200, 1 and a start value of
            // 50, which lies inside 5 to 200.
            pd.PropDummy = new SCSlideableDummy(5f, 200f, 1f, new StandardInitValue(50));
            pd.PreferredWidth = null;

            ppd.Add(pd);

            #endregion
            #region Hoehe
            pd = new SCPropertyDescriptor();

            pd.OwningSPI = StaticPropInfo.REC_DACHLUKE;
            pd.PropertyName = "Höhe";
            pd.AppearanceList = new ObservableCollection<Appearance>
            {
                new Appearance(AppearanceEnum.ON_PROPERTYVIEW)
            };
            pd.PropType = typeof(SCSlideable);
            pd.PropDummy = new SCSlideableDummy(5f, 200f, 1f, new StandardInitValue(50));
            pd.PreferredWidth = null;

            ppd.Add(pd);

            #endregion
            #region Rotation
            pd = new SCPropertyDescriptor();

            pd.OwningSPI = StaticPropInfo.REC_DACHLUKE;
            pd.PropertyName = "Rotation";
            pd.AppearanceList = new ObservableCollection<Appearance>
            {
                new Appearance(AppearanceEnum.ON_PROPERTYVIEW)
            };
            pd.PropType = typeof(SCSlideable);
            // Rotation takes arguments 0, 360 and 1, starting at 0.
            pd.PropDummy = new SCSlideableDummy(0f, 360f, 1f, new StandardInitValue(0));
            pd.PreferredWidth = null;

            ppd.Add(pd);

            #endregion

            // PropertyDescriptors is a getter-only override, so this constructor assignment is the
            // only place it can be set.
            PropertyDescriptors = ppd;
        }
    }
}
