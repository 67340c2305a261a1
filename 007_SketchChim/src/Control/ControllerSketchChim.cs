using System.Collections.Generic;
using LorleVel;
using MeldaVex.DBLoader;
using SketchChim.SCEngine;
using SketchChim.SCViewModel;
using Xamarin.Forms;

namespace SketchChim
{
    /// <summary>
    /// SketchChim's controller: shows the views by their ConstSCViewType id through the platform's
    /// view generator, keeps the stack of open views, and provides the data modules
    /// (DataBaseRecordHolder, DataModulOverview).
    /// </summary>
    public class ControllerSketchChim : DbController
    {
        private readonly Stack<int> openViews = new Stack<int>();

        public ControllerSketchChim(IDbPlattformAdapter pfAdapter, ViewGeneratorBase viewGen) : base(pfAdapter, viewGen)
        {
        }

        private ISCViewGenerator SCViewGenerator => ViewGenerator as ISCViewGenerator;

        protected override IDataModulProvider CreateDataProvider(ControllerBase controllerBase)
        {
            return new DataModulProviderSketchChim((DbController)controllerBase);
        }

        /// <summary>
        /// The view generator builds the first screen, the object list.
        /// </summary>
        public void RunApplication()
        {
            ViewGenerator.RunApplication(DataProvider);
            openViews.Clear();
            openViews.Push(ConstSCViewType.OBJEKTLIST);
        }

        /// <summary>
        /// The page the application shows: the generator's navigation page.
        /// </summary>
        public Page GetNavigation()
        {
            return SCViewGenerator?.NavPage;
        }

        /// <summary>
        /// The view model of the view on top, or null before the first view.
        /// </summary>
        public ISCViewModel GetCurrentViewModel()
        {
            if (openViews.Count == 0)
                return null;
            return (Application.Current?.Resources["vm"] as SketchDataObjekt)?.GetViewModel(openViews.Peek());
        }

        /// <summary>
        /// An action id is a view id: the view is created and shown, a Xamarin page on top of the
        /// navigation page, any other view by itself. An id without a view does nothing.
        /// </summary>
        protected override bool InternalHandleAction(int actionId, object actionParam)
        {
            var view = ViewGenerator.CreateView(this, actionId);
            if (view == null)
                return false;
            openViews.Push(actionId);
            if (view is Page page && SCViewGenerator?.NavPage != null)
                SCViewGenerator.NavPage.Navigation.PushModalAsync(page);
            else
                view.Show();
            return true;
        }

        /// <summary>
        /// Closes the window shown before the current one.
        /// </summary>
        public void CloseBeforeWindow()
        {
            SCViewGenerator?.CloseWindow();
        }

        /// <summary>
        /// Closes the page on top; the view with the given id (or, with -1, the top one) leaves the
        /// stack of open views.
        /// </summary>
        public void PopPage(int viewId)
        {
            SCViewGenerator?.PopPage();
            if (openViews.Count > 0 && (viewId == -1 || openViews.Peek() == viewId))
                openViews.Pop();
        }
    }
}
