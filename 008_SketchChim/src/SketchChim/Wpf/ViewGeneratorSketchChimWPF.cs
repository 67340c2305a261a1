/*
 * Creates the WPF windows and pages the controller asks for by view type, and records the windows
 * it creates in one list in creation order. The last entry in that list hosts settings and
 * property pages, and the entry before it counts as the previous window. mainWindow holds the
 * object list window or the Dropbox key window, and the test page sends its size and title changes
 * there.
 */
using CloudLibrary;
using BraneRa;
using Microsoft.Web.WebView2.Core;
using SharedChim.Helper;
using SharedChim.ViewUtility;
using SketchChim.Pages;
using SketchChim.SCViewData;
using SketchChim.Wpf.PlattformAdapter;
using SketchChim.Wpf.PlattformUtilities;
using SketchChim.Wpf.Windows;
using System.Collections.Generic;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using LorleVel;
using Xamarin.Forms;

namespace SketchChim.Wpf
{
    public class ViewGeneratorSketchChimWPF : ViewGeneratorBase, ISCViewGenerator
    {
        /// <summary>
        /// Appended in creation order; GetBeforeWindow and CloseWindow read the second-to-last
        /// entry.
        /// </summary>
        private List<IViewBase> windows = new List<IViewBase>();
        /// <summary>
        /// Builds a navigation page around the object list page. PopPage depends on NavPage being
        /// set here first.
        /// </summary>
        public override void RunApplication(object dm)
        {
            ObjektListPage p = new ObjektListPage(this.Ctrl);
            NavPage = new NavigationPage(p);
        }

        private ISCMainWindow mainWindow;

        protected override IViewBase InternalCreateView(ControllerBase contr, int viewType)
        {
            ISCViewBase view = null;
            switch (viewType)
            {
                case ConstSCViewType.OBJEKTLIST:
                    // When mainWindow is already an ObjektListWindow, it is returned unchanged.
                    // Otherwise a new one replaces mainWindow, for example after PrepareWPF set
                    // the Dropbox key window.
                    if (!(mainWindow is Windows.ObjektListWindow))
                    {
                        var window = new Windows.ObjektListWindow(contr);
                        mainWindow = window;
                        windows.Add(window);
                    }
                    return mainWindow as Windows.ObjektListWindow;
                case ConstSCViewType.SKETCH:
                    view = new MainWindow(contr);
                    windows.Add(view);
                    System.Windows.Application.Current.MainWindow = (MainWindow)view;
                    break;
                case ConstSCViewType.CLOUDCONNECT:
                    view = new CloudConnectWindow(contr);
                    windows.Add(view);
                    System.Windows.Application.Current.MainWindow = (CloudConnectWindow)view;
                    break;
                case ConstSCViewType.OVERVIEW:
                    view = new OverviewWindow(contr);
                    windows.Add(view);
                    break;
                case ConstSCViewType.SETTINGS:
                    // The settings window is shown and added first, so the page built next
                    // receives it as the last list entry.
                    SettingsWindow sm = new SettingsWindow((ControllerSketchChim)contr);
                    windows.Add(sm);
                    sm.Show();
                    view = new SettingsPage((ControllerSketchChim)contr, windows[windows.Count - 1] as ISubWindow);
                    break;
                case ConstSCViewType.TESTER:
                    // The test page is not added to the list. mainWindow takes its size and title,
                    // so this case needs mainWindow to be set.
                    view = new TestPage(contr);
                    this.mainWindow.ChangeSize(view.Size);
                    this.mainWindow.ChangeTitle(view.Title);
                    break;
                case ConstSCViewType.PROPERTY:
                    // Hosted in the most recently created window; if that window is not an
                    // ISubWindow, the page receives null.
                    return new PropertySettingsPage((ControllerSketchChim)contr, windows[windows.Count - 1] as ISubWindow);
                default:
                    break;
            }
            return view;
        }

        public NavigationPage NavPage { get; set; }

        /// <summary>
        /// Makes the Dropbox key window the main window and shows it.
        /// </summary>
        public void PrepareWPF(ControllerBase controller)
        {
            var window = new DropboxKeyWindow(controller);
            windows.Add(window);
            mainWindow = window;
            window.Show();
        }

        /// <summary>
        /// With windows [object list, sketch], this returns the object list window; with fewer than
        /// two entries it returns null.
        /// </summary>
        public IViewBase GetBeforeWindow()
        {
            if (windows != null && windows.Count > 1)
            {
                return windows[windows.Count - 2];             
            }
            return null;
        }

        public ISCMainWindow GetMainWindow()
        {
            if (mainWindow != null)
            {
                return mainWindow;
            }
            return null;
        }

        /// <summary>
        /// Closes the window created before the newest one and leaves the list as it is; with fewer
        /// than two windows nothing happens.
        /// </summary>
        public void CloseWindow()
        {
            if(windows.Count>1)
            {
                windows[windows.Count - 2].Close();
            }
        }

        public void PopPage()
        {
            // The pop is started but not awaited.
            NavPage.Navigation.PopModalAsync();
        }
    }
}
