using System.Collections.Generic;
using LorleVel;
using SketchChim.Pages;
using Xamarin.Forms;

namespace SketchChim.Start
{
    /// <summary>
    /// Creates the program's Xamarin pages where the WPF host (ViewGeneratorSketchChimWPF) creates
    /// its windows: the object list, the sketch, the overview, the settings and the property
    /// settings.
    /// </summary>
    public class ViewGeneratorSketchChimStart : ViewGeneratorBase
    {
        private readonly List<IViewBase> views = new List<IViewBase>();
        private ObjektListPage objektList;

        public NavigationPage NavPage { get; private set; }

        /// <summary>
        /// The views created so far, the newest last.
        /// </summary>
        public IReadOnlyList<IViewBase> Views => views;

        public override void RunApplication(object dm)
        {
            objektList = new ObjektListPage(Ctrl);
            NavPage = new NavigationPage(objektList);
        }

        protected override IViewBase InternalCreateView(ControllerBase contr, int viewType)
        {
            IViewBase view = null;
            switch (viewType)
            {
                case ConstSCViewType.OBJEKTLIST:
                    if (objektList == null)
                        objektList = new ObjektListPage(contr);
                    view = objektList;
                    break;
                case ConstSCViewType.SKETCH:
                    view = new MainPage(contr);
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
