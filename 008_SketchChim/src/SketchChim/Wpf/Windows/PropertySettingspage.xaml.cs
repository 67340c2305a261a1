/*
 * Code-behind for a page that edits property settings through the VMPropertySettings held by the
 * SketchDataObjekt in its DataContext. The constructor stores the controller and the hosting
 * sub-window and wires five clear buttons that reset list selections. It sets init only after
 * InitializeComponent and that wiring succeed, and the filter handlers check init so filter events
 * raised before then are ignored. Show asks the sub-window to display the page, while Close and
 * Dispose pop the page through the controller.
 */
using SketchChim.Pages;
using SketchChim.SCDrawables;
using System;
using System.Windows.Controls;
using SketchChim.SCViewModel;
using System.Windows;
using LorleVel;

namespace SketchChim.Wpf.Windows
{
    public partial class PropertySettingsPage : Page, ISCViewBase, IViewBase, IDisposable, ISCMainWindow
    {
        /// <summary>
        /// A fixed 800 by 600, independent of the page's actual layout.
        /// </summary>
        public SCSize Size { get { return new SCSize(800, 600); } }
        /// <summary>
        /// Read again on every use, and throws if DataContext is unset or is not a
        /// SketchDataObjekt.
        /// </summary>
        private VMPropertySettings vm
        {
            get
            {
                return ((SketchDataObjekt)this.DataContext).VMpropsettings;
            }
        }
        public ISubWindow mWindow { get; set; }

        bool init = false;
        private ControllerSketchChim ctrl;
        public PropertySettingsPage(ControllerSketchChim controller, ISubWindow mWindow)
        {
            ctrl = controller;
            this.mWindow = mWindow;
            try
            {
                InitializeComponent();
                this.ClearRecordTypes.Click += (s, e) => { this.RecordTypes.SelectedIndex = -1; };
                this.ClearMTypes.Click += (s, e) => { this.MTypes.SelectedIndex = -1; };
                this.ClearVonTypes.Click += (s, e) => { this.VonTypes.SelectedIndex = -1; };
                this.ClearRecordDescriptors.Click += (s, e) => { this.RecordDescriptors.SelectedIndex = -1; };
                this.ClearRefRecordDescriptors.Click += (s, e) => { this.RefRecordDescriptors.SelectedIndex = -1; };
                // If anything above throws, init stays false, and FilterRecords and FilterRefs
                // never reach the view model for this page.
                init = true;
            }
            catch (Exception ex)
            {
                ex.Log();
            }
        }
        public void Dispose()
        {
            Close();
        }
        public bool ShowDlg()
        {
            return false;
        }
        public void ShowForResult(object context, int request)
        {
        }
        public void ChangeTitle(string title)
        {
        }
        public void ChangeSize(SCSize size)
        {
        }
        public void AddAppearance(object sender, EventArgs e)
        {
            vm.AddAppearance();
        }
        public void SaveProperty(object sender, EventArgs e)
        {
            vm.SaveProperty();
        }
        private void FilterRecords(object sender, EventArgs e)
        {
            if (init)
                vm.FilterRecords();
        }
        private void FilterRefs(object sender, EventArgs e)
        {
            if (init)
                vm.FilterRefs();
        }
        private void RemoveAppearance(object sender, EventArgs e)
        {
            // The button's DataContext must be the Appearance it belongs to, since it is cast
            // directly.
            vm.RemoveAppearance((SketchChim.SCProperties.Appearance)((Button)sender).DataContext);
        }
        public void Show()
        {
            mWindow.ShowSubSurface(this);
        }
        public void Close()
        {
            // Leaves removal of the page to the controller's PopPage; Dispose also ends up here.
            ctrl.PopPage(-1);
        }

        string ISCViewBase.Title => this.Title;
    }
}
