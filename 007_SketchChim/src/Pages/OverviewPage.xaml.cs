/*
 * A Xamarin.Forms page that shows an overview view model, read from the SketchDataObjekt in its
 * binding context. The constructor keeps the controller, prepares the view model, binds the list
 * of views and the property list, then loads data from file and requests OpenStreetMap data. The
 * button reloads the same data in the same order. A pinch gesture is forwarded to the view model,
 * and leaving the page resets it. Errors in each handler are logged instead of being rethrown.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Shapes;
using Xamarin.Forms.Xaml;
using SketchChim;
using SketchChim.SCViewModel;
using SketchChim.SCDrawables;
using LorleVel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using TouchTracking;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using static SketchChim.SCViewModel.VMOverview;

namespace SketchChim.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OverviewPage : ContentPage, ISCViewBase, IViewBase, IDisposable
    {
		protected ControllerSketchChim csc;
        /// <summary>
        /// Read afresh from BindingContext on each access; a null context gives null, and calls on
        /// that throw inside the callers' try blocks, where the error is logged.
        /// </summary>
        private VMOverview vm { get { return ((SketchDataObjekt)base.BindingContext)?.VMoverview; } }
        string ISCViewBase.Title { get { return base.Title; } }
        /// <summary>
        /// A new 800 by 600 size is built on every read.
        /// </summary>
        public SCSize Size { get { return new SCSize(800, 600); } }

        private void View_SelectionChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// A button of the property view runs its function on the overview's visualization.
        /// </summary>
        public async void Button_Click(object sender, EventArgs e)
        {
            // The handler is async void, so an exception it does not catch here would not return
            // to the caller.
            try
            {
                // The sender must be a Button bound to an SCProperty; any other sender fails the
                // cast, and the error is logged.
                await vm.ButtonFunction((SketchChim.SCProperties.SCProperty)((Button)sender).BindingContext);
            }
            catch (Exception ex) { BraneRa.MhErrorLogger.Instance.Add(ex); }
        }

        private void OnTouchEffectAction(object sender, TouchActionEventArgs args)
        {
            try
            {
                Point pt = new Point (args.Location.X, args.Location.Y);
                switch (args.Type)
                {
                    case TouchActionType.Scaled:
                        // Only pinch scaling changes the view model; every other touch type below
                        // is ignored.
                        vm.Pinch(args.Value);
                        break;


                    case TouchActionType.Entered:
                        break;

                    case TouchActionType.Pressed:
                        break;

                    case TouchActionType.Moved:
                        break;

                    case TouchActionType.Released:
                        break;

                    case TouchActionType.Exited:
                        break;
                    case TouchActionType.Cancelled:
                        break;
                    case TouchActionType.Rotated:
                        break;
                }
            }
            catch (Exception e) { BraneRa.MhErrorLogger.Instance.Add(e); }
        }
        protected override void OnDisappearing()
        {
            try
            {
                // The reset runs first; if it throws, base.OnDisappearing is skipped.
                vm.Reset();
                base.OnDisappearing();
            }
            catch (Exception e) { BraneRa.MhErrorLogger.Instance.Add(e); }
        }




        public OverviewPage(ControllerBase controller)
        {
            InitializeComponent();
            try
            {
                // Assigned before the loads, so csc is set for Close even if one of them throws.
                csc = (ControllerSketchChim)controller;
                vm.SetRecordHolder();
                mViews.ItemsSource = SCViewData.ViewList.MViews;
                btn.Clicked += async (s, e) => { try { vm.LoadFromFile(); await vm.GetOpenStreetMapData(); } catch (Exception ex) { BraneRa.MhErrorLogger.Instance.Add(ex); } };
                vm.LoadFromFile();
                // A constructor cannot await, so this load starts without waiting; only exceptions
                // raised before the first yield reach the catch below.
                vm.GetOpenStreetMapData();
                data.ItemsSource = vm.PropView.Properties;
            }
            catch (Exception e) { BraneRa.MhErrorLogger.Instance.Add(e); };
        }

		 public void Show()	{
		 }
		
		 public bool ShowDlg()
		 {
			 // Always reports false.
			 return false;
		 }
		
		
		 public void ShowForResult(object context,int request){
	   	}
		
		
		 public void Dispose()
		 {
		 }


	    public void Close() { 
			// Uses the controller stored by the constructor to remove the overview page.
			csc.PopPage(ConstSCViewType.OVERVIEW); }
	}
}
