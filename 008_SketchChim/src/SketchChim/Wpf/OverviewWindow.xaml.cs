/*
 * Hosts the overview page: a WebView2 map together with a template list and a properties panel,
 * all driven by the VMOverview read from the SketchDataObjekt in the DataContext. Loading the
 * window starts WebView2 initialization. When that completes, the view model loads its records and
 * OpenStreetMap data, the page is marked as opened, and the control navigates to the local
 * GoogleMap.html. Clicks, focus and selection in the two side lists go to the view model and also
 * swap the widths of grid columns 1 and 3, so the list used last is shown wide.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using BraneRa;
using Microsoft.Toolkit.Win32.UI.Controls.Interop.WinRT;
using Microsoft.Web.WebView2.Wpf;
using SharedChim.SCData.Structures;
using SharedChim.ViewUtility;
using SketchChim.Menus;
using SketchChim.Pages;
using SketchChim.Records;
using SketchChim.SCDrawables;
using SketchChim.SCProperties;
using SketchChim.SCViewData;
using SketchChim.SCViewModel;
using SketchChim.Wpf.XAMLResources;
using SkiaSharp.Views.Desktop;
using LorleVel;
using Brushes = System.Windows.Media.Brushes;
using Point = System.Windows.Point;

namespace SketchChim.Wpf
{
    /// <summary>
    /// Interaction logic for OverviewWindow.xaml
    /// </summary>
    [ComVisible(true)]
    public partial class OverviewWindow : Window, ISCViewBase, IDataTemplateWindow
    {
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        public static extern IntPtr GetDC(IntPtr hwnd);

        [System.Runtime.InteropServices.DllImport("gdi32.dll")]
        static extern int GetDeviceCaps(IntPtr hdc, int nIndex);

        /// <summary>
        /// Always reports 800 by 600, whatever size the window actually has.
        /// </summary>
        public SCSize Size
        {
            get
            {
                return new SCSize(800, 600);
            }
        }

        IWebViewHelper wvh;
        /// <summary>
        /// Resolved from DataContext on every access. The constructor already uses it, so the
        /// DataContext must hold a SketchDataObjekt by then or those calls throw.
        /// </summary>
        VMOverview vm => ((SketchDataObjekt)DataContext)?.VMoverview;

        private float dpi = GetDpi();
        /// <summary>
        /// Only wiring happens here; loading data waits until WebView2 initialization completes.
        /// The view model receives the helper wrapping MyWebView and the templates list, and the
        /// search button runs SearchDB.
        /// </summary>
        public OverviewWindow(ControllerBase controller)
        {
            InitializeComponent();
            Loaded += async (s, e) => { await InitializeAsync(); };

            this.MyWebView.CoreWebView2InitializationCompleted += MyWebView_Initialized;
            wvh = new WebViewHelper(MyWebView);

            vm.PlatformInit(wvh, null);
            vm.SetTemplatesList(templates);
            this.btnSearch.Click += async (s, e) => { await vm.SearchDB(); };
        }

        private async Task InitializeAsync()
        {
            await this.MyWebView.EnsureCoreWebView2Async(null, null);
        }

        /// <summary>
        /// Runs once the core WebView2 exists. The record holder and file data are set up before
        /// the map data is awaited, and AfterWebViewLoad follows. The page is added to OpenedPages
        /// here and removed again in OnClosing, and navigation to GoogleMap.html in the application
        /// folder comes last.
        /// </summary>
        private async void MyWebView_Initialized(object sender, EventArgs e)
        {
            vm.SetRecordHolder();

            vm.LoadFromFile(null);
            await vm.GetOpenStreetMapData();
            vm.AfterWebViewLoad();

            ((SketchDataObjekt)DataContext)?.OpenedPages.Add(PAGES.EIGENTUMERDATA);
            string fohm = new Uri(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"GoogleMap.html")).AbsoluteUri;

            Uri fohu = new Uri(fohm);

            MyWebView.Source = fohu;
        }

        private async void Wvc_Loaded(object sender, RoutedEventArgs e)
        {
            await Task.CompletedTask;
        }

        private void Wvc_ScriptNotify(object sender, WebViewControlScriptNotifyEventArgs e)
        {
            vm.ScriptNotify("");
        }

        public void GetLongLat(string val)
        {
        }
        #region IViewBaseMisc

        public void OnPaintPropView(object sender, SKPaintSurfaceEventArgs e)
        {
        }

        private void View_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }


        /// <summary>
        /// Queries the screen device context (window handle zero) and releases it in finally. The
        /// reading is divided by 96, so 144 gives a scale of 1.5.
        /// </summary>
        private static float GetDpi()
        {
            IntPtr hWnd = IntPtr.Zero;
            IntPtr hDC = GetDC(hWnd);
            float DpiX = 100;
            try
            {
                DpiX = GetDeviceCaps(hDC, 88);
            }
            finally
            {
                ReleaseDC(hWnd, hDC);
            }

            return DpiX/96f;
        }

        private void OnMouseWheel(object sender, MouseWheelEventArgs e)
        {
            vm.MouseWheel(e.Delta);
        }
        #endregion

        #region ISketchViewBase

        public void Dispose()
        {
            this.Close();
        }
        #endregion

        /// <summary>
        /// Reset and OnClose run before the page is removed from OpenedPages, undoing the
        /// registration made after WebView2 initialization.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            vm.Reset();
            vm.OnClose();
            ((SketchDataObjekt)(DataContext))?.OpenedPages.Remove(PAGES.EIGENTUMERDATA);
        }

        private void Template_OnSelectionChanged(object sender, SelectionChangedEventArgs args)
        {

            if (args.RemovedItems != null && args.RemovedItems.Count > 0)
            {
                var list = args.RemovedItems.OfType<SCBaseMenu>();
            }

            if (args.AddedItems != null && args.AddedItems.Count > 0)
            {
                var list = args.AddedItems.OfType<SCBaseMenu>();
            }

            // Any selection change in the property list brings the properties side to the front.
            ChangeSide(properties);
        }

        ISCRecordTemplate selectedTemplates;

        /// <summary>
        /// Finds the item under the mouse. That item is cast to ISCRecordTemplate and then to
        /// SCMAddRecord before going to TemplateAction. A click on empty space gives null and only
        /// widens the templates side.
        /// </summary>
        private void ListBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var source = (ListView)sender;
            var point = e.GetPosition(source);


            selectedTemplates = (ISCRecordTemplate)GetDataFromListBox(source, point);

            if (selectedTemplates != null)
            {
                vm.TemplateAction((SCMAddRecord)selectedTemplates);
            }

            ChangeSide(templates);
        }

        /// <summary>
        /// Starts at the element hit at the point and walks up the visual tree until
        /// ItemContainerGenerator recognises a container and returns its item. Reaching the list
        /// itself means the point was on no item, so null is returned; a failed hit test also gives
        /// null.
        /// </summary>
        private static object GetDataFromListBox(ListBox source, Point point)
        {
            if (source.InputHitTest(point) is UIElement element)
            {
                object data = DependencyProperty.UnsetValue;
                while (data == DependencyProperty.UnsetValue)
                {
                    data = source.ItemContainerGenerator.ItemFromContainer(element);

                    if (data == DependencyProperty.UnsetValue)
                        element = VisualTreeHelper.GetParent(element) as UIElement;

                    if (element == source)
                        return null;
                }

                if (data != DependencyProperty.UnsetValue)
                    return data;
            }

            return null;
        }

        #region Methoden und PropViews        
        /// <summary>
        /// Each button's DataContext is the SCProperty it belongs to, and that property is passed
        /// on to ButtonFunction.
        /// </summary>
        public async void Button_Click(object sender, RoutedEventArgs e)
        {
            var val = (SCProperty)((Button)sender).DataContext;
            await ((VMViewBase)vm).ButtonFunction(val);
        }
        #endregion

        public void VisualElement_OnFocused(object sender, EventArgs e)
        {
            var val = (SCPicker)((ComboBox)sender).DataContext;
            // Refreshing under the picker's own locker stops it from running at the same time as
            // other code that locks the same object.
            lock (val.locker)
            {
                val.RefreshPicker();
            }
        }

        /// <summary>
        /// Only the first newly selected item becomes Chosen; a change with no added items leaves
        /// Chosen as it was. Errors are logged instead of thrown.
        /// </summary>
        public void Focusable_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                var wert = ((ComboBox)sender)?.DataContext as SCPicker;
                if (wert != null)
                {
                    if (e.AddedItems.Count > 0)
                        wert.Chosen = (SCValueDescriptor)e.AddedItems[0];
                }
            }
            catch (Exception ex)
            {
                SingletonProvider<MhErrorLogger>.Instance.Add(ex, MhLogEntry.MessageStatus.Error, null);
            }
        }

        /// <summary>
        /// Uses the same widths that ChangeSide gives the properties side.
        /// </summary>
        private void UIElement_OnGotFocus(object sender, RoutedEventArgs e)
        {
            grid.ColumnDefinitions[3].Width = new GridLength(300);
            grid.ColumnDefinitions[1].Width = new GridLength(50);
        }

        /// <summary>
        /// Only focus whose source is one of the two lists changes the layout.
        /// </summary>
        private void OverviewWindow_OnGotFocus(object sender, RoutedEventArgs e)
        {
            ChangeSide(e.Source);
        }

        /// <summary>
        /// Column 1 holds the templates and column 3 the properties; the chosen side gets 300 and
        /// the other 50. A source that is neither list changes nothing.
        /// </summary>
        private void ChangeSide(object source)
        {
            if (source == templates)
            {
                grid.ColumnDefinitions[3].Width = new GridLength(50);
                grid.ColumnDefinitions[1].Width = new GridLength(300);
            }
            if (source == properties)
            {
                grid.ColumnDefinitions[3].Width = new GridLength(300);
                grid.ColumnDefinitions[1].Width = new GridLength(50);
            }
        }

        private void properties_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ChangeSide(e.Source);
        }
    }
}
