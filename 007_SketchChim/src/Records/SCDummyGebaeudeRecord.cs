/*
 * Describes the "Gebäude" record template. The overrides return static identifiers, and
 * VIEWPROPERTIES covers Grundriss, Aufriss and PDF, with the Grundriss entry tying the record to
 * MENU_GEBAEUDE. The constructor builds descriptors in a fixed order: hidden bookkeeping values,
 * address and coordinate fields as unchangeable shared properties, the "Bezeichnung" label, and
 * groundplan-only settings. "Bezeichnung" is unique and marked as influencing other records, which
 * matches the "Foto" picker naming buildings by that property.
 */
using SketchChim.SCDrawables;
using SketchChim.SCProperties;
using SketchChim.SCProperties.InitValues;
using SketchChim.SCViewData;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace SketchChim.Records
{
	public class SCDummyGebaeudeRecord : SketchChim.Records.Dummies.SCDummyBaseRecord
	{
		public override List<SCProperties.SCPropertyDescriptor> PropertyDescriptors { get; }
		public static string MEANINGFULNAME { get => "Gebäude"; }
		public static SCProperties.StaticPropInfo STATICPROPINFO { get => SCProperties.StaticPropInfo.DUMMY_GEBAEUDE; }
		public override string GetMeaningfulName()
		{
			return MEANINGFULNAME;
		}
		/// <summary>
		/// Only the Grundriss entry sets RecordMenu. The PDF entry has all four flags false.
		/// </summary>
		public static readonly List<ViewProperty> VIEWPROPERTIES = new List<ViewProperty>()
		{
			new ViewProperty(ViewType.Grundriss, true, true, false, false){RecordMenu = StaticPropInfo.MENU_GEBAEUDE},
			new ViewProperty(ViewType.Aufriss, true, false, false, false),
			new ViewProperty(ViewType.PDF, false, false, false, false)
		};

		/// <summary>
		/// Static with a public setter, so one value is shared by every instance and any caller may
		/// change it; it starts at 1.
		/// </summary>
		public static int PDFSortingNumber { get; set; } = 1;

		public static SCProperties.StaticPropInfo MENUID { get => SCProperties.StaticPropInfo.MENU_GEBAEUDE; }
		public override StaticPropInfo GetMenuPropInfoType()
		{
			return MENUID;
		}

		public override SCProperties.StaticPropInfo GetDummyPropInfoType()
		{
			return STATICPROPINFO;
		}
		public SCDummyGebaeudeRecord()

		{
			List<SCPropertyDescriptor> props = new List<SCPropertyDescriptor>();
			// With no dummy, "Id" gets no initial value, and its int? type allows null.
			props.Add(new SCPropertyDescriptor(null, StaticPropInfo.REC_GEBAEUDE, "Id",
				new ObservableCollection<Appearance>(new Appearance[]
				{
						new Appearance(AppearanceEnum.INVISIBLE)
				}),
				typeof(int?),
				null));

			// Hidden flag that starts false; its bool? type leaves room for null.
			props.Add(new SCPropertyDescriptor(null, StaticPropInfo.REC_GEBAEUDE, "IsNew",
				new ObservableCollection<Appearance>(new Appearance[]
				{
						new Appearance(AppearanceEnum.INVISIBLE)
				}),
				typeof(bool?),
				new SCBoolPropertyDummy(false)));

			// Hidden count that starts at 0.
			props.Add(new SCPropertyDescriptor(null, StaticPropInfo.REC_GEBAEUDE, "AnzahlKeller",
				new ObservableCollection<Appearance>(new Appearance[]
				{
						new Appearance(AppearanceEnum.INVISIBLE)
				}),
				typeof(int?),
				new SCIntPropertyDummy(0)));

			// This and the next four descriptors follow one pattern: shown in the property view,
			// stored as SCSharedProperty and marked Unchangeable. Nummer and Hnr start from the
			// int 0, while Strasse, Ort and Plz start from "".
			props.Add(new SCPropertyDescriptor(null, StaticPropInfo.REC_GEBAEUDE, "Nummer",
				new ObservableCollection<Appearance>(new Appearance[]
				{
						new Appearance(AppearanceEnum.ON_PROPERTYVIEW)
				}),
				typeof(SCSharedProperty),
				new SCSharedPropertyDummy(new StandardInitValue(0))){Unchangeable = true});

			props.Add(new SCPropertyDescriptor(null, StaticPropInfo.REC_GEBAEUDE, "Hnr",
				new ObservableCollection<Appearance>(new Appearance[]
				{
						new Appearance(AppearanceEnum.ON_PROPERTYVIEW)
				}),
				typeof(SCSharedProperty),
				new SCSharedPropertyDummy(new StandardInitValue(0))){Unchangeable = true});

			props.Add(new SCPropertyDescriptor(null, StaticPropInfo.REC_GEBAEUDE, "Strasse",
				new ObservableCollection<Appearance>(new Appearance[]
				{
						new Appearance(AppearanceEnum.ON_PROPERTYVIEW)
				}),
				typeof(SCSharedProperty),
				new SCSharedPropertyDummy(new StandardInitValue(""))){Unchangeable = true});

			props.Add(new SCPropertyDescriptor(null, StaticPropInfo.REC_GEBAEUDE, "Ort",
				new ObservableCollection<Appearance>(new Appearance[]
				{
						new Appearance(AppearanceEnum.ON_PROPERTYVIEW)
				}),
				typeof(SCSharedProperty),
				new SCSharedPropertyDummy(new StandardInitValue(""))){Unchangeable = true});

			props.Add(new SCPropertyDescriptor(null, StaticPropInfo.REC_GEBAEUDE, "Plz",
				new ObservableCollection<Appearance>(new Appearance[]
				{
						new Appearance(AppearanceEnum.ON_PROPERTYVIEW)
				}),
				typeof(SCSharedProperty),
				new SCSharedPropertyDummy(new StandardInitValue(""))){Unchangeable = true});

			// Latitude and Longitude are hidden shared values. They start from the double 0.0
			// rather than the int 0, so the initial value carries a floating-point type.
			props.Add(new SCPropertyDescriptor(null, StaticPropInfo.REC_GEBAEUDE, "Latitude",
				new ObservableCollection<Appearance>(new Appearance[]
				{
						new Appearance(AppearanceEnum.INVISIBLE)
				}),
				typeof(SCSharedProperty),
				new SCSharedPropertyDummy(new StandardInitValue(0.0))){Unchangeable = true});

			props.Add(new SCPropertyDescriptor(null, StaticPropInfo.REC_GEBAEUDE, "Longitude",
				new ObservableCollection<Appearance>(new Appearance[]
				{
						new Appearance(AppearanceEnum.INVISIBLE)
				}),
				typeof(SCSharedProperty),
				new SCSharedPropertyDummy(new StandardInitValue(0.0))){Unchangeable = true});

			// In the ground plan the label sits bottom-centre, moved down by half the stroke width
			// of the GEBAEUDE_BORDER_GRUNDRISS paint; a width of 4 gives an offset of 2. In the
			// front view it sits top-centre with an offset of -15. The counting init value gets
			// "", "COUNTGEBAEUDE" and null.
			props.Add(new SCPropertyDescriptor(null, StaticPropInfo.REC_GEBAEUDE, "Bezeichnung",
				new ObservableCollection<Appearance>(new Appearance[]
				{
						new Appearance(AppearanceEnum.ON_PROPERTYVIEW),
						new Appearance(AppearanceEnum.ON_GROUNDPLAN, new SCDrawables.SCPoint(0, (SCPaint.GetPaint(PAINT.GEBAEUDE_BORDER_GRUNDRISS).StrokeWidth)/2),
							new SketchChim.SCProperties.Positioning()
							{
								AlignmentX = ALIGNMENTX.CENTER,
								AlignmentY = ALIGNMENTY.BOTTOM,
								FromOwnerX = ALIGNMENTX.CENTER,
								FromOwnerY = ALIGNMENTY.BOTTOM
							}),
						new Appearance(AppearanceEnum.ON_FRONTVIEW, new SCDrawables.SCPoint(0, -15),
							new SketchChim.SCProperties.Positioning()
							{
								AlignmentX = ALIGNMENTX.CENTER,
								AlignmentY = ALIGNMENTY.TOP,
								FromOwnerX = ALIGNMENTX.CENTER,
								FromOwnerY = ALIGNMENTY.TOP
							})
				}),
				typeof(string),
				new SCStringPropertyDummy(
					new SketchChim.SCProperties.CountingInitValue("", "COUNTGEBAEUDE", null)))
				{
					// Marked as influencing other records and unique, unlike the "Foto" label.
					InfluencesOtherRecords = true,
					IsUnique = true
				});

            // Hidden up-down control; the dummy receives 1, 20 and 1, then an initial value of 0.
            // The second SCName part is empty.
            props.Add(new SCPropertyDescriptor(null, StaticPropInfo.REC_GEBAEUDE, new SCName("Stockwerke", ""),
				new ObservableCollection<Appearance>(new Appearance[]
				{
						new Appearance(AppearanceEnum.INVISIBLE)
				}),
				typeof(SCNumericUpDown),
				new SCNumericUpDownDummy(1,20,1,new StandardInitValue(0))));

			// The dummy is null, so no initial value is set. It is shown only in the groundplan
			// property view.
			props.Add(new SCPropertyDescriptor(null, StaticPropInfo.REC_GEBAEUDE, "Transparente Füllung",
				new ObservableCollection<Appearance>(new Appearance[]
				{
						new Appearance(AppearanceEnum.ON_PROPERTYVIEW_GROUNDPLAN)
				}),
				typeof(bool),
				null));

			// Hidden int starting at 0. Unlike "Id", it is not nullable.
			props.Add(new SCPropertyDescriptor(null, StaticPropInfo.REC_GEBAEUDE, "ObjektNr",
				new ObservableCollection<Appearance>(new Appearance[]
				{
						new Appearance(AppearanceEnum.INVISIBLE)
				}),
				typeof(int),
				new SCIntPropertyDummy(0)));


			// Same slider settings as the "Foto" rotation (0 to 360, step 1, start 0), but shown
			// in the groundplan property view instead of hidden there.
			props.Add(new SCPropertyDescriptor(null, StaticPropInfo.REC_GEBAEUDE, "Rotation",
				new ObservableCollection<Appearance>(new Appearance[]
				{
						new Appearance(AppearanceEnum.ON_PROPERTYVIEW_GROUNDPLAN)
				}),
				typeof(SCSlideable),
				new SCSlideableDummy(0f, 360, 1,
					new StandardInitValue(0))));

			// Groundplan-only switch that starts false.
			props.Add(new SCPropertyDescriptor(null, StaticPropInfo.REC_GEBAEUDE, "Fixiert",
				new ObservableCollection<Appearance>(new Appearance[]
				{
						new Appearance(AppearanceEnum.ON_PROPERTYVIEW_GROUNDPLAN)
				}),
				typeof(bool),
				new SCBoolPropertyDummy(false)));
			PropertyDescriptors = props;
		}
	}
}
