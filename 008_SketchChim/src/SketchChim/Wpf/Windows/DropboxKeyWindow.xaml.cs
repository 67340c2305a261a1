/*
 * Hosts the shared Xamarin.Forms app inside a desktop page. The constructor loads a SketchChim.App
 * built from the controller and the application's vm resource, then starts the reconnecter on the
 * data context. The page adds itself to OpenedPages when loaded and removes that entry when
 * closing, so OpenedPages shows whether the Dropbox key page is open.
 */
using BraneRa;
using Nodester;
using SketchChim.Pages;
using SketchChim.SCDrawables;
using SketchChim.SCViewModel;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using LorleVel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.WPF;

namespace SketchChim.Wpf.Windows
{
    /// <summary>
    /// Interaction logic for DropboxKeyWindow.xaml
    /// </summary>
    public partial class DropboxKeyWindow : FormsApplicationPage, ISCViewBase
    {
        ControllerBase controller;
        public SCSize Size { get => new SCSize(800, 600); }

        public DropboxKeyWindow(ControllerBase controller)
        {
            InitializeComponent();

            this.controller = controller;
            // Takes the view model from the WPF application resources under the key vm and passes
            // it on untyped.
            var vm = App.Current.Resources["vm"];

            LoadApplication(new SketchChim.App((ControllerSketchChim)controller, vm, null));
            (DataContext as SketchDataObjekt)?.StartReconnecter();

            // Registration in OpenedPages waits for Loaded rather than happening in the
            // constructor; both it and the removal do nothing unless DataContext is a
            // SketchDataObjekt.
            this.Loaded += OnLoaded;
        }

        public void Dispose()
        {
            this.Close();
        }

        public bool ShowDlg()
        {
            return false;
        }

        public void ShowForResult(object context, int request)
        {
        }

        void OnLoaded(object sender, RoutedEventArgs e)
        {
            (DataContext as SketchDataObjekt)?.OpenedPages.Add(PAGES.DropBoxKey);

        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            (DataContext as SketchDataObjekt)?.OpenedPages.Remove(PAGES.DropBoxKey);
        }

        public void ChangeTitle(string title)
        {
            this.Title = title;
        }

        public void ChangeSize(SCSize size)
        {
            this.Width = size.Width;
            this.Height = size.Height;
        }
    }
}
