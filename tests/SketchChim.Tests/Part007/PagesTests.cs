using System;
using System.Linq;
using SketchChim.Pages;
using SketchChim.Pages.XAMLResources;
using SketchChim.SCViewModel;
using Xamarin.Forms;
using Xunit;

namespace SketchChim.Tests.Part007
{
    /// <summary>
    /// Job: the four pages with XAML come up from their compiled XAML, bound to the view model.
    /// </summary>
    [Collection("SketchApp")]
    public class PagesTests
    {
        [Fact]
        public void TheSettingsObjectListAndOverviewPagesComeUpFromTheirXaml()
        {
            var app = SketchApp.Instance;
            var resources = Application.Current.Resources;
            if (!resources.MergedDictionaries.OfType<PropertyDataTemplates>().Any())
            {
                resources.MergedDictionaries.Add(new PropertyDataTemplates());
            }
            var controller = SketchDataObjekt.Controller;
            Func<ContentPage>[] pages =
            {
                () => new SettingsPage(controller),
                () => new PropertySettingsPage(controller),
                () => new ObjektListPage(controller),
                () => new OverviewPage(controller),
            };
            foreach (var create in pages)
            {
                var page = create();
                Assert.Same(app.Data, page.BindingContext);
                Assert.NotNull(page.Content);
            }
        }
    }
}
