/*
 * Describes the "Foto" record template. The three overrides return static identifiers, and
 * VIEWPROPERTIES sets the two views it appears in. The constructor builds the property descriptors
 * in a fixed order and stores them once in PropertyDescriptors. The "Gebäude" picker offers
 * SCGebaeudeRecord instances from the Grundriss view, naming and valuing them by their
 * "Bezeichnung". The hidden "Pfad" descriptor carries an image appearance that refers to the
 * "Foto" property by name, and both are sized from THUMBNAILSIZE.
 */
using SketchChim.FileSync;
using SketchChim.Interfaces;
using SketchChim.SCDrawables;
using SketchChim.SCProperties;
using SketchChim.SCProperties.Appearances;
using SketchChim.SCProperties.InitValues;
using SketchChim.SCViewData;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace SketchChim.Records
{
	public class SCDummyFotoRecord : Dummies.SCDummyBaseRecord, Interfaces.ISCRecords.ISCPlaceableDummyRecord
	{
		/// <summary>
		/// Shared by the "Foto" canvas and the "Pfad" image appearance, so changing it resizes
		/// both; each copies Width and Height into its own SCSize.
		/// </summary>
		private static readonly SCSize THUMBNAILSIZE = new SCSize(200, 200);
		public override List<SCPropertyDescriptor> PropertyDescriptors { get; }
		public static SketchChim.SCProperties.StaticPropInfo STATICPROPINFO { get => SketchChim.SCProperties.StaticPropInfo.DUMMY_FOTO; }
		public static string MEANINGFULNAME { get => "Foto"; }
		public static SketchChim.SCProperties.StaticPropInfo MENUID { get => SketchChim.SCProperties.StaticPropInfo.MENU_FOTO; }

		/// <summary>
		/// One entry per view type, both with the same four flags.
		/// </summary>
		public static readonly List<ViewProperty> VIEWPROPERTIES = new List<ViewProperty>()
		{
			new ViewProperty(ViewType.Grundriss, true, true, false, false),
			new ViewProperty(ViewType.Aufriss, true, true, false, false)
		};

		/// <summary>
		/// The constructor reads this static field each time it runs, so reassigning it changes the
		/// "Pfad" default only for records built afterwards.
		/// </summary>
		public static string DEFAULTPATH = "http://icons.iconarchive.com/icons/jommans/emluator/128/Pictures-icon.png";

		/// <summary>
		/// These overrides return the static values, so callers holding only a base-typed instance
		/// get the same identifiers as code reading the statics.
		/// </summary>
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

		public SCDummyFotoRecord()
		{
			List<SCPropertyDescriptor> props = new List<SCPropertyDescriptor>();
			// The label appears in the property view and under the record in both drawn views,
			// offset by (0, 1) with bottom-centre alignment. Its initial value comes from a
			// CountingInitValue built with "M", "COUNT" and "Gebäude".
			props.Add(new SCPropertyDescriptor(null, StaticPropInfo.REC_FOTO, "Bezeichnung",
				new ObservableCollection<Appearance>(new Appearance[]
				{
						new Appearance(AppearanceEnum.ON_PROPERTYVIEW),
						new Appearance(AppearanceEnum.ON_GROUNDPLAN, new SCDrawables.SCPoint(0, 1),
							new Positioning()
							{
								AlignmentX = ALIGNMENTX.CENTER,
								AlignmentY = ALIGNMENTY.PROP_BOTTOM,
								FromOwnerX = ALIGNMENTX.CENTER,
								FromOwnerY = ALIGNMENTY.BOTTOM
							}),
						new Appearance(AppearanceEnum.ON_FRONTVIEW, new SCDrawables.SCPoint(0, 1),
							new Positioning()
							{
								AlignmentX = ALIGNMENTX.CENTER,
								AlignmentY = ALIGNMENTY.PROP_BOTTOM,
								FromOwnerX = ALIGNMENTX.CENTER,
								FromOwnerY = ALIGNMENTY.BOTTOM
							})
				}),
				typeof(string),
				new SCStringPropertyDummy(
					new SketchChim.SCProperties.CountingInitValue("M", "COUNT", "Gebäude")), null)
			{
				// The label is unique and, unlike the building label, is flagged as not affecting
				// other records.
				InfluencesOtherRecords = false,
				IsUnique = true
			});

			// ChosenFrom holds one empty value descriptor. FuturePickedFrom connects
			// SCGebaeudeRecord in the Grundriss view, and AllowEmpty = false requires a choice.
			props.Add(new SCPropertyDescriptor(null, StaticPropInfo.REC_FOTO, new SCName("Gebäude", "Gebaeude"),
				new ObservableCollection<Appearance>(new Appearance[]
				{
						new Appearance(AppearanceEnum.ON_PROPERTYVIEW)
				}),
				typeof(SCPicker),
				new SCPickerDummy(
					new FirstOfInitValue(
						StaticPropInfo.REC_GEBAEUDE, "Bezeichnung"))
				{
					ChosenFrom = new ChosenFrom(){new SCValueDescriptor("", null)},
					FuturePickedFrom = new FutureChosenFrom()
					{
						PropertyConnectors = new List<PropertyConnector>()
						{
							new SCViewTypeConnector(ViewType.Grundriss, typeof(SCGebaeudeRecord))
						},
						NameChooser = "Bezeichnung",
						ValueChooser = "Bezeichnung"
					},
					AllowEmpty = false
				}, null));

			// No dummy is given, so this property has no initial value. Its canvas content comes
			// from the "Pfad" image appearance.
			props.Add(new SCPropertyDescriptor(null, StaticPropInfo.REC_FOTO, "Foto",
				new ObservableCollection<Appearance>(new Appearance[]
				{
						new SCAPropertyCanvas(AppearanceEnum.ON_PROPERTYVIEW, new SCSize(THUMBNAILSIZE.Width, THUMBNAILSIZE.Height))
				}),
				typeof(SCBaseDrawable),
				null));

			// A slider from 0 to 360 in steps of 1, starting at 0, and hidden in the ground plan.
			props.Add(new SCPropertyDescriptor(null, StaticPropInfo.REC_FOTO, "Rotation",
				new ObservableCollection<Appearance>(new Appearance[]
				{
						new Appearance(AppearanceEnum.INVISIBLE_FOR_GROUNDPLAN)
				}),
				typeof(SCSlideable),
				new SCSlideableDummy(0f, 360, 1,
					new StandardInitValue(0))));

            // The image appearance names "Foto" as a string, so renaming either property breaks
            // the link. It accepts sources from a file and from a URL.
            props.Add(new SCPropertyDescriptor(null, StaticPropInfo.REC_FOTO, "Pfad",
				new ObservableCollection<Appearance>(new Appearance[]
				{
						new Appearance(AppearanceEnum.INVISIBLE),
						new SCAImageInProperties("Foto", new SCDrawables.SCPoint(0f, 0f),
							new SCFileInfo(FILETYPE.FROMFILE), new SCFileInfo(FILETYPE.FROMURL),
							new SCSize(THUMBNAILSIZE.Width, THUMBNAILSIZE.Height))
				}),
				typeof(string),
				new SCStringPropertyDummy(DEFAULTPATH)));


            PropertyDescriptors = props;
		}
	}
}
