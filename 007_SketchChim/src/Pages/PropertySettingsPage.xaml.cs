/*
 * A Xamarin.Forms page for editing property settings. Its button and filter handlers pass work to
 * the VMPropertySettings taken from the SketchDataObjekt binding context, and any exception is
 * logged rather than thrown. The constructor makes each clear button reset its list and then sets
 * init. Saving pops the page.
 */
using SketchChim.SCDrawables;
using SketchChim.SCViewModel;
using System;
using LorleVel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace SketchChim.Pages {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PropertySettingsPage : ContentPage, ISCViewBase {
		
		ControllerBase ctrl;
		readonly bool init;
		string ISCViewBase.Title { get { return base.Title; } }
		/// <summary>
		/// Null while BindingContext is null; calls on it then throw, and the handler logs the
		/// error.
		/// </summary>
		VMPropertySettings vm {
			get {
				return ((SketchDataObjekt)BindingContext)?.VMpropsettings;
			}
		}

		public SCSize Size {
			get {
				return new SCSize(800, 600);
			}
		}

		void FilterRecords(object sender, EventArgs e) {
			// The init check ignores events raised before the constructor has finished.
			try {
				if (init)
					vm.FilterRecords();
			} 
			catch (Exception err) {
				BraneRa.SingletonProvider<BraneRa.MhErrorLogger>.Instance.Add(err);
			}
		}
		void FilterRefs(object sender, EventArgs e) {
			try {
				if (init)
					vm.FilterRefs();
			} 
			catch (Exception err) {
				BraneRa.SingletonProvider<BraneRa.MhErrorLogger>.Instance.Add(err);
			}
		}

		void RemoveAppearance(object sender, EventArgs e) {
			try {
				// The Appearance is read from the button's own binding context, so the button must
				// be bound to one.
				vm.RemoveAppearance((SCProperties.Appearance)((Button)sender).BindingContext);
			}
			catch (Exception err) {
				BraneRa.SingletonProvider<BraneRa.MhErrorLogger>.Instance.Add(err);
			}
		}

		protected override bool OnBackButtonPressed() {
			Navigation.PopAsync();
			// Returning true marks the back press as handled, so only this PopAsync leaves the
			// page.
			return true;
		}

		public PropertySettingsPage(ControllerBase ctrl) {
			InitializeComponent();
			try {
				this.ctrl = ctrl;
				// An index of -1 clears the selection.
				ClearRecordTypes.Clicked += delegate { RecordTypes.SelectedIndex = -1; };
				ClearMTypes.Clicked += delegate { MTypes.SelectedIndex = -1; };
				ClearVonTypes.Clicked += delegate { VonTypes.SelectedIndex = -1; };
				ClearRecordDescriptors.Clicked += delegate { RecordDescriptors.SelectedIndex = -1; };
				ClearRefRecordDescriptors.Clicked += delegate { RefRecordDescriptors.SelectedIndex = -1; };
				init = true;
			} 
			catch (Exception err) {
				BraneRa.SingletonProvider<BraneRa.MhErrorLogger>.Instance.Add(err);
			}
		}

		public void Dispose() { }

		public void Show() { }

		public void Close() {
			Xamarin.Forms.Application.Current.MainPage.Navigation.PopAsync();
		}

		public bool ShowDlg() {
			return false;
		}

		public void ShowForResult(object context, int request) { } 

		public void AddAppearance(object sender, EventArgs e) {
			try {
				vm.AddAppearance();
			} 
			catch (Exception err) {
				BraneRa.SingletonProvider<BraneRa.MhErrorLogger>.Instance.Add(err);
			}
		}

		public void SaveProperty(object sender, EventArgs e) {
			try {
				vm.SaveProperty();
				// Reached only when SaveProperty does not throw, so a failed save keeps the page
				// open.
				OnBackButtonPressed();
			}
			catch (Exception err) {
				BraneRa.SingletonProvider<BraneRa.MhErrorLogger>.Instance.Add(err);
			}
		}
	}
}
