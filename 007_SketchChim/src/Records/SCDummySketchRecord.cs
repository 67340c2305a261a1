/*
 * Describes the Sketch dummy record type. Its static members give its property-info id, menu id,
 * display name and view settings, and the overrides return those statics through the base type.
 * Its descriptor list holds three hidden fields: an integer id and two byte-array payloads, one
 * for each view name.
 */
using System;
using System.Collections.Generic;
using SketchChim.SCDrawables;
using SketchChim.SCProperties;
using System.Collections.ObjectModel;
using static SketchChim.SCProperties.SCPropertiesConfiguration;
using SketchChim.SCProperties.InitValues;

using SketchChim.SCViewData;
using SketchChim.Interfaces.ISCRecords;

namespace SketchChim.Records
{
    public class SCDummySketchRecord : Dummies.SCDummyBaseRecord, Dummies.ISCDummyRecord
    {
        public static String MEANINGFULNAME
        {
            get
            {
                return "Sketch";
            }
        }

        public static StaticPropInfo STATICPROPINFO
        {
            get
            {
                return StaticPropInfo.DUMMY_SKETCH;
            }
        }
        public static StaticPropInfo MENUID
        {
            get
            {
                return StaticPropInfo.MENU_SKETCH;
            }
        }
        /// <summary>
        /// Both view entries pass true only as the last flag, unlike the Reserve entries, which set
        /// the fourth.
        /// </summary>
        public static readonly List<ViewProperty> VIEWPROPERTIES = new List<ViewProperty>()
        {
            new ViewProperty(ViewType.Grundriss, false, false, false, true),
            new ViewProperty(ViewType.Aufriss, false, false, false, true)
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
        
        /// <summary>
        /// Every descriptor here is INVISIBLE and passes null for its last two arguments, so none
        /// gets an initial-value dummy. The list is built once per instance in the order Id,
        /// Aufriss, Grundriss.
        /// </summary>
        public override List<SCPropertyDescriptor> PropertyDescriptors { get; } = new List<SCPropertyDescriptor>()
        {
            new SCPropertyDescriptor(null, StaticPropInfo.REC_SKETCH, "Id",
                            new ObservableCollection<Appearance>() { new Appearance(AppearanceEnum.INVISIBLE)},
                                typeof(int?), null, null),
            new SCPropertyDescriptor(null, StaticPropInfo.REC_SKETCH, new SCName("Aufriss", "Aufriss"),
                            new ObservableCollection<Appearance>() { new Appearance(AppearanceEnum.INVISIBLE)},
                                typeof(byte[]), null, null),
            new SCPropertyDescriptor(null, StaticPropInfo.REC_SKETCH, new SCName("Grundriss", "Grundriss"),
                            new ObservableCollection<Appearance>() { new Appearance(AppearanceEnum.INVISIBLE)},
                                typeof(byte[]), null, null),

        };

        public SCDummySketchRecord() : base()
        {
        }

    }
}
