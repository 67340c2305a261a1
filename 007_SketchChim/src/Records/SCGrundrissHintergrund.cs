/*
 * Provides the plan-view map background. Initialize gives the plan view part an SCCBackground
 * container whose image comes from a cached local file, with a map URL as its download source.
 * Changing Skalierung resizes the container and requests the image again through ChangeBackground.
 * ChangeBackground sets LoadRequest and starts a busy circle. OnImageArrival stops the circle,
 * shows a success or not-found toast and clears LoadRequest. Drawing happens only while "Zeige
 * Maps" is true.
 */
using Newtonsoft.Json;
using SkiaSharp;
using SketchChim.Menus;
using SketchChim.PlatformAdapter;
using SketchChim.SCDrawables;
using SketchChim.SCDrawables.Images;
using SketchChim.SCEngine;
using SketchChim.SCProperties;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;
using SketchChim.Interfaces.ISCDrawables;
using System;
using System.IO;
using System.Linq;
using FI = SketchChim.FileSync.SCFileInfo;
using BraneRa;
using MDPlattformAdapter;

namespace SketchChim.Records {
	public class SCGrundrissHintergrund : SCBaseDrawRecord, ISCHintergrund
	{
		#region Images

		/// <summary>
		/// Null when the plan view part or its container is missing; a container of another type
		/// makes the cast throw.
		/// </summary>
		SCCBackground bgContainer => (SCCBackground)GrundrissVP?.GetContainer();

		/// <summary>
		/// Reads and writes pass through the container's plan-view handler. Without a view part,
		/// container or handler, the getter yields null and the setter does nothing.
		/// </summary>
		SCSize Size
		{
			get => GrundrissVP?.GetContainer()?.GetHandler(ViewType.Grundriss)?.GetSize();
			set => GrundrissVP?.GetContainer()?.GetHandler(ViewType.Grundriss)?.SetSize(value);
		}

		/// <summary>
		/// Private but serialized, so the choice between Google and HERE-style parameters survives
		/// save and load.
		/// </summary>
		[JsonProperty]
		bool GoogleUrl { set; get; }

		[JsonIgnore]
		public bool LoadRequest { set; get; }

		public string Url { set; get; }

		public string Filename { set; get; }

		/// <summary>
		/// Picks one of four suffixes and returns Url plus that suffix. With GoogleUrl, satellite
		/// adds the maptype parameter and street mode adds a stroke style. Without GoogleUrl, the
		/// two modes use HERE-style suffixes that differ only in their t value.
		/// </summary>
		private string GetRightUrl(bool satellite) {
			string stadt = "&style=feature:landscape.man_made|element:geometry.stroke|color:0x000000";
			string sat = "&maptype=satellite";
			string hereDay = "&style=alps&t=5&q=100&nocp";
			string hereNight = "&style=alps&t=1&q=100&nocp";
			string add = GoogleUrl ? (satellite ? sat : stadt) : (satellite ? hereNight : hereDay);
			return Url + add;
		}

		#endregion

		protected override void Initialize() {
			base.Initialize();
			if (GrundrissVP == null) {
				return;
			}
			if (GrundrissVP.GetContainer() == null) {
				SCSize size = new SCSize(SCCBackground.BACKGROUND_SIZE, SCCBackground.BACKGROUND_SIZE);
				if(Size != null) {
					size = Size;
				}
				// The cached image lives under the local application data folder, in one subfolder
				// per Filename; the first download source is the satellite variant.
				string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SketchChim", Filename, "background.jpg");
				var imageData = new SCImageDrawableData(Id, new FI(FileSync.FILETYPE.FROMFILE, path), size.Width, size.Height, ViewType.Grundriss, CLICKTYPE.Area, new FI(FileSync.FILETYPE.FROMURL, GetRightUrl(true)), new FI(), PAINT.TRANSPARENT_FILL, PAINT.FANG_BORDER_GRUNDRISS);
				GrundrissVP.SetContainer(new SCCBackground(ViewType.Grundriss, imageData), this);
			}
		}

