/*
 * Code-behind for the object list page, which forwards button taps, list selection and search
 * input to the view model reached through the page's binding context. Cloud connection buttons,
 * overview, settings and search each call one view-model method, and most handlers log exceptions
 * instead of letting them escape. On each appearance the page first handles a return from the main
 * view, then runs startup steps in a fixed order. The controller passed to the constructor is kept
 * so the page can later pop itself by its ID.
 */
using BraneRa;
using System;
using System.Linq;
using LorleVel;
using Xamarin.Forms;
using SketchChim.PlatformAdapter;
using SketchChim.SCDrawables;
using SketchChim.SCViewModel;

namespace SketchChim.Pages
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class ObjektListPage : ContentPage, ISCViewBase
    {
        private ControllerSketchChim ctrl;
        /// <summary>
        /// Re-read from the binding context on every access, so any handler run before a
        /// SketchDataObjekt is bound fails on the cast or on a null context.
        /// </summary>
        private VMObjektList vm => ((SketchDataObjekt)BindingContext).VMol;
        public const int ID = ConstSCViewType.OBJEKTLIST;

        public ObjektListPage(LorleVel.ControllerBase controller)
        {
            // The cast throws if the controller is a different ControllerBase type.
            this.ctrl = (ControllerSketchChim)controller;
            InitializeComponent();
        }
        public void Dispose()
        {
        }
        public void Show()
        {
        }
        public bool ShowDlg()
        {
            return false;
        }

        public void ShowForResult(object context, int request)
        {

        }

        /// <summary>
        /// Fixed size, independent of the device screen.
        /// </summary>
        public SCSize Size => new SCSize(800, 600);

        string ISCViewBase.Title => base.Title;

        void btnDisconnectGoogleDrive_Click(Object sender, EventArgs e)
        {
            this.vm.DisconnectGoogleDrive();
        }
        async void btnConnectGoogleDrive_Click(Object sender, EventArgs e)
        {
            await this.vm.ConnectGoogleDrive(false);
        }

        async void btnConnectDropbox_Click(object sender, EventArgs args)
        {
            await this.vm.ConnectDropbox(false);
        }

        /// <summary>
        /// The toast appears only after the disconnect completes without an exception; on failure
        /// the error is logged and no message is shown.
        /// </summary>
        async void btnDisconnectDropbox_Click(object sender, EventArgs args)
        {
            try
            {
                await this.vm.DisconnectDropbox();
                DependencyService.Get<IViewDependency>().ToastMessage(null, "Verknüpfung mit Dropbox wurde aufgehoben.", ToastDuration.Long);
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex);
            }
        }

        /// <summary>
        /// Only the first selected item is used, and items that are not SCEObjekt are ignored.
        /// </summary>
        void objektList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
		    try
		    {
                if (e.CurrentSelection == null || e.CurrentSelection.Count == 0)
                    return;
                var selectedObjekt = e.CurrentSelection.FirstOrDefault() as SketchChim.SCDrawables.Images.SCEObjekt;
                if (selectedObjekt == null)
                    return;
                vm.SelectionChanged(selectedObjekt);
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex);
            }
		}

        void BtnOverview_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                this.vm.OpenOverview();

            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex);
            }
        }

        void BtnSettings_Clicked(object sender, System.EventArgs e)
        {
            try
            {
                this.vm.OpenSettings();

            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex);
            }
        }

        /// <summary>
        /// The three entry texts are passed as entered, including null or empty values.
        /// </summary>
        async void btnSearch_Clicked(object sender, EventArgs e)
        {
            try
            {
                await this.vm.FilterObjekte(this.ObjektNr.Text, this.ObjektName.Text, this.ObjektStrasse.Text);

            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex);
            }
            

        }

        protected async override void OnAppearing()
        {
            base.OnAppearing(); 
            
            // Handled outside the try, so an exception here is not logged and the startup steps
            // below do not run.
            if (this.vm.ClosingMainView == true)
            {
                await this.vm.ComingBackFromMainView();
                // Clearing the selection means tapping the same object again raises
                // SelectionChanged once more.
                this.objektList.SelectedItem = null;
            }
            try
            {
                // The steps run in sequence, so the refresh starts only after the auto-login has
                // finished. An exception stops the remaining steps and is logged.
                this.vm.StartPredefinedObjekt();
                await this.vm.AutoLogin();
                await this.vm.RefreshObjekte(true);
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            return base.OnBackButtonPressed();
        }

        public void Close()
        {
            try
            {
                // Removes this page through the controller, identified by its view-type ID.
                this.ctrl.PopPage(ObjektListPage.ID);

            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex);
            }
            
        }
    }
}
