using System.Collections.Generic;
using LorleVel;
using SketchChim.Pages;
using SketchChim.SCViewModel;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;

namespace SketchChim.Start
{
    /// <summary>
    /// Creates the program's views where the WPF host (ViewGeneratorSketchChimWPF) creates its
    /// windows: the object list and the cloud screen on the console, and the Xamarin pages of the
    /// sketch, the overview, the settings and the property settings.
    /// </summary>
    public class ViewGeneratorSketchChimStart : ViewGeneratorBase, ISCViewGenerator
    {
        private readonly List<IViewBase> views = new List<IViewBase>();

        public NavigationPage NavPage { get; set; }

        /// <summary>
        /// The view model the views show.
        /// </summary>
        public SketchDataObjekt Data { get; set; }

        /// <summary>
        /// The first screen, once shown.
        /// </summary>
        public ObjektListConsoleView ObjektList { get; private set; }

        /// <summary>
        /// The views created so far, the newest last.
        /// </summary>
        public IReadOnlyList<IViewBase> Views => views;

        public override void RunApplication(object dm)
        {
            NavPage = new NavigationPage(new ObjektListPage(Ctrl));
        }

        public ISCMainWindow GetMainWindow()
        {
            return ObjektList;
        }

        public void PopPage()
        {
            NavPage.Navigation.PopModalAsync();
        }

        /// <summary>
        /// Closes the view before the newest one, as the WPF host closes the window before.
        /// </summary>
        public void CloseWindow()
        {
            if (views.Count > 1)
                views[views.Count - 2].Close();
        }

        protected override IViewBase InternalCreateView(ControllerBase contr, int viewType)
        {
            IViewBase view = null;
            switch (viewType)
            {
                case ConstSCViewType.OBJEKTLIST:
                    if (ObjektList == null)
                        ObjektList = new ObjektListConsoleView(Data);
                    view = ObjektList;
                    break;
                case ConstSCViewType.SKETCH:
                    var sketch = new MainPage(contr);
                    // The window gives the sketch its place on the screen.
                    sketch.FindByName<SKCanvasView>("skia").Layout(new Rectangle(0, 0, 800, 600));
                    view = sketch;
                    break;
                case ConstSCViewType.CLOUDCONNECT:
                    view = new CloudConnectConsoleView(Data, ObjektList);
                    break;
                case ConstSCViewType.OVERVIEW:
                    view = new OverviewPage(contr);
                    break;
                case ConstSCViewType.SETTINGS:
                    view = new SettingsPage(contr);
                    break;
                case ConstSCViewType.PROPERTY:
                    view = new PropertySettingsPage(contr);
                    break;
            }
            if (view != null && !views.Contains(view))
                views.Add(view);
            return view;
        }
    }
}
