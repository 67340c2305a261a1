/*
 * Provides the elevation-view background. On Initialize it gives its elevation view part a
 * standard container, then adds a sky strip and an earth strip stacked one above the other. Draw
 * paints it only while the "Zeige Hintergrund" property is true. A click first tries to open the
 * submenus of the elevation view data and otherwise falls back to the container.
 */
using System;
using System.Linq;
using SketchChim.FileSync;
using SketchChim.SCDrawables;
using SketchChim.SCViewData;
using SketchChim.SCDrawables.Images;
using Newtonsoft.Json;
using MDPlattformAdapter;
using SketchChim.SCEngine;
using SketchChim.Menus;
using SketchChim.SCViewModel;
using SketchChim.SCDrawables.Rectangle;
using SketchChim.SCProperties;
using SkiaSharp;

namespace SketchChim.Records {
	public class SCAufrissHintergrund : SCBaseDrawRecord, ISCHintergrund {
		/// <summary>
		/// Used for the horizontal offset: −width / 2 = −5000 centres each 10000-wide strip on x =
		/// 0 when the strip's origin is its left edge.
		/// </summary>
		readonly float width = 10000f;
		[JsonIgnore]
		public static float WIDTH = 10000f;
		[JsonIgnore]
		public static float HEIGHT = 5000f;

		/// <summary>
		/// Public fields are serialized with the record, so a loaded record may already hold sky
		/// and earth; the null checks then skip creating them again.
		/// </summary>
		public SCCBoden earthContainer;

		public SCCLuft skyContainer;

		protected override void Initialize() {
			base.Initialize();
			if (AufrissVP == null) {
				return;
			}
			// Sky and earth are only created together with a new container; when a container
			// already exists, nothing in this block runs.
			if (AufrissVP.GetContainer() == null) {
				AufrissVP.SetContainer(new SCStandardContainer(ViewType.Aufriss, new SCBaseDrawableData(10000f, 10000f, ViewType.Aufriss, CLICKTYPE.None, null, PAINT.NONE, PAINT.NONE), true), this);
				if (skyContainer == null) {
					SCBaseDrawableData data = new SCBaseDrawableData(WIDTH, HEIGHT, ViewType.Aufriss, CLICKTYPE.All, null, PAINT.NONE, PAINT.HINTERGRUND_SPECIAL_LUFT_FILL_AUFRISS);
					skyContainer = new SCCLuft(ViewType.Aufriss, data);
					AddDrawable(skyContainer, ViewType.Aufriss);
					// The sky offset of −4550 plus its HEIGHT of 5000 gives 450, which is the
					// earth's y offset, so the two strips meet at y = 450.
					skyContainer.AddLocalTranslation(new SCPoint(-width / 2, -4550f), GetDummyPropInfoType());
				}
				if (earthContainer == null) {
					SCBaseDrawableData data = new SCBaseDrawableData(WIDTH, HEIGHT, ViewType.Aufriss, CLICKTYPE.All, null, PAINT.HINTERGRUND_SPECIAL_GRASS_BORDER_AUFRISS, PAINT.HINTERGRUND_SPECIAL_ERDE_FILL_AUFRISS);
					earthContainer = new SCCBoden(ViewType.Aufriss, data);
					AddDrawable(earthContainer, ViewType.Aufriss);
					earthContainer.AddLocalTranslation(new SCPoint(-width / 2, 450f), GetDummyPropInfoType());
				}
			}
		}

		public SCAufrissHintergrund() : base(SCDummyAufrissHintergrund.VIEWPROPERTIES) { }

		public override void LoadBeforeDraw() {
			base.LoadBeforeDraw();
		}

		public ViewType GetViewtype() {
			return ViewType.Aufriss;
		}

		public override StaticPropInfo GetPropInfoType() {
			return StaticPropInfo.REC_FRONTBACKGROUND;
		}

		public override StaticPropInfo GetDummyPropInfoType() {
			return StaticPropInfo.DUMMY_FRONTBACKGROUND;
		}

		public override string GetMeaningfulName() => SCDummyAufrissHintergrund.MEANINGFULNAME;

		public override object GotClicked(IAlertReceiver iar) {
			ISCActionMenu menu = null;
			var viewData = SCViewModel.SketchDataObjekt.Dbrh?.Views?.FirstOrDefault(x => x is SCAufrissViewData);
			// Submenus open only when elevation view data exists and is not already the selected
			// menu; a null menu from the switch also falls through to the container.
			if (viewData != null && viewData != VMViewBase.Selection.SelectedMenu) {
				menu = VMMain.TemplView.SwitchToMenu(MENUSWITCHER.SHOW_SUBMENUS, viewData);
				if (menu != null) {
					VMViewBase.Selection.SelectedMenu = menu;
					return menu;
				}
			}
			return BaseContainer?.GotClicked(iar);
		}

		public override void Draw(SKCanvas canvas) {
			SCProperty prop = GetProperty("Zeige Hintergrund");
			// A missing property, a null value or anything other than true hides the whole
			// background.
			if (prop != null && prop.Value != null && prop.Value.Equals(true)) {
				base.Draw(canvas);
			}
		}

		public override StaticPropInfo GetMenuPropInfoType() => SCDummyAufrissHintergrund.MENUID;
	}
}
