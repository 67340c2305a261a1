/*
 * Hosts pages in mainFrame and passes its own size changes to the hosted page. ShowSubSurface sets
 * the frame content and keeps the page as an ISCMainWindow, so a page that lacks that interface
 * makes the cast throw. Before any page is shown, sp is null and resizes are ignored.
 */
using System.Windows;
using System.Windows.Controls;
using SketchChim.Forms;
using System.Xml.Serialization;
using SharedChim.IO;
using SketchChim.SCDrawables;
using SketchChim.Pages;
using SketchChim.SCViewModel;
using LorleVel;

namespace SketchChim.Wpf.Windows
{
    /// <summary>
    /// Interaction logic for SettingsWindow.xaml
    /// </summary>
    public partial class SettingsWindow : Window, ISCViewBase, ISubWindow, ISCMainWindow
    {
        #region Variables

        private ControllerSketchChim ctrl;
        /// <summary>
        /// The page last passed to ShowSubSurface, which is sent every size change.
        /// </summary>
        private ISCMainWindow sp;

        #endregion Variables

        public SettingsWindow(ControllerSketchChim ctrl)
        {


            this.ctrl = ctrl;

            InitializeComponent();
        }

        #region ISCViewBase

        public SCSize Size
        {
            // Built from the rendered size, converted to float, at the time of each call.
            get { return new SCSize((float)this.RenderSize.Width, (float)this.RenderSize.Height); }
        }

        public void ChangeSize(SCSize size)
        {

        }

        public void ChangeTitle(string title)
        {

        }

        public void Dispose()
        {

        }

        public bool ShowDlg()
        {
            return false;
        }

        public void ShowForResult(object context, int request)
        {

        }

        #endregion

        #region ISubWindow

        public void ShowSubSurface(Page x)
        {
            mainFrame.Content = x;
            sp = (ISCMainWindow)x;
        }

        #endregion

        private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            sp?.ChangeSize(Size);
        }
    }
}