		protected override void OnPropertyChanged(SCProperty prop, string propname) {
			try {
				// Example: a Skalierung of 2 makes each side 2 × BACKGROUND_SIZE. The value is
				// cast to float, so any other boxed type throws; the exception is logged and base
				// handling still runs.
				if (propname == "Value" && prop.Name.ToString() == "Skalierung") {
					Size = new SCSize(SCCBackground.BACKGROUND_SIZE * (float)prop.Value, SCCBackground.BACKGROUND_SIZE * (float)prop.Value);
					// Requests the image again in whichever mode Satellitenhintergrund currently
					// selects, then flags a redraw.
					if (GetProperty("Satellitenhintergrund")?.Value != null && GetProperty("Satellitenhintergrund").Value.Equals(true)) {
						ChangeBackground(true);
					} else {
						ChangeBackground(false);
					}
					SCViewModel.SketchDataObjekt.Dbrh.Redraw = true;
				}
			}
			catch (System.Exception e) {
				BraneRa.SingletonProvider<BraneRa.MhErrorLogger>.Instance.Add(e);
			}
			base.OnPropertyChanged(prop, propname);
		}

		/// <summary>
		/// Used by deserialization; unlike the other constructor, it passes no view properties to
		/// the base.
		/// </summary>
		[JsonConstructor]
		public SCGrundrissHintergrund() {
		}

		public SCGrundrissHintergrund(string url, bool googleUrl, string filename) : base(SCDummyGrundrissHintergrund.VIEWPROPERTIES) {
			Url = url;
			GoogleUrl = googleUrl;
			Filename = filename;
			SCSize size = new SCSize(SCCBackground.BACKGROUND_SIZE, SCCBackground.BACKGROUND_SIZE);
			// Takes effect only if a container already exists, because Size writes through it.
			Size = size;
		}

		public override void Draw(SKCanvas canvas) {
			if (GetProperty("Zeige Maps") is SCProperty prop && prop.Value != null && prop.Value.Equals(true)) {
				base.Draw(canvas);
			}
		}

		public override object GotClicked(MDPlattformAdapter.IAlertReceiver iar) {
			ISCActionMenu menu = null;
			var viewData = SCViewModel.SketchDataObjekt.Dbrh?.Views?.FirstOrDefault(x => x is SCGrundrissViewData);
			if (viewData != null && viewData != VMViewBase.Selection.SelectedMenu) {
				menu = VMMain.TemplView.SwitchToMenu(MENUSWITCHER.SHOW_SUBMENUS, viewData);
				if (menu != null) {
					VMViewBase.Selection.SelectedMenu = menu;
					return menu;
				}
			}
			return BaseContainer?.GotClicked(iar);
		}

		public ViewType GetViewtype() {
			return ViewType.Grundriss;
		}

		public override StaticPropInfo GetPropInfoType() {
			return StaticPropInfo.REC_GOOGLEBACKGROUND;
		}

		public override StaticPropInfo GetDummyPropInfoType() {
			return StaticPropInfo.DUMMY_GOOGLEBACKGROUND;
		}

		public override string GetMeaningfulName() => SCDummyGrundrissHintergrund.MEANINGFULNAME;

		public void ChangeBackground(bool satellite) {
			var images = bgContainer;
			if (images == null) {
				return;
			}

			// LoadRequest and the busy circle are set before the request, so OnImageArrival can
			// clear both whatever the outcome.
			LoadRequest = true;
			Xamarin.Forms.DependencyService.Get<IViewDependency>().StartBusyCircle(null, BUSYCIRCLEID.LOAD_BACKGROUND, "...Lade Hintergrund...", 40);

			images.ChangeBackground(GetRightUrl(satellite));
		}

		public override void OnImageArrival(ISCSkiaImage skiaimage) {
			try {
				Xamarin.Forms.DependencyService.Get<IViewDependency>().StopBusyCircle(BUSYCIRCLEID.LOAD_BACKGROUND, false);
				// Success needs a finished, loaded bitmap that is not empty; every other case
				// shows the not-found toast. Both branches clear LoadRequest.
				if (!skiaimage.IsInProgress() && skiaimage.IsLoaded() && skiaimage.GetBitmap() != null && !skiaimage.GetBitmap().DrawsNothing) {
					Xamarin.Forms.DependencyService.Get<IViewDependency>().ToastMessage(null, "Hintergrund wurde geladen", PlatformAdapter.ToastDuration.Long);

					LoadRequest = false;
				} else {
					Xamarin.Forms.DependencyService.Get<IViewDependency>().ToastMessage(null, "Es konnte kein Hintergrund zu dieser Addresse im Internet gefunden werden.", PlatformAdapter.ToastDuration.Long);

					LoadRequest = false;
				}
			}
			catch (System.Exception e) {
				BraneRa.SingletonProvider<BraneRa.MhErrorLogger>.Instance.Add(e);
			}
		}

		public void SaveImage(FI fi = null) {
			bgContainer.SaveImage(fi);
		}

		public override StaticPropInfo GetMenuPropInfoType() => SCDummyGrundrissHintergrund.MENUID;
	}
}
